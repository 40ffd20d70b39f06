/*
 * Sets up the ad, Facebook and AppsFlyer SDKs when the component wakes, and exposes static
 * wrappers for login, ads and purchase tracking. Awake runs ad setup, then Facebook, then
 * AppsFlyer, and Start preloads ads afterwards. Facebook readiness and the fetched app link URL
 * are kept in static fields that its callbacks fill in later. Ad scenes map to placement ids
 * through getSceneId, and show calls return early when saved game data has REMOVE_ADS set to 1.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;


public class GameSdksManager : MonoBehaviour {
    public delegate void OnAdClose(string scene, string name, bool award);
    public delegate void OnAdShowSuccess(string scene, string name);
    public delegate void OnAdShowFailed(string scene, string name, string error);
    public delegate void OnAdClick(string scene, string name);
    public delegate void OnFBLogin(bool success, string id);

    /// <summary>
    /// Only the FB.Init success callback sets this, so isFbInit stays false until the SDK reports
    /// it is ready.
    /// </summary>
    static bool fb = false;
    public static bool isFbInit => fb;

    /// <summary>
    /// Stays null until the GetAppLink callback assigns it, which happens only after Facebook init
    /// succeeds.
    /// </summary>
    static string appLinkUrl;

    const string ADS_APP_ID = "YOUR_ADS_APP_ID";
    const string ads_banner_mainView = "YOUR_BANNER_MAINVIEW_ID";
    const string ads_banner_overView = "YOUR_BANNER_OVERVIEW_ID";
    const string ads_rewardVideo_mainView = "YOUR_REWARDVIDEO_MAINVIEW_ID";
    const string ads_rewardVideo_overView = "YOUR_REWARDVIDEO_OVERVIEW_ID";
    const string ads_rewardVideo_box = "YOUR_REWARDVIDEO_BOX_ID";
    const string ads_rewardVido_lottery = "YOUR_REWARDVIDEO_LOTTERY_ID";
    const string ads_rewardVide_reviveView = "YOUR_REWARDVIDEO_REVIVEVIEW_ID";
    const string ads_table_overView = "YOUR_TABLE_OVERVIEW_ID";

    /// <summary>
    /// Holds the music switch across a pause so SetPause(false) can restore it; it has a meaningful
    /// value only after SetPause(true).
    /// </summary>
    static int _recordMusicSwitch;

    private void Awake() {
        AdsInit();
        FacebookInit();
        AppsFlyerInit();
    }

    /// <summary>
    /// Start runs after every Awake, so preloading follows AdsInit.
    /// </summary>
    void Start() {
        AdsPreload();
    }

    //Facebook-------------------------------------------------------------------------

    public static void FacebookInit() {

        // Init the Facebook SDK
        FB.Init(() => {
            Debug.Log("FB.AppId: " + FB.AppId);
            Debug.Log("FB.GraphApiVersion: " + FB.GraphApiVersion);
            // The flag is set before the app link request, so isFbInit can be true while
            // appLinkUrl is still null.
            fb = true;
            FBGetAPPLinkUrl();

        }, (isUnityShown) => {
            Debug.Log("FB OnHideUnity： " + isUnityShown);
        });
    }

    static void FBGetAPPLinkUrl() {
        FB.GetAppLink((result) => {
            Debug.Log(result.RawResult);
            appLinkUrl = result.Url;
        });
    }


    // see:https://developers.facebook.com/docs/facebook-login/permissions
    public static void FBLogin(OnFBLogin onFbLogin = null) {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, (result) => {
            // Uses FB.IsLoggedIn instead of inspecting result, so a cancelled or failed login
            // reports false with a null id.
            if (FB.IsLoggedIn) {
                if (onFbLogin != null)
                    onFbLogin(true, AccessToken.CurrentAccessToken.UserId);
            }
            else {
                if (onFbLogin != null)
                    onFbLogin(false, null);
            }
        });
    }

    //Ads------------------------------------------------------

    static bool isvideoReady = false;

    /// <summary>
    /// Any scene without a case here yields an empty placement id.
    /// </summary>
    static string getSceneId(ADScene p_scene) {
        switch (p_scene) {
            case ADScene.banner_mainView:
                return ads_banner_mainView;
            case ADScene.banner_overView:
                return ads_banner_overView;
            case ADScene.rewardVideo_mainView:
                return ads_rewardVideo_mainView;
            case ADScene.rewardVideo_overView:
                return ads_rewardVideo_overView;
            case ADScene.rewardVideo_box:
                return ads_rewardVideo_box;
            case ADScene.rewardVideo_reviveView:
                return ads_rewardVide_reviveView;
            case ADScene.rewardVideo_lottery:
                return ads_rewardVido_lottery;
            case ADScene.table_overView:
                return ads_table_overView;
        }
        return string.Empty;
    }

    public static void AdsInit() {
        return;

    }

    public static void AdsPreload() {
        return;

    }

    /// <summary>
    /// Example: switch 0, pause stores 0, forces 1 and sets timeScale 0; unpause sets timeScale 1
    /// and restores 0. Two pauses in a row would overwrite the stored value with 1.
    /// </summary>
    static void SetPause(bool p_pause) {
        if (p_pause) {
            _recordMusicSwitch = AudioManager.Instance.MusicSwitch;
            AudioManager.Instance.MusicSwitch = 1;

            Time.timeScale = 0.0f;
        } else {
            Time.timeScale = 1.0f;
            AudioManager.Instance.MusicSwitch = _recordMusicSwitch;
        }

    }

    public static void AdsShow(ADScene p_scene, OnAdClose close_callback, OnAdShowSuccess success_callback = null, OnAdShowFailed fail_callback = null, OnAdClick click_callback = null) {

        // Only table_overView honours REMOVE_ADS here, and a missing GameDataManager instance
        // skips the check entirely.
        if (p_scene == ADScene.table_overView && GameDataManager.Instance && GameDataManager.Instance.gameData.REMOVE_ADS == 1) {
            return;
        }

        return;
    }

    public static void BannerShow(ADScene p_scene, BannerType type, float x, float y, float width, float height, int interval) {

        // Unlike AdsShow, this check suppresses banners for every scene.
        if (GameDataManager.Instance && GameDataManager.Instance.gameData.REMOVE_ADS == 1) {
            return;
        }

        return;


    }


    public static void BannerClose(ADScene p_scene) {
        return;
    }

    //Only for local test ads: 仅用于本地测试 
    public static void TestAdsShow() {
        return;
    }

    // AppsFlyer ---------------------------------------------
    public static void AppsFlyerInit() {
        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        AppsFlyer.setAppID("com.example.game");
        // The dev key is given to both setAppsFlyerKey and init; the second argument names the
        // object that receives the SDK callbacks.
        AppsFlyer.init(APPSFLYER_DEV_KEY, "AppsFlyerTrackerCallbacks");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
    }

    /// <summary>
    /// cost goes through unparsed as revenue, with the currency fixed to USD and a quantity of 1
    /// per call.
    /// </summary>
    public static void SendPurchaseEvent(string cost) {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("af_currency", "USD");
        eventValue.Add("af_revenue", cost);
        eventValue.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", eventValue);
    }

    private const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    private const string APPSFLYER_APP_ID = "YOUR_APPSFLYER_APP_ID";
}
