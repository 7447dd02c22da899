// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). No ad service here: each ad
// loads at once and prints what the user would see. Showing a loaded rewarded video counts as
// watched: it raises OnAdRewarded and unloads the video.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        bool loaded;

        /// <summary>
        /// The size is ignored in this stub, while the plug-in sizes the banner by it.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) => loaded = true;

        public void Show()
        {
            if (loaded) Console.WriteLine("Banner " + adUnitId + " shown at " + position);
        }

        public void Hide() => Console.WriteLine("Banner " + adUnitId + " hidden");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Interstitial " + adUnitId + " shown");
        }

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("Interstitial " + adUnitId + " destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        /// <summary>
        /// This is a public field here, while the plug-in exposes Instance as a read-only property.
        /// </summary>
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        string adUnitId;
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Rewarded video " + adUnitId + " watched");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
