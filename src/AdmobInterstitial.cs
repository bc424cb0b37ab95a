/*
 * Keeps one interstitial loaded with the Android id. Each close destroys it and requests a
 * replacement, so the next Show has a fresh ad.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobInterstitial : MonoBehaviour 
{
	public string iOSAdId;
	public string anAdId;


	private string adId;
	private InterstitialAd interstitial;


	private void Start()
	{
		adId = this.anAdId;
		RequestInterstitial();
	}

	public void Show()
	{
		// A new request replaces the unloaded ad, destroyed first, before Show is called on it.
		if(!interstitial.IsLoaded())
		{
			interstitial.Destroy();
			RequestInterstitial();
		}
		interstitial.Show();
	}

	private void RequestInterstitial()
	{
		interstitial = new InterstitialAd(adId);
		AdRequest request;
		if(Define.DEBUG_MODE)
		{
			request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
		}
		else
		{
			request = new AdRequest.Builder().Build();
		}
		interstitial.LoadAd(request);
		// Every new InterstitialAd gets this handler, so each close leads to a new load.
		interstitial.OnAdClosed += HandleAdClosed;
	}


	//広告が閉じられたら
	void HandleAdClosed(object sender, System.EventArgs e)
	{
		interstitial.Destroy(); 
		RequestInterstitial();
	}

}
