/*
 * Registers an inline spot with the Android ids in Start and shows a centered bottom banner at
 * once. It keeps the view id the SDK returns so Show and Hide can toggle visibility.
 */
using UnityEngine;

/// <summary>
/// Serializable so the spot id can be set per platform in the inspector.
/// </summary>
[System.Serializable]
public class IMobileAdIds
{
	public string spotId;
}

public class IMobileBanner : MonoBehaviour 
{
	public IMobileAdIds iOSIMobileAdIds;
	public IMobileAdIds AnIMobileAdIds;


	private IMobileAdIds ids = new IMobileAdIds();
	/// <summary>
	/// Holds the value returned by show and stays 0 until Start runs.
	/// </summary>
	private int adViewId = 0;
	private bool isBannerShowing = false;


	private void Start()
	{
		bool	testModeFlag = false;
		ids = AnIMobileAdIds;

		IMobileSdkAdsUnityPlugin.registerInline(Define.IMOBILE_DIALOG_PERTNER_ID, Define.IMOBILE_DIALOG_MEDIA_ID ,ids.spotId);	
		IMobileSdkAdsUnityPlugin.start(ids.spotId);
		adViewId = IMobileSdkAdsUnityPlugin.show(ids.spotId, IMobileSdkAdsUnityPlugin.AdType.BANNER, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM, testModeFlag);
		isBannerShowing = true;
	}
	//640x1136
	//750x1334
	//1080x1920
	private bool IsMajorIPhoneDevice()
	{
		if(Screen.width == 640 && Screen.height == 1136)
		{
			return true;
		}
		else if(Screen.width == 750 && Screen.height == 1334)
		{
			return true;
		}
		else if(Screen.width == 1080 && Screen.height == 1920)
		{
			return true;
		}
		
		return false;
	}


	public void Show()
	{
		IMobileSdkAdsUnityPlugin.setVisibility(adViewId, true);
		isBannerShowing = true;
	}

	public void Hide()
	{
		// Hide does nothing when the banner is already marked hidden.
		if(!isBannerShowing)
			return;

		IMobileSdkAdsUnityPlugin.setVisibility(adViewId, false);
		isBannerShowing = false;
	}
}
