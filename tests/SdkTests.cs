/*
 * The SDK stand-ins as the game joins them: Facebook and AppsFlyer at start, Umeng's life cycle and
 * JSON, the ads per view and the example config tables.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    private const string AD = "AdService.";

    /// <summary>
    /// Returns the trimmed lines of Log from offset p_from on that start with p_prefix, in order.
    /// Callers read Log.Length first, so only later lines count.
    /// </summary>
    private List<string> Lines(int p_from, string p_prefix)
    {
        return Log.Substring(p_from).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(p_prefix)).ToList();
    }

    // Starts the level the saved game has unlocked and wins it as CheckAllEnemyDeath does once all enemies are dead.
    private void WinLevel(int p_level)
    {
        // The level started is whatever UNLOCK_LEVEL_COUNT holds, and the six-second wait lets the
        // win reach view_over.
        Data.UNLOCK_LEVEL_COUNT = p_level;
        Click("UIMananger/view_main/startObj");
        LevelManager.Instance.Win();
        Wait(6);
    }

    [Fact]
    public void StartInitsFacebookAndAppsFlyer()
    {
        Launch();
        List<string> sdk = Lines(0, "FB.").Concat(Lines(0, "AppsFlyer.")).ToList();
        // The Facebook lines come first only because the two filtered lists are concatenated, so
        // each SDK's own call order is what is checked.
        Assert.Equal(new[] { "FB.Init", "FB.AppId:", "FB.GraphApiVersion:", "FB.GetAppLink",
            "AppsFlyer.setAppsFlyerKey YOUR_APPSFLYER_DEV_KEY", "AppsFlyer.setAppID com.example.game",
            "AppsFlyer.init YOUR_APPSFLYER_DEV_KEY AppsFlyerTrackerCallbacks",
            "AppsFlyer.loadConversionData AppsFlyerTrackerCallbacks" }, sdk);
        Assert.True(GameSdksManager.isFbInit);

        bool? loggedIn = null;
        string id = "";
        // With no login possible, the callback runs before FBLogin returns, with false and a null
        // id.
        GameSdksManager.FBLogin((p_ok, p_id) => { loggedIn = p_ok; id = p_id; });
        Assert.False(loggedIn);
        Assert.Null(id);
    }

    [Fact]
    public void PauseResumeAndQuitReachUmeng()
    {
        Launch();
        // Pause, resume and quit each map to one analytics call, in that order.
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        EngineHost.Quit();
        Assert.Equal(new[] { "Umeng.Analytics.onPause", "Umeng.Analytics.onResume", "Umeng.Analytics.onKillProcess" },
            Lines(0, "Umeng.Analytics."));
    }

    [Fact]
    public void EachViewLoadsItsBannerAndDropsItWhenLeft()
    {
        Launch();
        Assert.Contains(AD + "LoadBanner BOTTOM banner_mainView", Log);
        Click("UIMananger/view_loginReward/panel/bt_close");
        Data.UNLOCK_LEVEL_COUNT = 11;
        int from = Log.Length;
        Click("UIMananger/view_main/startObj");
        // Thirty seconds at level 11 without a win lets the level fail.
        Wait(30);
        Assert.Contains("Umeng.GA.FailLevel 11", Log);
        Click("UIMananger/view_over/bt_get");
        // The main banner is dropped when the level starts. view_over loads and drops its banner
        // twice before main loads its own again.
        Assert.Equal(new[] { AD + "DestroyBanner banner_mainView",
            AD + "LoadBanner BOTTOM banner_overView", AD + "DestroyBanner banner_overView",
            AD + "LoadBanner BOTTOM banner_overView", AD + "DestroyBanner banner_overView",
            AD + "LoadBanner BOTTOM banner_mainView" }, Lines(from, AD));
    }

    [Fact]
    public void OnlyAWinUnlockingAnEvenLevelAboveElevenShowsAnInterstitial()
    {
        Launch();
        Click("UIMananger/view_loginReward/panel/bt_close");
        // Winning 7 unlocks 8, even but not above 11, and winning 12 unlocks 13, odd. Only winning
        // 11, which unlocks 12, shows the interstitial.
        foreach (int level in new[] { 7, 12, 11 })
        {
            WinLevel(level);
            Click("UIMananger/view_over/bt_get");
        }
        Assert.Equal(new[] { AD + "ShowInterstitial table_overView" }, Lines(0, AD + "ShowInterstitial"));
        // The interstitial follows the level-finish event and the over view's banner.
        Assert.Contains("Umeng.GA.FinishLevel 11\nAdService.LoadBanner BOTTOM banner_overView\nAdService.ShowInterstitial", Log);
    }

    [Fact]
    public void RemovedAdsSkipBannersAndInterstitialsButVideosStillPlay()
    {
        Launch();
        // REMOVE_ADS is saved before relaunching, so it is read back on start.
        Data.REMOVE_ADS = 1;
        GameDataManager.Instance.Save();
        int from = Log.Length;
        Launch();
        Click("UIMananger/view_loginReward/panel/bt_close");
        WinLevel(11);
        Click("UIMananger/view_over/bt_get_double");
        Assert.Empty(Lines(from, AD + "LoadBanner"));
        Assert.Empty(Lines(from, AD + "ShowInterstitial"));
        // The double reward's video still plays, and afterwards the main view is back.
        Assert.Equal(new[] { AD + "ShowRewardedVideo rewardVideo_overView" }, Lines(from, AD + "ShowRewardedVideo"));
        Assert.True(Find("UIMananger/view_main") != null);
    }

    [Fact]
    public void UmengJsonPrintsTheParsedJsonBack()
    {
        // Covers non-ASCII text, an angle bracket, integer, decimal and negative numbers, true,
        // null and an empty object. The printout must match the input character for character.
        string json = "{\"name\":\"中文 a<b\",\"n\":[1,2.5,-3],\"ok\":true,\"none\":null,\"o\":{}}";
        Assert.Equal(json, Umeng.JSON.Parse(json).ToString());
    }

    [Fact]
    public void ExampleTablesLoadTheirRows()
    {
        Config_ExampleManager example = new Config_ExampleManager();
        example.LoadData();
        Assert.Equal(new[] { 1, 2 }, example.dict.Keys);
        Assert.Equal("second", example.GetData(2).name);
        Assert.Equal(2, example.GetData(2).level);
    }

    [Fact]
    public void TablesReadTheirDecimalsWithADotInAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture uses a comma as decimal separator, so a culture-dependent parse would
        // misread 0.525; finally puts the previous culture back.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            PlayerConfigManager players = new PlayerConfigManager();
            players.LoadData();
            Assert.Equal(0.525f, players.GetData(2).shotSpeed);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ABadNumberDropsItsRowAndAMissingAttributeKeepsTheDefault()
    {
        // In the test's own table, the row with 'two' as a number is dropped with a logged error.
        // Row 3 lacks level, so it keeps int's default 0 and logs the null field.
        List<LoaderTestRow> rows = WelneLor.ConfigLoadManager.Load<LoaderTestRow>();
        Assert.Equal(new[] { 1, 3 }, rows.Select(r => r.id));
        Assert.Contains("LoaderTestRow error", Log);
        Assert.Contains("'two'", Log);
        Assert.Equal("third", rows[1].name);
        Assert.Equal(0, rows[1].level);
        Assert.Contains("the field [level] is null !!!", Log);
    }
}

// A row type of the tests' own, read from tests/Resources/Config/LoaderTestRow.xml.
public class LoaderTestRow
{
    public int id;
    public string name;
    public int level;
}
