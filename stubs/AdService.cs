// Stand-in for the mobile ad network: logs banner, interstitial and video requests with their
// placement; every rewarded video is reported watched to the end.
using System;
using UnityEngine;

public static class AdService
{
    public static void LoadBanner(string p_position, string p_placement)
    {
        Debug.Log("AdService.LoadBanner " + p_position + " " + p_placement);
    }

    public static void DestroyBanner(string p_placement)
    {
        Debug.Log("AdService.DestroyBanner " + p_placement);
    }

    public static void ShowInterstitial(string p_placement)
    {
        Debug.Log("AdService.ShowInterstitial " + p_placement);
    }

    public static void ShowRewardedVideo(string p_placement, Action p_onRewarded)
    {
        Debug.Log("AdService.ShowRewardedVideo " + p_placement);
        p_onRewarded();
    }
}
