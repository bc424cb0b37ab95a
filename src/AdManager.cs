/*
 * Chooses which ad network serves banners, interstitials, native ads and dialog ads, then creates
 * the matching prefabs and sends each show or hide call to the chosen component. For the "ja"
 * language the choice is fetched as JSON from a server. Other languages use the defaults, with
 * native and dialog types blanked. Setup runs InitBanner, InitInst and SetNativeAd in that order,
 * then sets initEnd. Any type string not matched by a case falls to the "admob" branch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

/// <summary>
/// Holds the default ad types. JsonMapper fills fields whose names match the JSON keys, and GetJson
/// falls back to a fresh instance when the fetch fails.
/// </summary>
[Serializable]
public class AdTypeData
{
    public string banner_type = "admob";
    public string inst_type = "admob";
    public string videoad_type = "unityads";
    public string nativead_type = "imobile";
    public string dialogad_type = "imobile";
}

public class AdManager : MonoBehaviour {

	public GameObject nendBannerPrefab;
	public GameObject nendInstPrefab;
	public GameObject nendInstFullPrefab;
	public GameObject imobileBannerPrefab;
	public GameObject imobileInstPrefab;
	public GameObject admobBannerPrefab;
	public GameObject admobInstPrefab;
	public GameObject initNativeAdImobilePrefab;
	public GameObject initNativeAdNendPrefab;

	/// <summary>
	/// These objects are deactivated and the list emptied unless nativead_type is "imobile".
	/// </summary>
	public List<GameObject> nativeAdObjList = new List<GameObject>();


	/// <summary>
	/// Counts ShowInst calls. It is reset only inside the delayed callback, after a show attempt.
	/// </summary>
	private int interstitialShowCount;
	/// <summary>
	/// Set only after all three init steps run. Until then ShowBanner and HideBanner do nothing.
	/// </summary>
	private bool initEnd;
	private NendInterstitial nendInst;
	private NendInterstitialFull nendInstFull;
	private IMobileInterstitial imobileInst;
	private AdmobInterstitial admobInst;
	private NendUnityPlugin.AD.NendAdBanner nendBanner;
	private IMobileBanner imobileBanner;
	private AdmobBanner admobBanner;

	private AdTypeData adTypeData = new AdTypeData();

	void Start()
	{
		string langName = StringMasterManager.Instance.GetCurrentLangName();
		if(langName == "ja")
		{
			// The callback runs when the download finishes, possibly several frames after Start
			// returns.
			StartCoroutine(GetJson((AdTypeData _adTypeData)=>{
				this.adTypeData = _adTypeData;
				Debug.Log(adTypeData.ToString());
				this.InitBanner();
				this.InitInst();
				this.SetNativeAd();
				this.initEnd = true;
			}));
		}
		else
		{
			adTypeData = new AdTypeData();
			// With these blanks SetNativeAd takes its default branch and hides the native objects.
			adTypeData.nativead_type = string.Empty;
			adTypeData.dialogad_type = string.Empty;
			Debug.Log(adTypeData.ToString());
			this.InitBanner();
			this.InitInst();
			this.SetNativeAd();
			this.initEnd = true;
		}
	}


	private void InitBanner()
	{
		Debug.Log("InitBanner:" + adTypeData.banner_type);
		GameObject obj = null;
		switch(adTypeData.banner_type)
		{
		case "imobile":
			// The null check stops a repeated call from creating a second banner.
			if(imobileBanner == null)
			{
				obj = Instantiate(imobileBannerPrefab);
				imobileBanner = obj.GetComponent<IMobileBanner>();
			}
			break;
		case "nend":
			if(nendBanner == null)
			{
				obj = Instantiate(nendBannerPrefab);
				nendBanner = NendUnityPlugin.Common.NendUtils.GetBannerComponent(obj.name);
			}
			break;
		case "admob":
		default:
			if(admobBanner == null)
			{
				obj = Instantiate(admobBannerPrefab);
				admobBanner = obj.GetComponent<AdmobBanner>();
			}
			break;
		}
	}


	private void InitInst()
	{
		Debug.Log("InitInst:" + adTypeData.inst_type);
		// No null check here, so every call instantiates another interstitial prefab.
		switch(adTypeData.inst_type)
		{
		case "imobile":
			GameObject imobileObj = Instantiate(imobileInstPrefab);
			imobileInst = imobileObj.GetComponent<IMobileInterstitial>();
			break;
		case "nend":
			GameObject nendObj = Instantiate(nendInstPrefab);
			nendInst = nendObj.GetComponent<NendInterstitial>();
			break;
		case "nend_full":
			GameObject nendFullObj = Instantiate(nendInstFullPrefab);
			nendInstFull = nendFullObj.GetComponent<NendInterstitialFull>();
			break;
		case "admob":
		default:
			GameObject admobObj = Instantiate(admobInstPrefab);
			admobInst = admobObj.GetComponent<AdmobInterstitial>();
			break;
		}
	}

	private void SetNativeAd()
	{
		switch (adTypeData.nativead_type)
		{
		case "imobile":
			break;
		default:
			foreach(var obj in this.nativeAdObjList)
			{
				obj.SetActive(false);
			}
			nativeAdObjList.Clear();
			break;
		}
	}

	//ダイアログ広告を表示
	public void ShowDilaogAd(int per = 100)
	{
		string langName = StringMasterManager.Instance.GetCurrentLangName();
		if(langName != "ja")
			return;
		// Random.Range(0, 100) returns 0 to 99. With per = 100 the ad always shows; with per = 30
		// it shows only on rolls 0 to 29; per = 0 never shows.
		if(per > UnityEngine.Random.Range(0, 100))
		{
			switch(adTypeData.dialogad_type)
			{
			// An empty type, as set for non-"ja" languages, shows nothing.
			case "":
				break;
			case "native_imobile":
			case "native":
				Instantiate(initNativeAdImobilePrefab);
				break;
			case "native_nend":
				Instantiate(initNativeAdNendPrefab);
				break;
			// Registers, starts and shows the full-screen spot on every call.
			case "imobile":
			default:
				IMobileSdkAdsUnityPlugin.registerFullScreen(Define.IMOBILE_DIALOG_PERTNER_ID, Define.IMOBILE_DIALOG_MEDIA_ID, Define.IMOBILE_DIALOG_SPOT_ID);
				IMobileSdkAdsUnityPlugin.start(Define.IMOBILE_DIALOG_SPOT_ID);
				IMobileSdkAdsUnityPlugin.show(Define.IMOBILE_DIALOG_SPOT_ID);
				break;
			}
		}
	}


	//インタースティシャル広告を表示
	public void ShowInst(int perCount = 1, float delay = 0f)
	{
		interstitialShowCount++;
		// With perCount = 3, calls one and two only raise the count, and call three schedules a
		// show. Calls made during the delay also pass this test and schedule more shows.
		if(interstitialShowCount >= perCount)
		{
			Debug.Log("ShowInst:" + adTypeData.inst_type);
			InstantTimer.Instance.Wait(delay, ()=>{
				// adTypeData is read when the timer fires, not when ShowInst was called.
				switch(adTypeData.inst_type)
				{
				case "imobile":
					if(imobileInst != null)
					{
						imobileInst.Show();
					}
					break;
				case "nend":
					if(nendInst != null)
					{
						nendInst.Show();
					}
					break;
				case "nend_full":
					if(nendInstFull != null)
					{
						nendInstFull.Show();
					}
					break;
				case "admob":
				default:
					if(admobInst != null)
					{
						admobInst.Show();
					}
					break;
				}
				interstitialShowCount = 0;
			});
		}
	}

	//バナー広告を表示
	public void ShowBanner()
	{
		if(!this.initEnd)
			return;
		switch(adTypeData.banner_type)
		{
		case "imobile":
			imobileBanner.Show();
			break;
		case "nend":
			nendBanner.Show();
			// Besides Show, the nend banner is resumed here and paused in HideBanner.
			nendBanner.Resume();
			break;
		case "admob":
		default:
			admobBanner.Show();
			break;
		}
	}

	//バナー広告を非表示
	public void HideBanner()
	{
		if(!this.initEnd)
			return;
		switch(adTypeData.banner_type)
		{
		case "imobile":
			imobileBanner.Hide();
			break;
		case "nend":
			nendBanner.Hide();
			nendBanner.Pause();
			break;
		case "admob":
		default:
			admobBanner.Hide();
			break;
		}
	}


	private IEnumerator GetJson(System.Action<AdTypeData> callback)
	{
        string serverNoticeUrl = Define.SERVER_ADTYPE_URL;
		WWW www = new WWW(serverNoticeUrl);
		yield return www;
		
		// Only text that looks like a JSON object or array, and is not exactly "[]", is parsed. A
		// network error or any other text gives the default types. If parsing throws, the callback
		// is never reached and initEnd stays false.
		if(www.error == null && this.IsJson(www.text) && www.text != "[]")
		{
			AdTypeData data = JsonMapper.ToObject<AdTypeData>(www.text);
			callback(data);
		}
		else
		{
			Debug.Log(www.error);
			AdTypeData data = new AdTypeData();
			callback(data);
		}
	}

	/// <summary>
	/// Checks only the first and last characters after trimming, so "{abc}" passes.
	/// </summary>
	private bool IsJson(string input)
	{
		input = input.Trim();
		return input.StartsWith("{") && input.EndsWith("}")
			|| input.StartsWith("[") && input.EndsWith("]");
	}
}
