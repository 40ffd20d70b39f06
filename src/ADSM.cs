/*
 * Value sets for the kind of ad, the screen or reward an ad serves, and banner size.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;

public enum ADSType
{
    TABLE,
    VIDEO
}

/// <summary>
/// Most names join an ad format prefix with the view or reward it serves.
/// </summary>
public enum ADScene
{
    banner_mainView,
    banner_overView,
    rewardVideo_mainView,
    rewardVideo_overView,
    rewardVideo_box,
    rewardVideo_reviveView,
    rewardVideo_lottery,
    rewardVideo_upgrade,
    rewardVideo_money,
    table_overView,
    table_revive,
    openActive
}

public enum BannerType
{
    TGBannerNormal,
    TGBannerLarge,
    TGBannerMediumRectangle
}
