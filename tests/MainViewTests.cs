/*
 * Drives the main screen through GameTest's Launch, Click, Find, Text and Wait helpers and checks
 * the plane and weapon upgrade panels, the weapon boxes, their drop weights and the daily income
 * against Data, the on-screen text and the saved game. Each test starts from a fresh launch with
 * the login reward popup closed. Data is then edited directly before a tab is clicked, so the tab
 * builds from the edited values. Gold is held as a string, and the asserted numbers are the ones a
 * new save gives from the config tables, starting at 500 gold.
 */
using System;
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class MainViewTests : GameTest
{
    private const string M = "UIMananger/view_main/";
    private const string P = M + "viewPlane/";
    private const string W = M + "viewFuWuQi/";

    /// <summary>
    /// Launches a fresh game and closes the login reward popup that every launch shows. When p_tab
    /// is given, it then clicks that button under view_main to open its panel.
    /// </summary>
    private void Open(string p_tab = null)
    {
        Launch();
        Click("UIMananger/view_loginReward/panel/bt_close");
        if (p_tab != null)
        {
            Click(M + p_tab);
        }
    }

    /// <summary>
    /// A node counts as shown only when Find returns it, so the assertions rely on hidden or
    /// removed nodes not being found.
    /// </summary>
    private bool Shown(string p_path)
    {
        return Find(p_path) != null;
    }

    [Fact]
    public void PlaneAttackUpgradeTakesItsPriceRaisesTheLevelAndSaves()
    {
        Open("bt_plane");
        Assert.Equal("Attack（Lv.1）", Text(P + "text_atk_lv"));
        Assert.Equal("Fire rate（Lv.1）", Text(P + "text_shot_lv"));
        Assert.Equal(new[] { "10", "50", "5", "40" }, new[] { "text_atk_count", "bt_atk_up/text_price", "text_shot_count", "bt_shot_up/text_price" }.Select(p => Text(P + p)));

        // Starting gold 500 minus the level-1 price 50 leaves 450. Level 2 raises the attack shown
        // from 10 to 20 and quotes 200 for the next step.
        Click(P + "bt_atk_up");

        Assert.Equal("450", Text(M + "text_gold_count"));
        Assert.Equal("Attack（Lv.2）", Text(P + "text_atk_lv"));
        Assert.Equal("20", Text(P + "text_atk_count"));
        Assert.Equal("200", Text(P + "bt_atk_up/text_price"));
        // The upgrade reaches the saved game by itself, with no save call from the test.
        Assert.Contains("<PLAYER_ATK_LV>2</PLAYER_ATK_LV>", SavedGame);
        Assert.Contains("<GOLD_COUNT>450</GOLD_COUNT>", SavedGame);
    }

    [Fact]
    public void PlaneUpgradeNeedsTheGoldAndStopsAtTheTablesLastLevel()
    {
        Open();
        // 39 gold is below the level-1 attack price of 50, so neither click may change levels or
        // gold. Fire rate is set to 49, one step below its last level, where a price is still
        // shown instead of MAX.
        Data.GOLD_COUNT = "39";
        Data.PLAYER_SHOTSPEED_LV = 49;
        Click(M + "bt_plane");
        Click(P + "bt_atk_up");
        Click(P + "bt_shot_up");
        Assert.Equal(1, Data.PLAYER_ATK_LV);
        Assert.Equal(49, Data.PLAYER_SHOTSPEED_LV);
        Assert.Equal("39", Data.GOLD_COUNT);
        Assert.False(Shown(P + "bt_shot_up/obj_max"));

        Data.GOLD_COUNT = "100000000";
        Data.PLAYER_ATK_LV = 50;
        // The first click hides the open plane panel and the second opens it again, so it is
        // rebuilt from the edited level and gold.
        Click(M + "bt_plane");
        Click(M + "bt_plane");
        Assert.Equal("MAX", Text(P + "bt_atk_up/obj_max"));
        Assert.False(Shown(P + "bt_atk_up/text_price"));
        // At level 50 the button shows MAX instead of a price, and a click spends nothing even
        // with ample gold.
        Click(P + "bt_atk_up");
        Assert.Equal(50, Data.PLAYER_ATK_LV);
        Assert.Equal("100000000", Data.GOLD_COUNT);
    }

    [Fact]
    public void PlaneAndWeaponTabsOpenOneAtATime()
    {
        // The two buttons act as toggles: turning one on turns the other off, and clicking the
        // open one again closes its panel.
        Open("bt_wuQi");
        Click(M + "bt_plane");
        Assert.True(Shown(M + "viewPlane") && !Shown(M + "viewFuWuQi"));
        Assert.False(Find(M + "bt_wuQi").GetComponent<Toggle>().isOn);

        Click(M + "bt_wuQi");
        Assert.True(Shown(M + "viewFuWuQi") && !Shown(M + "viewPlane"));
        Assert.False(Find(M + "bt_plane").GetComponent<Toggle>().isOn);
        Click(M + "bt_wuQi");
        Assert.False(Shown(M + "viewFuWuQi"));
    }

    [Fact]
    public void WeaponsAreListedSelectedUpgradedAndSold()
    {
        Open();
        Data.GOLD_COUNT = "10000";
        // Adds a weapon with three property slots at pool index 1 and marks it new, so Cell 1
        // shows the new tag and stars_2, while Cell 0 shows only stars_0.
        Data.FUWUQI_POOL.Add(new FuWuQiProperty(0, new[] { 0, 2, 3 }));
        Data.FUWUQI_NEW_POOL.Add(1);
        Click(M + "bt_wuQi");
        string cell = W + "scroller/Cell 1/";
        Assert.Equal("Image/f1", Find(cell + "icon/Image").GetComponent<Image>().sprite.name);
        Assert.True(Shown(cell + "newTag") && Shown(cell + "stars_2"));
        Assert.True(Shown(W + "scroller/Cell 0/stars_0") && !Shown(W + "scroller/Cell 0/stars_1"));

        // Selecting the cell clears its new tag, equips the matching weapon under the player and
        // saves the choice as FUWUQI_ID 1.
        Click(cell + "toggle");

        Assert.False(Shown(cell + "newTag"));
        Assert.IsType<WuQi001>(PlayerManager.Instance.GetComponentInChildren<WuQi>());
        Assert.Contains("<FUWUQI_ID>1</FUWUQI_ID>", SavedGame);
        // Each slot yields three texts in order: level label, current value and upgrade price,
        // read for slots 0 to 2.
        string[] rows = { "Attack(Lv.1)", "5", "60", "Coin value(Lv.1)", "5", "100", "Earnings(Lv.1)", "6", "100" };
        Assert.Equal(rows, Enumerable.Range(0, 3).SelectMany(i => new[] { W + "text_property_lv_" + i,
            W + "text_property_lv_" + i + "/text_property_count_" + i, W + "bt_property_up_" + i + "/text_price" }).Select(Text));

        // Slot 1 costs 100 at level 1, so 10000 becomes 9900, and the weapon's sell price rises to
        // 550.
        Click(W + "bt_property_up_1");
        Assert.Equal("9900", Data.GOLD_COUNT);
        Assert.Equal("Coin value(Lv.2)", Text(W + "text_property_lv_1"));
        Assert.Equal("550", Text(W + "sellObj/text_wuqi_price"));

        // Selling adds the 550, giving 10450, and leaves one weapon, which is equipped. With a
        // single weapon, the selection toggle and the sell button are gone.
        Click(W + "sellObj/bt_sell");
        Assert.Equal("10450", Data.GOLD_COUNT);
        Assert.Equal(2, Data.FUWUQI_POOL.Single().PROPERTY_TYPE);
        Assert.False(Shown(cell + "toggle") || Shown(W + "sellObj/bt_sell"));
        Assert.IsType<WuQi003>(PlayerManager.Instance.GetComponentInChildren<WuQi>());
        // Its first volley finds the planes' rest angles recorded by its clip.
        Wait(7);
        // Seven seconds lets the new weapon fire; an exception thrown while it runs would show up
        // in Log.
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void WeaponSlotsStopAtTheirTablesLimitsAndNeedTheGold()
    {
        Open();
        FuWuQiProperty w = Data.FUWUQI_POOL[0];
        w.hasProperty = new[] { 0, 2, 3 };
        // The test expects levels 40 and 50 to show MAX, while earnings at 49 still has a price
        // that 0 gold cannot pay.
        w.PROPERTY_ATK_LV = 40;
        w.PROPERTY_COST_LV = 50;
        w.PROPERTY_EARNINGS_LV = 49;
        Data.GOLD_COUNT = "0";
        Click(M + "bt_wuQi");

        Assert.True(Shown(W + "bt_property_up_0/obj_max") && Shown(W + "bt_property_up_1/obj_max"));
        Assert.True(Shown(W + "bt_property_up_2/text_price") && !Shown(W + "bt_property_up_2/obj_max"));
        Click(W + "bt_property_up_2");
        Assert.Equal(49, w.PROPERTY_EARNINGS_LV);
        // The sell price is still 500, as no upgrade was bought.
        Assert.Equal("500", w.PROPERTY_SELL_PRICE);
        // Type 7 reads its own firepower column.
        Assert.Equal("5", PlayerManager.Instance.GetConfigWuQi(7, 1).atk);
        Assert.Equal("1", PlayerManager.Instance.GetConfigWuQi(7, 1).shotSpeed);
    }

    [Fact]
    public void BoxPlaysTheVideoOpensAndAddsANewWeapon()
    {
        Open();
        Data.BOX_COUNT = 1;
        Click(M + "bt_wuQi");
        // The box first plays a rewarded video. The popup shows the closed box, a click opens it,
        // the weapon appears after 2.5 seconds, and a second click closes the popup.
        Click(W + "bt_box");

        Assert.Contains("AdService.ShowRewardedVideo rewardVideo_box", Log);
        Assert.True(Shown("UIMananger/view_geWuQi/panel/obj_box") && !Shown("UIMananger/view_geWuQi/panel/obj_wuQi"));
        Click("UIMananger/view_geWuQi");
        Wait(2.5f);
        Assert.True(Shown("UIMananger/view_geWuQi/panel/obj_wuQi"));
        Click("UIMananger/view_geWuQi");
        Assert.False(Shown("UIMananger/view_geWuQi"));

        // Opening spends the box, adds the weapon at pool index 1 marked new, and hides the box
        // button once none are left.
        Assert.Equal(0, Data.BOX_COUNT);
        Assert.Equal(2, Data.FUWUQI_POOL.Count);
        Assert.Equal(new[] { 1 }, Data.FUWUQI_NEW_POOL);
        Assert.True(Shown(W + "scroller/Cell 1/newTag"));
        Assert.False(Shown(W + "bt_box"));
        Assert.Contains("<BOX_COUNT>0</BOX_COUNT>", SavedGame);
    }

    [Fact]
    public void LevelBoxGivesThreeSlotsOrTellsTheLevelThatUnlocksIt()
    {
        Open();
        // A three-star box gives its weapon three distinct property slots, and the popup shows
        // stars_2.
        Data.BOX_COUNT_3STAR = 1;
        Click(M + "bt_wuQi");
        Assert.False(Shown(W + "box_level_abount"));
        Click(W + "bt_box_level");
        Wait(2.5f);
        Assert.Equal(3, Data.FUWUQI_POOL[1].hasProperty.Distinct().Count());
        Assert.True(Shown("UIMananger/view_geWuQi/panel/obj_wuQi/stars_2"));
        Assert.Equal(0, Data.BOX_COUNT_3STAR);

        Click("UIMananger/view_geWuQi");
        // With level 50 unlocked, the level box gives no weapon and names level 100 instead. While
        // that notice shows, the sell panel and the slot buttons are hidden.
        Data.UNLOCK_LEVEL_COUNT = 50;
        Click(W + "scroller/Cell 1/toggle");
        Click(W + "bt_box_level");
        Assert.Equal(2, Data.FUWUQI_POOL.Count);
        Assert.Equal("Unlock at level 100", Text(W + "box_level_abount/text_box_levelAbount"));
        Assert.False(Shown(W + "sellObj") || Shown(W + "bt_property_up_0"));
    }

    [Fact]
    public void BoxWeaponTypesFollowTheDropWeights()
    {
        Open();
        // Draws 1600 types straight from RandomGetWuQi. Eight types of weight 10 expect 200 each,
        // with a standard deviation of about 13.2, so 140 to 260 allows about 4.5 deviations
        // either side.
        int[] counts = new int[10];
        for (int i = 0; i < 1600; i++)
        {
            counts[(int)PlayerManager.Instance.RandomGetWuQi()]++;
        }
        // Types 6 and 9 weigh 0, the other eight 10 each.
        Assert.Equal(0, counts[6] + counts[9]);
        Assert.All(new[] { 0, 1, 2, 3, 4, 5, 7, 8 }, t => Assert.InRange(counts[t], 140, 260));
    }

    [Fact]
    public void DailyIncomeGathersAndGetAddsItAndRestartsTheTime()
    {
        Open();
        // 7205 seconds plus the 10-second wait is about 120 minutes. At 6 gold a minute at
        // earnings level 1 that is 720, and 21:59 is left of the 24 hours.
        Data.TIME_GET_GOLD_LAST = DateTime.Now.AddSeconds(-7205);
        Wait(10);
        Assert.Equal("21:59", Text(M + "riChangShouYi_time"));
        Assert.Equal("720", Text(M + "riChangShouYi_gold"));

        Click(M + "riChangShouYi");
        Assert.Equal("Collect 720", Text(M + "view_MeiRiShouYi/text_shoyi_gold"));
        Click(M + "view_MeiRiShouYi/bt_shouYi_get");

        // 500 + 720 = 1220, shown shortened as 1.22K. Collecting zeroes the pending gold and
        // restarts the 24-hour countdown.
        Assert.Equal("1.22K", Text(M + "text_gold_count"));
        Assert.False(Shown(M + "view_MeiRiShouYi"));
        Assert.Equal("0", Text(M + "riChangShouYi_gold"));
        Assert.Equal("23:59", Text(M + "riChangShouYi_time"));
        Assert.Contains("<GOLD_COUNT>1220</GOLD_COUNT>", SavedGame);
    }

    [Fact]
    public void DailyIncomeFollowsTheIncomeLevelStopsAt24HoursAndTriplesWithTheVideo()
    {
        Open();
        // Earnings level 2 gathers 12 a minute, so one hour gives 60 × 12 = 720.
        Data.FUWUQI_POOL[0].PROPERTY_EARNINGS_LV = 2;
        Data.TIME_GET_GOLD_LAST = DateTime.Now.AddHours(-1);
        Click(M + "riChangShouYi");
        Assert.Equal("Collect 720", Text(M + "view_MeiRiShouYi/text_shoyi_gold"));

        Data.FUWUQI_POOL[0].PROPERTY_EARNINGS_LV = 1;
        // 30 hours is capped at 24: 1440 minutes × 6 = 8640. The video button triples that, adding
        // 25920 to the 500.
        Data.TIME_GET_GOLD_LAST = DateTime.Now.AddHours(-30);
        Click(M + "riChangShouYi");
        Click(M + "view_MeiRiShouYi/bt_shouYi_get_double");
        Assert.Contains("AdService.ShowRewardedVideo rewardVideo_mainView", Log);
        Assert.Equal((500 + 3 * 8640).ToString(), Data.GOLD_COUNT);

        // Right after collecting nothing has gathered, so both collect buttons are hidden.
        Click(M + "riChangShouYi");
        Assert.Equal("Collect 0", Text(M + "view_MeiRiShouYi/text_shoyi_gold"));
        Assert.False(Shown(M + "view_MeiRiShouYi/bt_shouYi_get") || Shown(M + "view_MeiRiShouYi/bt_shouYi_get_double"));
    }
}
