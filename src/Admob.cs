/*
 * Sets up Google Mobile Ads when the scene starts: it initializes the SDK, loads a top banner and
 * an interstitial, and subscribes to the shared rewarded-video object before asking it for its
 * first ad. ColisionManager.PauseGame reaches this component through the main camera when hp runs
 * out; it calls ShowInterstitial and checks rewardBasedVideo.IsLoaded. When the reward event
 * fires, both animators have their "play" flag cleared, and one real-time second later the game
 * resumes with hp refilled. Closing a rewarded video or showing an interstitial requests the next
 * ad of that kind, so one is ready for the following pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GoogleMobileAds.Api;

public class admob : MonoBehaviour
{

    public BannerView bannerView;
    private InterstitialAd interstitial;
    public GameObject Player;


    public RewardBasedVideoAd rewardBasedVideo;
    public Animator Animator1;
    public Animator Animator2;
    /// <summary>
    /// rewardBasedVideo holds the static shared RewardBasedVideoAd.Instance, so the handlers added
    /// in Start are removed here; without this they would stay attached after this component is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }

    // Use this for initialization
    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        RequestBanner();
        RequestInterstitial();


        // Handlers are attached before RequestRewardBasedVideo runs, so a load event that arrives
        // early still reaches this object.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;


        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Shows the rewarded video only if one has finished loading; otherwise the call does nothing.
    /// </summary>
    public void LoadRewarded()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Requests the next video right away, so a later LoadRewarded call, or the IsLoaded check in
    /// PauseGame, can succeed.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// The game is resumed in a coroutine rather than here.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Animator1.SetBool("play", false);
        Animator2.SetBool("play", false);
        StartCoroutine(Wait1Second());

    }

    /// <summary>
    /// WaitForSecondsRealtime is used because PauseGame has set Time.timeScale to 0, and a scaled
    /// wait would never end. hp is set to 100 so that ColisionManager.Update does not find hp &lt;=
    /// 0 and pause the game again.
    /// </summary>
    IEnumerator Wait1Second()
    {

        yield return new WaitForSecondsRealtime(1);
        GameStatics.paused = false;
        Time.timeScale = 1;
        Player.GetComponent<ColisionManager>().hp = 100;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Each call replaces the interstitial field with a new InterstitialAd and starts loading it.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        this.interstitial = new InterstitialAd(adUnitId);

        // Load the interstitial with the request.
        this.interstitial.LoadAd(CreateAdRequest());
    }

    public AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    /// <summary>
    /// If no interstitial has loaded yet, nothing is shown and no new request is made.
    /// </summary>
    public void ShowInterstitial()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            // A shown interstitial cannot be shown again, so the next one is requested at once.
            RequestInterstitial();
        }
        else
        {
            Debug.Log(string.Empty);
        }
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Create a 320x50 banner at the top of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        // Load a banner ad.
        AdRequest request = new AdRequest.Builder().Build();

        this.bannerView.LoadAd(request);
        // Show is called straight after LoadAd, without waiting for a load event.
        this.bannerView.Show();
        

    }

    // Update is called once per frame
    void Update()
    {

    }
}
