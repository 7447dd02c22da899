/*
 * Loads and shows Google Mobile Ads interstitial, banner and rewarded video ads, and publishes the
 * component through the static instance. Awake sets the instance and starts loading an
 * interstitial and a rewarded video, while the banner loads only when RequestBanner is called. A
 * new interstitial is requested after each show attempt and a new video after each reward, so the
 * next call usually has one loading.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class AdmodADS : MonoBehaviour {
    public string fullBaner;
    public string Baner;
    public string BanerVideo;
    void Awake()
    {
        instance = this;
        Init();
    }
    [HideInInspector]
    private BannerView bannerView;
    [HideInInspector]
    public InterstitialAd interstitial;
    [HideInInspector]
    public RewardBasedVideoAd rewardBasedVideo;
    public void Init()
    {
        RequestInterstitial();

        RequestRewardBasedVideo();

        // Subscribed once here; RequestRewardBasedVideo takes the shared
        // RewardBasedVideoAd.Instance again rather than a new object, so reloading does not need a
        // new subscription.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        // Grants the reward through the UI first, then loads the next video so a later show has
        // one ready.
        UIManaer.Instance.RewardedCoinVideo();
        RequestRewardBasedVideo();
    }
    /// <summary>
    /// bannerView is only assigned in RequestBanner, so that must run before ShowBaner or
    /// Hidebaner.
    /// </summary>
    public void ShowBaner()
    {
        bannerView.Show();
    }
    public void Hidebaner()
    {
        bannerView.Hide();
    }
    public void ShowFullBaner()
    {
        // Both branches start a new load; when nothing was ready, the call shows nothing and only
        // starts loading.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
        else
        {
            RequestInterstitial();
        }
    }

    private void RequestInterstitial()
    {
        // Release the previous InterstitialAd, shown or not, before making a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(fullBaner);

        // Create an empty ad request.
        // Load the interstitial with the request.
        interstitial.LoadAd(CreateAdRequest());
    }

    public void RequestBanner()
    {
        bannerView = new BannerView(Baner, AdSize.SmartBanner, AdPosition.Bottom);

        // Create an empty ad request.
        // Load the banner with the request.
        bannerView.LoadAd(CreateAdRequest());
    }
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    public static AdmodADS instance;
    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.LoadAd(CreateAdRequest(), BanerVideo);
    }

}
