/*
 * Runs the game's Google Mobile Ads banner, interstitial, interstitial-video and rewarded-video
 * ads as one persistent singleton. Start initializes the SDK, hooks the rewarded-video events and
 * requests the banner. Ad callbacks only set the isGetReward and isClipClose flags. LateUpdate
 * reads those flags, acts on the reward type stored when the video was shown, and then clears all
 * three. LateUpdate also re-requests any unloaded ad every 300 frames. The static IsEnable and
 * is_remove_ads switches gate most request and show calls, but the rewarded-video path checks
 * neither.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdsControl : SingletonPersistent<AdsControl>
{
    /// <summary>
    /// Master switch: when false, the banner, interstitial and interstitial-video methods return at
    /// once; the rewarded-video methods ignore it.
    /// </summary>
    public static bool IsEnable = true;

    private const string appId = "ca-app-pub-0000000000000000~0000000000";
    private const string bannerId = "ca-app-pub-0000000000000000/0000000001";
    private const string interstitialId = "ca-app-pub-0000000000000000/0000000002";
    private const string interstitialId_Video = "ca-app-pub-0000000000000000/0000000003";
    private const string videoId = "ca-app-pub-0000000000000000/0000000004";
    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    private InterstitialAd interstitial_video;
    /// <summary>
    /// Set only by ShowVideo and Interstitial_Show_Video when an ad actually shows; LateUpdate
    /// handles a close only while this is not None.
    /// </summary>
    private VideoRewardType videoRewardType_cur = VideoRewardType.None;

    /// <summary>
    /// Blocks the banner and the plain interstitial, and makes Is_Interstitial_ready report false;
    /// the interstitial video and the rewarded video ignore it.
    /// </summary>
    public static bool is_remove_ads = false;

    /// <summary>
    /// Reset to false on each show, set true by a reward or interstitial-video close, and read and
    /// cleared in LateUpdate.
    /// </summary>
    bool isGetReward = false;
    /// <summary>
    /// Set by a close callback so LateUpdate can act on the close.
    /// </summary>
    bool isClipClose = false;

    float time = 0;
    
    public void Start()
    {
        MobileAds.Initialize(appId);
        // The rewarded-video object is a shared instance, so its handlers are attached once here
        // rather than on each load.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestBanner();
    }

    #region BANNER

    public void RequestBanner()
    {
        if (IsEnable == false || is_remove_ads == true)
            return;
        // The first call creates and loads the banner; later calls only re-show the existing one,
        // for example after CloseBanner hid it.
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdLoaded += HandleOnAdLoaded;
            bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            bannerView.OnAdOpening += HandleOnAdOpened;
            bannerView.OnAdClosed += HandleOnAdClosed;
            bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;

            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
        else
        {
            bannerView.Show();
        }
    }

    public void CloseBanner()
    {
        if (IsEnable == false)
            return;
        // Hides without destroying, so a later RequestBanner can call Show on the same object.
        if (bannerView != null)
            bannerView.Hide();
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeavingApplication event received");
    }

    #endregion


    #region INTERSTITIAL

    public void RequestInterstitial()
    {
        if (IsEnable == false || is_remove_ads == true)
            return;
        // Each call destroys the previous interstitial object and replaces it with a freshly loaded one.
        if (interstitial != null)
            interstitial.Destroy();
        // No event handlers are attached here, so closing this interstitial never touches the
        // reward flags.
        interstitial = new InterstitialAd(interstitialId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void Interstitial_Show()
    {
        if (IsEnable == false || is_remove_ads == true)
            return;
        if (interstitial != null)
        {
            // Does nothing when the ad has not finished loading.
            if (interstitial.IsLoaded())
                interstitial.Show();
        }
    }

    public void Interstitial_Close()
    {
        if (IsEnable == false)
            return;
        if (interstitial != null)
            interstitial.Destroy();
    }

    public bool Is_Interstitial_ready()
    {
        // Returning false while ads are removed is harmless in LateUpdate, because
        // RequestInterstitial also returns early in that case.
        if (interstitial == null || is_remove_ads == true)
            return false;

        return interstitial.IsLoaded();
    }
    #endregion


    #region INTERSTITIAL VIDEO
    public void RequestInterstitial_Video()
    {
        
        if (IsEnable == false)
            return;
        
        if (interstitial_video != null)
            interstitial_video.Destroy();
        interstitial_video = new InterstitialAd(interstitialId_Video);
        // Each request builds a new object, so the close handler is attached to every fresh
        // instance.
        interstitial_video.OnAdClosed += HandleRewardBased_INT_VIDEO_Closed;
        AdRequest request = new AdRequest.Builder().Build();
        interstitial_video.LoadAd(request);
    }

    public void Interstitial_Show_Video(VideoRewardType rewardType)
    {
        if (IsEnable == false)
            return;
        if (interstitial_video != null && interstitial_video.IsLoaded())
        {
            // The reward type and the cleared flag are recorded only when the ad will really show,
            // so a failed show leaves no pending reward.
            videoRewardType_cur = rewardType;
            isGetReward = false;
            interstitial_video.Show();
        }
    }

    public void Interstitial_Close_Video()
    {
        if (IsEnable == false)
            return;
        if (interstitial_video != null)
            interstitial_video.Destroy();
    }

    public bool Is_Int_Video_ready()
    {
        if (interstitial_video != null && interstitial_video.IsLoaded())
        {
            return true;
        }

        return false;
    }

    public void HandleRewardBased_INT_VIDEO_Closed(object sender, EventArgs args)
    {
        // Closing an interstitial video counts as earning the reward, whether or not it was
        // watched to the end.
        isGetReward = true;
        isClipClose = true;
    }
    #endregion


    #region REWARDED_VIDEO

    public void RequestRewardBasedVideo()
    {
        // Skips loading when an ad is already loaded, so repeated calls from LateUpdate don't
        // start overlapping loads.
        if (rewardBasedVideo.IsLoaded() == false)
        {
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, videoId);
        }
    }

    public void ShowVideo(VideoRewardType t)
    {
        if (rewardBasedVideo.IsLoaded())
        {
            videoRewardType_cur = t;
            isGetReward = false;
            rewardBasedVideo.Show();
        }
    }

    public bool IsVideoReady()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded()) return true;
        return false;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");

    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // Flags the close for LateUpdate and starts loading the next rewarded video right away.
        isClipClose = true;
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded ");
        // Only this event grants the reward; a rewarded video closed without it leaves isGetReward
        // false.
        isGetReward = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion

    private void LateUpdate()
    {
        // The coroutines start here in LateUpdate from the flags, not inside the ad callbacks.
        if (isClipClose == true && videoRewardType_cur != VideoRewardType.None)
        {
            if (isGetReward == true)
            {
                if (videoRewardType_cur == VideoRewardType.Skill)
                {
                }
                else if (videoRewardType_cur == VideoRewardType.EndGame)
                {
                    StartCoroutine(Handle_EndGame());
                }
                else if(videoRewardType_cur == VideoRewardType.OneMoreLife)
                {
                    StartCoroutine(Handle_OneMoreLife());
                }
                else if(videoRewardType_cur == VideoRewardType.FreeSpin)
                {
                    ;
                }
            }
            else
            {
                // Closing a OneMoreLife video without a reward ends the run instead of reviving.
                if (videoRewardType_cur == VideoRewardType.OneMoreLife)
                    SingletonMono<GameControl>.Instance.Die() ;
            }
            // Clearing all three values makes each close dispatch exactly once.
            isGetReward = false;
            isClipClose = false;
            videoRewardType_cur = VideoRewardType.None;
        }
        // Runs on every 300th frame, which is about every 5 seconds at 60 fps.
        if(Time.frameCount % 300 == 0)
        {
            if (IsVideoReady() == false)
                RequestRewardBasedVideo();
            if (Is_Interstitial_ready() == false)
                RequestInterstitial();
            if (Is_Int_Video_ready() == false)
                RequestInterstitial_Video();
        }
        
    }



    IEnumerator Handle_ClearWanted()
    {
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator Handle_DoubleEarnEndGame()
    {
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator Handle_OneMoreLife()
    {
        // Waits 0.2 seconds after the close before reviving through GameControl.
        yield return new WaitForSeconds(0.2f);
        SingletonMono<GameControl>.Instance.Revive();
    }

    IEnumerator Handle_EndGame()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.Play_star_hide();
        // Adds UI_EndMenu.AmountBonusStar stars, saves at once, and shows the amount as a coloured
        // "+N" notification.
        GameData.Star(UI_EndMenu.AmountBonusStar);
        GameData.Save();
        UI_Notify.Notify("+" + UI_EndMenu.AmountBonusStar.ToString(), new Color(250f / 255f, 194f / 255f, 19f / 255f));
    }
}
