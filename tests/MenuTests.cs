/*
 * Covers the menus around the main screen: the seven-day login reward, the lottery's free and
 * video spins, the settings with the ad-removal purchase and restore, the cash activity and the
 * teaching sequences. Most tests go through Relaunch, which saves edited data between two launches
 * so the second launch reads it back as a stored game. Relaunch also marks today's login reward
 * taken, so its popup does not cover the screen. Gold rewards are checked through DayGold, which
 * derives them from the game's own gold table, and store and ad calls are checked through the
 * lines they write to Log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private const string Main = "UIMananger/view_main/";
    private const string Login = "UIMananger/view_loginReward/panel/";
    private const string Lottery = "UIMananger/view_lottery/panel/";
    private const string Popup = "UIMananger/view_geWuQi";

    /// <summary>
    /// A store whose purchase and restore report success at once. It is swapped into
    /// StoreService.Current to take the paid path.
    /// </summary>
    private class PaidStore : StoreService
    {
        public override void Purchase(string p_productId, Action<bool> p_onResult) { p_onResult(true); }
        public override void Restore(Action<bool> p_onResult) { p_onResult(true); }
    }

    // A launch, then the saved game changed and launched again; the login reward is already taken today.
    private void Relaunch(Action<GameData> p_change, bool p_loginTaken = true)
    {
        Launch();
        if (p_loginTaken)
        {
            Data.DAY_GETED = true;
            Data.TIME_DAY_LOGIN = DateTime.Now;
        }
        // Runs after the login flags are set, so p_change can override them, as the seven-day walk
        // does with TIME_DAY_LOGIN.
        p_change(Data);
        // The save must come before the second Launch, which starts the game afresh from what was
        // saved.
        GameDataManager.Instance.Save();
        Launch();
    }

    /// <summary>
    /// Gives gold for a share of one day's income: the per-minute gain of row 1 × 1440 minutes ×
    /// p_times / p_divisor, in the game's short format. With a gain of 6, DayGold(2) is 8640 / 2 =
    /// 4320.
    /// </summary>
    private string DayGold(int p_divisor, int p_times = 1)
    {
        int gain = WelneLor.ConfigLoadManager.goldConfig.GetData(1).glod_gain;
        return God.Instance.BigIntToString(gain * 60 * 24 * p_times / p_divisor);
    }

    [Fact]
    public void LoginRewardGivesTheDayOnceAndSaves()
    {
        Launch();
        Click(Login + "bt_get");

        // Day 1 pays half a day's gold.
        Assert.Equal("x" + DayGold(2), Text(Popup + "/panel/obj_goods/count_goods"));
        Assert.Contains("<DAY_GETED>true</DAY_GETED>", SavedGame);
        Click(Popup);
        Assert.Null(Find(Popup));

        // On a second launch the same day the popup stays closed. Opened from its button, it marks
        // day 1 and has no take button.
        Launch();
        Assert.Null(Find("UIMananger/view_loginReward"));
        Click(Main + "bt_loginReward");
        Assert.True(Find(Login + "days_0").GetComponent<Toggle>().isOn);
        Assert.Null(Find(Login + "bt_get"));
    }

    [Fact]
    public void LoginRewardWalksTheSevenDays()
    {
        // Each pass sets the previous day as taken yesterday, with DAY_LOGIN one below the day
        // under test; day 8 wraps back to day 1.
        for (int day = 2; day <= 8; day++)
        {
            Relaunch(d => { d.DAY_LOGIN = day - 1; d.TIME_DAY_LOGIN = DateTime.Now.AddDays(-1); });
            int shown = day > 7 ? 1 : day;
            Assert.True(Find(Login + "days_" + (shown - 1)).GetComponent<Toggle>().isOn, "day " + day);
            int boxes = Data.BOX_COUNT, weapons = Data.FUWUQI_POOL.Count;
            Click(Login + "bt_get");
            // Day 3 adds 1 box, day 5 adds 2 and day 7 adds a weapon; the other days add neither.
            Assert.Equal(shown == 3 ? 1 : shown == 5 ? 2 : 0, Data.BOX_COUNT - boxes);
            Assert.Equal(shown == 7 ? 1 : 0, Data.FUWUQI_POOL.Count - weapons);
        }
        // A day left untaken stays the day to take.
        Relaunch(d => { d.DAY_LOGIN = 4; d.DAY_GETED = false; d.TIME_DAY_LOGIN = DateTime.Now.AddDays(-1); }, false);
        // With DAY_LOGIN 4 untaken, the toggle on is index 3, the fourth day, not the fifth.
        Assert.True(Find(Login + "days_3").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void LotteryFreeSpinGivesItsRewardThenCountsDown()
    {
        Relaunch(d => { d.UNLOCK_LEVEL_COUNT = 6; PlayerPrefs.SetInt("teachbt6", 0); });
        Click(Main + "bt_lottery");
        // An empty countdown means the free spin is ready.
        Assert.Equal("", Text(Lottery + "time_lottery"));
        Click(Lottery + "bt_lottery");
        // Six seconds covers the wheel's spin before the reward popup.
        Wait(6);

        string got = Text(Popup + "/panel/obj_goods/count_goods");
        // The reward is random, so any of the four prizes passes: x1, x2, a third of a day's gold
        // or half of it.
        Assert.Contains(got, new[] { "x1", "x2", "x" + DayGold(3), "x" + DayGold(2) });
        // Taking it starts a six-hour wait, shown just under 06:00:00, and stores today's date as
        // LOTTERY_TIME_FREE.
        Assert.StartsWith("05:59:", Text(Lottery + "time_lottery"));
        Assert.Contains("<LOTTERY_TIME_FREE>" + DateTime.Now.ToString("yyyy-MM-dd"), SavedGame);
    }

    [Fact]
    public void LotteryRulesWaitSixHoursAndThreeVideosADay()
    {
        Relaunch(d =>
        {
            d.UNLOCK_LEVEL_COUNT = 6;
            // A free spin taken an hour ago leaves 04:59 of the six hours, so the main spin gives
            // no popup. Two of the three daily video spins are already used.
            d.LOTTERY_TIME_FREE = DateTime.Now.AddHours(-1);
            d.LOTTERY_TIME_FREE_ADS = DateTime.Now;
            d.LOTTERY_TIMES_FREE_ADS = 2;
            PlayerPrefs.SetInt("teachbt6", 0);
        });
        Click(Main + "bt_lottery");
        Assert.StartsWith("04:59:", Text(Lottery + "time_lottery"));
        Click(Lottery + "bt_lottery");
        Wait(6);
        Assert.Null(Find(Popup));

        // The third video spin plays an ad, hides its button for the rest of the day and saves the
        // count 3.
        Click(Lottery + "bt_lottery_free");
        Assert.Contains("AdService.ShowRewardedVideo rewardVideo_lottery", Log);
        Assert.Null(Find(Lottery + "bt_lottery_free"));
        Wait(6);
        Assert.NotNull(Find(Popup));
        Assert.Contains("<LOTTERY_TIMES_FREE_ADS>3<", SavedGame);

        // The next day brings the three videos back.
        Relaunch(d => d.LOTTERY_TIME_FREE_ADS = DateTime.Now.AddDays(-1));
        Click(Main + "bt_lottery");
        Assert.NotNull(Find(Lottery + "bt_lottery_free"));
    }

    [Fact]
    public void SettingsSaveShakeSwitchSoundAndKeepAdsWhenUnpaid()
    {
        Relaunch(d => { });
        Click(Main + "bt_set");
        // The three switches toggle the shot shake, mute the music and try the remove_ads
        // purchase.
        Click("UIMananger/view_set/panel/shake");
        Click("UIMananger/view_set/panel/sound");
        Click("UIMananger/view_set/panel/removeAd");

        Assert.Contains("<SWITCH_SHOT_SHAKE>1<", SavedGame);
        Assert.True(AudioManager.Instance.music.mute);
        Assert.Equal(1, AudioManager.Instance.AudioSwitch);
        // The default store declines, so REMOVE_ADS stays 0 and the button remains.
        Assert.Contains("StoreService.Purchase remove_ads unpaid", Log);
        Assert.Equal(0, Data.REMOVE_ADS);
        Assert.NotNull(Find("UIMananger/view_set/panel/removeAd"));
        Click("UIMananger/view_set");
        Assert.Null(Find("UIMananger/view_set"));
    }

    [Fact]
    public void PaidStoreRemovesAdsAndRestoreBringsThemBack()
    {
        // StoreService.Current is static and outlives this test, so the finally block restores the
        // unpaid store even when an assertion fails.
        StoreService unpaid = StoreService.Current;
        StoreService.Current = new PaidStore();
        try
        {
            Relaunch(d => { });
            Click(Main + "bt_set");
            Click("UIMananger/view_set/panel/removeAd");
            // A paid purchase saves REMOVE_ADS 1, removes the button and reports a 1.99 USD
            // purchase event.
            Assert.Contains("<REMOVE_ADS>1<", SavedGame);
            Assert.Null(Find("UIMananger/view_set/panel/removeAd"));
            Assert.Contains("AppsFlyer.trackRichEvent af_purchase af_currency=USD af_revenue=1.99 af_quantity=1", Log);

            Relaunch(d => d.REMOVE_ADS = 0);
            Click(Main + "bt_set");
            // With the paid store, restoring sets REMOVE_ADS back to 1 on a save where it was
            // cleared, and the open settings hide the button.
            Function.PurchaseManager.Instance.RestorePurchases();
            Assert.Equal(1, Data.REMOVE_ADS);
            Assert.Null(Find("UIMananger/view_set/panel/removeAd"));
        }
        finally
        {
            StoreService.Current = unpaid;
        }
    }

    [Fact]
    public void CashActivityShowsTheBalanceAndAWinsMoneyGoesToIt()
    {
        Launch();
        // A fresh save starts the cash activity with a 24-hour countdown and a $0.00 balance.
        Assert.StartsWith("23:59:", Text(Main + "text_timeMoney"));
        Click(Main + "bt_money");
        Assert.Equal("$0.00", Text("UIMananger/view_money/panel/obj_normal/text_money"));
        Assert.Contains("23:59:", Text("UIMananger/view_money/panel/obj_normal/text_time"));

        // Level 4 is unlocked with a balance of 1. The win's prize is forced to 0.05 before Win,
        // and after 3.5 seconds the over view offers it.
        Relaunch(d => { d.UNLOCK_LEVEL_COUNT = 4; d.MONEY_COUNT = 1; });
        Click(Main + "startObj");
        LevelManager.Instance.get_money_count = 0.05f;
        LevelManager.Instance.Win();
        Wait(3.5f);
        Assert.Equal("$0.05", Text("UIMananger/view_over/money_get_view/text_money_count"));
        Assert.StartsWith("23:59:", Text("UIMananger/view_over/text_timeMoney"));
        Click("UIMananger/view_over/money_get_view/bt_money_get");
        // Taking the prize plays a video and adds 0.05 to give 1.05, compared to 3 decimals since
        // a float holds it inexactly.
        Assert.Equal(1.05f, Data.MONEY_COUNT, 3);
        Assert.Contains("AdService.ShowRewardedVideo rewardVideo_money", Log);
    }

    [Fact]
    public void CashActivityStartsOnceNeverPassesItsLimitAndEnds()
    {
        // 0.01 below the limit plus a 0.09 prize would pass the limit, so the balance must end
        // exactly at MONEY_COUNT_LIMIT.
        Relaunch(d => { d.UNLOCK_LEVEL_COUNT = 4; d.MONEY_COUNT = d.MONEY_COUNT_LIMIT - 0.01f; });
        Click(Main + "startObj");
        LevelManager.Instance.get_money_count = 0.09f;
        LevelManager.Instance.Win();
        Wait(3.5f);
        Click("UIMananger/view_over/money_get_view/bt_money_get");
        Assert.Equal(Data.MONEY_COUNT_LIMIT, Data.MONEY_COUNT);

        DateTime end = Data.ACTIVITE_ENDTIME_MONEY;
        // An end time in the past ends the activity on launch, removing its button and countdown;
        // the stored end time is earlier than before.
        Relaunch(d => d.ACTIVITE_ENDTIME_MONEY = DateTime.Now.AddSeconds(-1));
        Assert.True(Data.ACTIVITE_ENDTIME_MONEY < end);
        Assert.Null(Find(Main + "bt_money"));
        Assert.Null(Find(Main + "text_timeMoney"));
    }

    [Fact]
    public void TeachAtLevelThreeLeadsThroughPlaneAndAttackOnce()
    {
        // Level 3 starts the first lesson after a second. Its clicks open the plane tab and buy
        // one attack level, 1 to 2, then the overlay closes and the plane panel stays open.
        Relaunch(d => d.UNLOCK_LEVEL_COUNT = 3);
        Wait(1);
        Click("UIMananger/view_teach/bt");
        Click("UIMananger/view_teach_bt/btP_teach/bt_plane");
        Click("UIMananger/view_teach_bt/btP_teach/bt_atk_up");

        Assert.Null(Find("UIMananger/view_teach_bt"));
        Assert.NotNull(Find(Main + "viewPlane/bt_atk_up"));
        Assert.Equal(2, Data.PLAYER_ATK_LV);
        // The lesson shows once; a later launch skips it.
        Launch();
        Assert.Null(Find("UIMananger/view_teach"));
    }

    [Fact]
    public void TeachSequencesForBoxLotteryAndLevelTen()
    {
        // The level 5 lesson hands out one box when none are left, then leads to the weapon tab
        // and opens the box.
        Relaunch(d => { d.UNLOCK_LEVEL_COUNT = 5; d.BOX_COUNT = 0; });
        Wait(1);
        Assert.Equal(1, Data.BOX_COUNT);
        Click("UIMananger/view_teach/bt");
        Click("UIMananger/view_teach_bt/btP_teach/bt_wuQi");
        Click("UIMananger/view_teach_bt/btP_teach/bt_box");
        Assert.Equal(0, Data.BOX_COUNT);
        // The popup waits for the box to open before a click closes it.
        Click(Popup);
        Assert.NotNull(Find(Popup));
        // Three seconds is past the box's 2.5-second opening, after which a click closes the
        // popup.
        Wait(3);
        Click(Popup);
        Assert.Null(Find(Popup));

        // Level 6 leads to the lottery and its video spin, then leaves the lottery panel open.
        Relaunch(d => d.UNLOCK_LEVEL_COUNT = 6);
        Click("UIMananger/view_teach_bt/btP_teach/bt_lottery");
        Click("UIMananger/view_teach_bt/btP_teach/bt_lottery_free");
        Assert.Null(Find("UIMananger/view_teach_bt"));
        Assert.NotNull(Find(Lottery + "bt_lottery_free"));

        Relaunch(d => d.UNLOCK_LEVEL_COUNT = 10);
        // Level 10 turns on the sixth lesson, teachs index 5.
        Assert.True(Find("UIMananger/view_teach").GetComponent<View_teach>().teachs[5].activeSelf);
    }

    [Fact]
    public void TimeLevelViewOpensAndCloses()
    {
        Launch();
        Click(Main + "bt_timeLevel");
        Click("UIMananger/view_timeLevel/bt_close");
        Assert.Null(Find("UIMananger/view_timeLevel"));
    }
}
