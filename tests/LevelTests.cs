/*
 * Plays whole levels from the main view in steps of 1/30 s: winning, losing with and without
 * revive, splits and their gold, the order of waves, and a level started after one that was left.
 * Each check launches, clears the teach page when StartLevel finds one, and steps the game with
 * Wait or RunUntil, reading views by their path under UIMananger and the saved game from its file.
 * Making the plane's hpBody inactive keeps enemies from hitting it, so a level can run on
 * untouched.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private const string Over = "UIMananger/view_over/";

    // Steps frames until the condition holds or the game time runs out.
    private bool RunUntil(Func<bool> p_done, float p_seconds)
    {
        // The condition is checked before each frame, at most p_seconds * 30 frames (3 s gives
        // 90), and once more after the last.
        for (int i = 0; i < p_seconds * 30; i++)
        {
            if (p_done())
            {
                return true;
            }
            EngineHost.Step();
        }
        return p_done();
    }

    private void StartLevel()
    {
        Click("UIMananger/view_main/startObj");
        // Half a second lets a teach page open before it is looked for; only some starts show one.
        Wait(0.5f);
        if (Find("UIMananger/view_teach/bt") != null)
        {
            Click("UIMananger/view_teach/bt");
        }
    }

    private int GoldShown(string p_path)
    {
        // Only plain whole numbers parse; an abbreviated amount such as "1.23K" would throw.
        return int.Parse(Text(p_path));
    }

    [Fact]
    public void Level1IsWonAndGetAddsTheGold()
    {
        Launch();
        Click("UIMananger/view_main/startObj");
        Assert.NotNull(Find("UIMananger/view_teach/teachs_1"));
        Wait(1);
        // The first teach page stops the game until its button is clicked.
        Assert.Equal(0f, Time.timeScale);
        Click("UIMananger/view_teach/bt");
        // Nothing can touch the plane: the level runs to its end without a finger.
        PlayerManager.Instance.player.hpBody.SetActive(false);
        Assert.True(RunUntil(() => Text("UIMananger/view_game/text_gold") != "0", 30));
        Assert.NotEqual("0%", Text("UIMananger/view_game/text_progress"));

        Assert.True(RunUntil(() => Find(Over + "text_gold") != null, 120));
        Assert.Equal(12f, PlayerManager.Instance.player.transform.position.y);
        Assert.Equal("1", Text(Over + "level_current/text_level_current"));
        Assert.Equal("2", Text(Over + "level_next/text_level_next"));
        Assert.NotNull(Find(Over + "level_win/text_level_win"));
        int gold = GoldShown(Over + "text_gold");
        // Compared as text because the level's gold is a big number.
        Assert.Equal(LevelManager.Instance.get_gold_count.ToString(), gold.ToString());
        // The get button is not shown yet; two seconds later it is, and by then the unlocked level
        // is saved.
        Assert.Null(Find(Over + "bt_get"));
        Wait(2);
        Assert.Contains("<UNLOCK_LEVEL_COUNT>2</UNLOCK_LEVEL_COUNT>", SavedGame);
        Assert.Contains("Umeng.GA.StartLevel 1", Log);
        Assert.Contains("Umeng.GA.FinishLevel 1", Log);

        Click(Over + "bt_get");
        Assert.Null(Find(Over + "text_gold"));
        // The start gold of 500 plus the level's gold, shown and saved.
        Assert.Equal((500 + gold).ToString(), Text("UIMananger/view_main/text_gold_count"));
        Assert.Contains("<GOLD_COUNT>" + (500 + gold) + "</GOLD_COUNT>", SavedGame);
    }

    [Fact]
    public void AtLevel4ARevivedPlaneDiesAtTheSecondHit()
    {
        Launch();
        Data.UNLOCK_LEVEL_COUNT = 4;
        StartLevel();
        Assert.True(RunUntil(() => Find("UIMananger/view_revive") != null, 30));
        // The revive count starts at 5 while the game is stopped, and reads 4 a second later.
        Assert.Equal("5", Text("UIMananger/view_revive/text_time"));
        Assert.Equal(0f, Time.timeScale);
        Wait(1);
        Assert.Equal("4", Text("UIMananger/view_revive/text_time"));

        Click("UIMananger/view_revive/bt_revive");
        Assert.Contains("AdService.ShowRewardedVideo rewardVideo_reviveView", Log);
        Assert.Null(Find("UIMananger/view_revive"));
        Assert.Equal(1f, Time.timeScale);
        Wait(2.5f);
        // After the revive the level goes on; the next hit ends it with no revive offered.
        Assert.True(LevelManager.Instance.leveling);

        Assert.True(RunUntil(() => Find(Over + "level_fail/text_level_fail") != null, 60));
        Assert.Null(Find("UIMananger/view_revive"));
        Assert.Contains("Umeng.GA.FailLevel 4", Log);
    }

    [Fact]
    public void AtLevel1TheReviveTeachComesFirstAndTheCountRunsOut()
    {
        Launch();
        StartLevel();
        // Untouchable until the first of the three waves is dead: the plane is hit in the second.
        GameObject body = PlayerManager.Instance.player.hpBody;
        body.SetActive(false);
        Assert.True(RunUntil(() => Text("UIMananger/view_game/text_gold") != "0" && EnemyManager.Instance.activeEnemyCount == 0, 60));
        body.SetActive(true);
        // At level 1 the revive teach page opens before the revive view.
        Assert.True(RunUntil(() => Find("UIMananger/view_teach/teachs_2") != null, 30));
        Wait(0.5f);
        // A kill's hit-stop that ends behind the open teach page leaves the game stopped.
        God.Instance.PauseAnimation();
        Wait(0.2f);
        Assert.Equal(0f, Time.timeScale);
        Click("UIMananger/view_teach/bt");
        // Closing the teach page shows the revive count at 5; six seconds without a click let it
        // run out.
        Assert.Equal("5", Text("UIMananger/view_revive/text_time"));
        Wait(6);
        Assert.Null(Find("UIMananger/view_revive"));
        // Progress is the whole percent of the level's enemies (splits included) that died; the
        // enemies still flying when the level ends are not counted as killed.
        int progress = 0;
        Assert.True(RunUntil(() =>
        {
            if (Find(Over + "level_fail/text_level_fail") != null)
            {
                return true;
            }
            // Whole percent by integer division: 37 dead of 50 gives 74, recorded every frame
            // until the fail view shows.
            progress = 100 * LevelManager.Instance.enemy_count_death / LevelManager.Instance.level_enemy_count_total;
            return false;
        }, 3));
        Assert.True(LevelManager.Instance.levelProgress > progress);
        // The fail text and the bar show what is left: 74 gives "26% left" and a fill of 0.26.
        Assert.Equal((100 - progress) + "% left", Text(Over + "level_fail/text_level_fail"));
        Assert.Equal(1 - progress / 100f, Find(Over + "prograssBar").GetComponent<Image>().fillAmount, 3);
        Assert.Null(Find(Over + "level_win/text_level_win"));
        Assert.Contains("Umeng.GA.FailLevel 1", Log);
        Assert.Contains("<UNLOCK_LEVEL_COUNT>1</UNLOCK_LEVEL_COUNT>", SavedGame);

        int gold = GoldShown(Over + "text_gold");
        Assert.True(gold > 0);
        Wait(2);
        // Two seconds on, the double button offers three times the level's gold, which goes onto
        // the start gold of 500.
        Assert.Equal((3 * gold).ToString(), Text(Over + "text_gold_double"));
        Click(Over + "bt_get_double");
        Assert.Contains("AdService.ShowRewardedVideo rewardVideo_overView", Log);
        Assert.Equal(God.Instance.BigIntToString(500 + 3 * gold), Text("UIMananger/view_main/text_gold_count"));

        // The next level shows no prompt left over from the lost one.
        StartLevel();
        Assert.Null(Find("UIMananger/view_game/prompt_lastWave"));
    }

    [Fact]
    public void ARaisedAttackLevelKillsFaster()
    {
        int[] deaths = new int[2];
        for (int i = 0; i < 2; i++)
        {
            Launch();
            if (i == 1)
            {
                // The Launch of this pass wrote a saved game; it is edited to attack level 5 and
                // read back by the next Launch.
                File.WriteAllText(Path.Combine(dataPath, "PlaneData8.dat"),
                    SavedGame.Replace("<PLAYER_ATK_LV>1</PLAYER_ATK_LV>", "<PLAYER_ATK_LV>5</PLAYER_ATK_LV>"));
                Launch();
            }
            StartLevel();
            PlayerManager.Instance.player.hpBody.SetActive(false);
            Wait(8);
            deaths[i] = LevelManager.Instance.enemy_count_death;
        }
        // The stronger attack must kill more enemies in the same 8 s.
        Assert.True(deaths[1] > deaths[0], deaths[0] + " vs " + deaths[1]);
    }

    [Fact]
    public void KilledEnemiesSplitAndTheSmallestGiveGold()
    {
        Launch();
        Click("UIMananger/view_main/startObj");
        Wait(0.5f); // the teach page has stopped the game
        LevelManager level = LevelManager.Instance;
        level.enemy_count_death = 0;
        int total = level.level_enemy_count_total;
        var cache = EnemyManager.Instance._enemysCache;
        var before = cache.ToList();
        // Lists the cache entries not in the snapshot, in cache order.
        Func<Enemy[]> made = () => cache.Except(before).ToArray();

        EnemyManager.Instance.Create(EnemyType.Enemy01, Vector3.zero, 3, 40, Vector3.up);
        Enemy big = made()[0];
        big.Hurt(10);
        Assert.Equal("30", big.GetComponentInChildren<Text>().text);
        big.Hurt(30);
        // Killing the enemy of 40 hp leaves two enemies of 20 hp at scale 0.5, and no gold is paid
        // yet.
        Assert.Equal(2, made().Length);
        Assert.All(made(), e => Assert.Equal("20", e.GetComponentInChildren<Text>().text));
        Assert.All(made(), e => Assert.Equal(0.5f, e.transform.localScale.x));
        Assert.Equal("0", level.get_gold_count.ToString());

        made()[0].Hurt(20);
        Assert.Equal(3, made().Length);
        Assert.Equal("10", made().Last().GetComponentInChildren<Text>().text);
        made().Last().Hurt(10);
        string value = level.cache_goldConfig.glod_value.ToString();
        // Only the smallest split pays, one glod_value, shown in the game view and as a "$"
        // prompt.
        Assert.Equal(value, level.get_gold_count.ToString());
        Assert.Equal(value, Text("UIMananger/view_game/text_gold"));
        Assert.Equal("$" + value, Find("ScorePromptMgr/TextPrompt0").GetComponent<TMPro.TextMeshPro>().text);
        Assert.Equal(3, level.enemy_count_death);
        // The three deaths count, but Enemy01 splits don't change the level's total.
        Assert.Equal(total, level.level_enemy_count_total);

        // Enemy12 splits in three and adds the third one's family to the level's total.
        EnemyManager.Instance.Create(EnemyType.Enemy12, Vector3.zero, 2, 10, Vector3.up);
        made().Last().Hurt(10);
        Assert.Equal(2 + 3, made().Length);
        Assert.Equal(total + 1, level.level_enemy_count_total);
    }

    [Fact]
    public void WavesComeOneAfterAnotherUntilTheLastOrTheBoss()
    {
        Launch();
        StartLevel();
        PlayerManager.Instance.player.hpBody.SetActive(false);
        Assert.True(RunUntil(() => EnemyManager.Instance.activeEnemyCount > 0, 3));
        Assert.Null(Find("UIMananger/view_game/prompt_lastWave"));
        // The last wave is announced only once the earlier ones are all dead.
        Assert.True(RunUntil(() => Find("UIMananger/view_game/prompt_lastWave") != null, 120));
        // When the last-wave prompt shows, no enemy is active and some have died; 2.1 s later the
        // prompt is gone.
        Assert.Equal(0, EnemyManager.Instance.activeEnemyCount);
        Assert.True(LevelManager.Instance.enemy_count_death > 0);
        Wait(2.1f);
        Assert.Null(Find("UIMananger/view_game/prompt_lastWave"));

        // A level with more waves than enemies sends one enemy a wave.
        Launch();
        // Number is raised to 100 for level 1, and the first enemy still comes within 3 s.
        WelneLor.ConfigLoadManager.levelConfig.GetData(1).Number = 100;
        StartLevel();
        Assert.True(RunUntil(() => EnemyManager.Instance.activeEnemyCount > 0, 3));

        Launch();
        Data.UNLOCK_LEVEL_COUNT = 5;
        StartLevel();
        PlayerManager.Instance.player.hpBody.SetActive(false);
        // At level 5 the boss prompt shows within 300 s and no last-wave prompt appears.
        Assert.True(RunUntil(() => Find("UIMananger/view_game/prompt_boss") != null, 300));
        Assert.Null(Find("UIMananger/view_game/prompt_lastWave"));
        // The boss has a hundred times the plane's attack.
        Assert.True(RunUntil(() => EnemyManager.Instance._enemysCache.Any(e => e.GetComponentInChildren<Text>().text == "1K"), 10));
    }

    [Fact]
    public void ALevelAfterALeftOneEndsWhenItsLastEnemiesDieWhileThePlaneIsDown()
    {
        Launch();
        Data.UNLOCK_LEVEL_COUNT = 4;
        StartLevel();
        Click("UIMananger/view_game/bt_set");
        Click("UIMananger/view_set/panel/home");
        // The level is left through home and started again, so this run follows a left one.
        StartLevel();
        PlayerManager.Instance.player.hpBody.SetActive(false);
        Assert.True(RunUntil(() => Find("UIMananger/view_game/prompt_lastWave") != null, 120));
        PlayerManager.Instance.SetShot(false);
        Wait(6);
        // The plane is hit as the last enemies die; the level ends once it is revived.
        LevelManager.Instance.HitPlayer();
        EnemyManager.Instance.ClearAllEnemy();
        Assert.True(RunUntil(() => Find("UIMananger/view_revive/bt_revive") != null, 3));
        Wait(0.5f);
        Click("UIMananger/view_revive/bt_revive");
        Assert.True(RunUntil(() => Find(Over + "level_win/text_level_win") != null, 5));
    }
}
