/*
 * Creates a Google Mobile Ads banner at the bottom of the screen in Start, using the Android id.
 * It sends a test-device request in debug mode and keeps a flag that lets Hide act only while the
 * banner counts as shown.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobBanner : MonoBehaviour 
{
	public string iOSAdId;
	public string anAdId;

	
	private string adId = string.Empty;
	private BannerView bannerView;
	private bool isBannerShowing = false;


	private void Start()
	{
		this.adId = this.anAdId;
        CreateBanner();
	}


	private void CreateBanner()
	{
		bannerView = new BannerView(adId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request;
		if(Define.DEBUG_MODE)
		{
        	request = new AdRequest.Builder()
	            .AddTestDevice("SIMULATOR")
	            .Build();
        }
        else
        {
        	request = new AdRequest.Builder().Build();
        }

        bannerView.LoadAd(request);
        // A successful load marks the banner as showing.
        bannerView.OnAdLoaded += AdShowed;
	}

	//広告表示時にフラグON
	void AdShowed(object sender, System.EventArgs e)
	{
		isBannerShowing = true;
	}

	public void Show()
	{
		bannerView.Show();
		isBannerShowing = true;
	}

	public void Hide()
	{
		// Skips the SDK call when the banner is already marked hidden.
		if(!isBannerShowing)
			return;

		bannerView.Hide();
		isBannerShowing = false;
	}
}
