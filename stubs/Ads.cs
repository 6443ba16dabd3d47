// Stand-in for the ad mediation SDK (ConsoliAds, and the CcClass wrapper around it). Ads are not
// rebuilt: each call logs what would show. No rewarded video is ever loaded here, unless a test
// sets rewardedVideoReady itself.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void ShowBanner(int sceneIndex)
    {
        Debug.Log("Ads: banner " + sceneIndex);
    }

    public void HideBanner()
    {
        Debug.Log("Ads: banner hidden");
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Debug.Log("Ads: interstitial " + sceneIndex);
    }
}

public static class CcClass
{
    public static bool rewardedVideoReady;

    public static void post_show_inter(int sceneIndex, long delay)
    {
        Debug.Log("Ads: interstitial " + sceneIndex + " after " + delay + " ms");
    }

    /// <summary>
    /// Calls onReward when a rewarded video was ready and watched, otherwise onClose.
    /// </summary>
    public static void post_show_video(Action onReward, Action onClose, long delay)
    {
        bool watched = rewardedVideoReady;
        rewardedVideoReady = false;
        Debug.Log("Ads: rewarded video " + (watched ? "watched" : "not available"));
        (watched ? onReward : onClose)();
    }
}
