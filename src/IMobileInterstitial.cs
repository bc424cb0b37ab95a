/*
 * Registers and starts a full-screen spot with the Android spot id in Start. Show then displays
 * that spot, so it depends on Start having run.
 */
using UnityEngine;

public class IMobileInterstitial : MonoBehaviour 
{
	public IMobileAdIds iOSIMobileAdIds;
	public IMobileAdIds AnIMobileAdIds;


	private IMobileAdIds ids = new IMobileAdIds();


	private void Start()
	{
		ids = AnIMobileAdIds;

		IMobileSdkAdsUnityPlugin.registerFullScreen(Define.IMOBILE_DIALOG_PERTNER_ID, Define.IMOBILE_DIALOG_MEDIA_ID ,ids.spotId);
		IMobileSdkAdsUnityPlugin.start(ids.spotId);
	}

	public void Show()
	{
		IMobileSdkAdsUnityPlugin.show(ids.spotId);
	}
}
