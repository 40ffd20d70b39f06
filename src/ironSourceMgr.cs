/*
 * The game's ads: a bottom banner, interstitials and rewarded videos through the ad service, placed by
 * ADScene. Banners and interstitials are skipped once ads are removed.
 */
using System;
using UnityEngine;

public class ironSourceMgr : MonoBehaviour
{
    private static ironSourceMgr _instance;
    public static ironSourceMgr Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    private bool AdsRemoved()
    {
        return GameDataManager.Instance.gameData.REMOVE_ADS == 1;
    }

    public void LoadBanner(ADScene p_scene)
    {
        if (AdsRemoved())
        {
            return;
        }
        AdService.LoadBanner(IronSourceBannerPosition.BOTTOM.ToString(), p_scene.ToString());
    }

    public void DestroyBanner(ADScene p_scene)
    {
        AdService.DestroyBanner(p_scene.ToString());
    }

    public void ShowInterstitial(ADScene p_scene)
    {
        if (AdsRemoved())
        {
            return;
        }
        AdService.ShowInterstitial(p_scene.ToString());
    }

    public void ShowRewardVideo(ADScene p_scene, Action p_onRewarded)
    {
        AdService.ShowRewardedVideo(p_scene.ToString(), p_onRewarded);
    }
}
