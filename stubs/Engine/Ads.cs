// Stand-in for the ad SDKs (AdMob, i-mobile, nend): every call is logged, loads succeed next frame with test ads.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { Debug.Log("admob: AddTestDevice " + deviceId); return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("admob: BannerView " + adUnitId + " " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("admob: BannerView.LoadAd " + adUnitId);
            // Loading always succeeds one frame later with no network request, unlike AdMob, where
            // a load can fail and raises OnAdFailedToLoad.
            Engine.NextFrame(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show() { Debug.Log("admob: BannerView.Show " + adUnitId); }
        public void Hide() { Debug.Log("admob: BannerView.Hide " + adUnitId); }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("admob: InterstitialAd " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("admob: InterstitialAd.LoadAd " + adUnitId);
            Engine.NextFrame(() => loaded = !destroyed);
        }

        public bool IsLoaded() { return loaded; }

        // Like the real SDK, an ad that has not loaded yet shows nothing.
        public void Show()
        {
            Debug.Log("admob: InterstitialAd.Show " + adUnitId + (loaded ? "" : " (not loaded)"));
            if (!loaded) return;
            loaded = false;
            // The ad closes one frame after showing with no user action, while a real interstitial
            // stays up until the user closes it.
            Engine.NextFrame(() => { if (!destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty); });
        }

        public void Destroy()
        {
            Debug.Log("admob: InterstitialAd.Destroy " + adUnitId);
            destroyed = true;
            loaded = false;
        }
    }
}

public class IMobileNativeAdObject
{
    public string AdTitle { get; set; }
    public string AdDescription { get; set; }
    public string AdSponserd { get; set; }
    public Texture2D AdImage { get; set; }

    public void setClickListener(GameObject obj)
    {
        Debug.Log("imobile: setClickListener " + (obj != null ? obj.name : "null"));
    }
}

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { BANNER, BIG_BANNER, MEDIUM_RECTANGLE }
    public enum AdAlignPosition { LEFT, CENTER, RIGHT }
    public enum AdValignPosition { TOP, MIDDLE, BOTTOM }

    private static int lastViewId;

    public static void registerInline(string partnerId, string mediaId, string spotId)
    {
        Debug.Log("imobile: registerInline " + partnerId + " " + mediaId + " " + spotId);
    }

    public static void registerFullScreen(string partnerId, string mediaId, string spotId)
    {
        Debug.Log("imobile: registerFullScreen " + partnerId + " " + mediaId + " " + spotId);
    }

    public static void start(string spotId) { Debug.Log("imobile: start " + spotId); }

    public static void show(string spotId) { Debug.Log("imobile: show " + spotId); }

    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool isTestMode)
    {
        lastViewId++;
        Debug.Log("imobile: show " + spotId + " " + type + " " + align + " " + valign + " " + isTestMode + " -> view " + lastViewId);
        return lastViewId;
    }

    public static void setVisibility(int viewId, bool visible)
    {
        Debug.Log("imobile: setVisibility " + viewId + " " + visible);
    }

    public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> callback)
    {
        Debug.Log("imobile: getNativeAdData " + spotId);
        // One fixed test ad is returned a frame later, in place of ads fetched for the spot.
        Engine.NextFrame(() => callback(new[] { new IMobileNativeAdObject {
            AdTitle = "Test ad title long enough to cut",
            AdDescription = "Test ad description",
            AdSponserd = "Test sponsor",
            AdImage = new Texture2D(64, 64) } }));
    }
}

namespace NendUnityPlugin.AD
{
    public class NendAdBanner : MonoBehaviour
    {
        public void Show() { Debug.Log("nend: Banner.Show"); }
        public void Hide() { Debug.Log("nend: Banner.Hide"); }
        public void Pause() { Debug.Log("nend: Banner.Pause"); }
        public void Resume() { Debug.Log("nend: Banner.Resume"); }
    }

    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();

        /// <summary>
        /// Load and Show only log; no interstitial is loaded or shown.
        /// </summary>
        public void Load(string apiKey, string spotId) { Debug.Log("nend: Interstitial.Load " + apiKey + " " + spotId); }
        public void Show() { Debug.Log("nend: Interstitial.Show"); }
    }
}

namespace NendUnityPlugin.Common
{
    using NendUnityPlugin.AD;

    public static class NendUtils
    {
        public static NendAdBanner GetBannerComponent(string name)
        {
            GameObject go = GameObject.Find(name);
            return go != null ? go.GetComponent<NendAdBanner>() : null;
        }
    }
}

namespace NendUnityPlugin.AD.FullBoard
{
    public delegate void NendAdFullBoardEventHandler(NendAdFullBoard instance);
    public delegate void NendAdFullBoardFailedHandler(NendAdFullBoard instance, NendAdFullBoard.FullBoardAdErrorType type);

    public class NendAdFullBoard
    {
        public enum FullBoardAdErrorType { FailedAdRequest, FailedDownloadImage }

        private readonly string spotId;
        public event NendAdFullBoardEventHandler AdLoaded;
        public event NendAdFullBoardEventHandler AdDismissed;
        public event NendAdFullBoardFailedHandler AdFailedToLoad;

        private NendAdFullBoard(string spotId) { this.spotId = spotId; }

        public static NendAdFullBoard NewFullBoardAd(string spotId, string apiKey)
        {
            Debug.Log("nend: NewFullBoardAd " + spotId + " " + apiKey);
            return new NendAdFullBoard(spotId);
        }

        public void Load()
        {
            Debug.Log("nend: FullBoard.Load " + spotId);
            // Load always raises AdLoaded a frame later; AdFailedToLoad is never raised.
            Engine.NextFrame(() => AdLoaded?.Invoke(this));
        }

        public void Show()
        {
            Debug.Log("nend: FullBoard.Show " + spotId);
            // Show raises AdDismissed a frame later, without waiting for the user.
            Engine.NextFrame(() => AdDismissed?.Invoke(this));
        }
    }
}

namespace NendUnityPlugin.AD.Native
{
    public enum AdvertisingExplicitly { PR, Sponsored, AD, Promotion }

    public interface INativeAd
    {
        string ShortText { get; }
        string GetAdvertisingExplicitlyText(AdvertisingExplicitly type);
        IEnumerator LoadAdImage(Action<Texture2D> callback);
        void Activate(GameObject clickable, GameObject advertisingExplicitly);
        event EventHandler AdClicked;
    }

    public interface INativeAdClient
    {
        void LoadNativeAd(Action<INativeAd, int, string> callback);
    }

    public static class NativeAdClientFactory
    {
        public static INativeAdClient NewClient(string spotId, string apiKey)
        {
            Debug.Log("nend: NativeAdClientFactory.NewClient " + spotId + " " + apiKey);
            return new NativeAdClient();
        }
    }

    public class NativeAdClient : INativeAdClient
    {
        public void LoadNativeAd(Action<INativeAd, int, string> callback)
        {
            Debug.Log("nend: LoadNativeAd");
            Engine.NextFrame(() => callback(new NativeAd(), 0, ""));
        }
    }

    public class NativeAd : INativeAd
    {
        private static readonly List<NativeAd> activated = new List<NativeAd>();

        public event EventHandler AdClicked;
        public string ShortText { get { return "Test native ad short text"; } }
        public GameObject Clickable { get; private set; }

        public string GetAdvertisingExplicitlyText(AdvertisingExplicitly type)
        {
            switch (type)
            {
                case AdvertisingExplicitly.PR: return "PR";
                case AdvertisingExplicitly.Sponsored: return "Sponsored";
                case AdvertisingExplicitly.AD: return "広告";
                default: return "プロモーション";
            }
        }

        public IEnumerator LoadAdImage(Action<Texture2D> callback)
        {
            // The image is a blank 64 by 64 texture delivered after one frame, not a downloaded
            // one.
            yield return null;
            callback(new Texture2D(64, 64));
        }

        public void Activate(GameObject clickable, GameObject advertisingExplicitly)
        {
            Debug.Log("nend: Activate " + (clickable != null ? clickable.name : "null"));
            activated.RemoveAll(a => a == this || ReferenceEquals(a.Clickable, clickable));
            Clickable = clickable;
            activated.Add(this);
        }

        // Simulates a tap on the object an ad was activated with; returns whether an ad was found.
        public static bool Click(GameObject clickable)
        {
            NativeAd ad = activated.Find(a => ReferenceEquals(a.Clickable, clickable));
            if (ad == null) return false;
            Debug.Log("nend: AdClicked " + (clickable != null ? clickable.name : "null"));
            ad.AdClicked?.Invoke(ad, EventArgs.Empty);
            return true;
        }
    }
}
