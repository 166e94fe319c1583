// Stand-in for the Google Mobile Ads plug-in, with no ad network: a requested ad is loaded at once
// and a shown ad is used up until the next request. Nothing is displayed.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here, while the plug-in starts the SDK.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        public AdPosition position;
        public bool loaded, shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public void Show() { shown = loaded; }
    }

    public class InterstitialAd
    {
        public static int shown;
        bool loaded;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded) shown++;
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            // Loading succeeds at once and raises OnAdLoaded inside LoadAd, unlike the plug-in,
            // which loads over the network and may raise OnAdFailedToLoad instead.
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Plays a loaded video to its end: opening, started, rewarded, closed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
