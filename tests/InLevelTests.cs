/*
 * In a level: props and their buffs, the side weapons and their bullets, the enemy kinds, the settings view.
 */
using System.Linq;
using BigNumber;
using UnityEngine;
using Xunit;

public class InLevelTests : GameTest
{
    /// <summary>
    /// V prefixes every view path, and Buff plus an index names one slot of the buff timer: Buff +
    /// "0" gives ".../buffTimer/buffs_0", whose counter is "texts_0".
    /// </summary>
    private const string V = "UIMananger/view_", Buff = V + "game/buffTimer/buffs_";
    /// <summary>
    /// Weapon types written into the owned pool, each with the strength level given to StartLevel.
    /// </summary>
    private static readonly int[] Owned = { 0, 1, 2, 3, 4, 5, 7, 8 };

    // Starts a level from the main view with one weapon of each type owned; the teach pages count as seen.
    private void StartLevel(int p_level, int p_weapon = 3, int p_strength = 1)
    {
        Launch();
        // The start button begins this level, so later steps see its waves and prop pool.
        Data.UNLOCK_LEVEL_COUNT = p_level;
        Data.teach = Enumerable.Repeat(1, 8).ToArray();
        Data.FUWUQI_POOL = Owned.Select(t => new FuWuQiProperty(t, new int[1]) { PROPERTY_STRENGTH_LV = p_strength }).ToList();
        Data.FUWUQI_ID = p_weapon;
        // Runs after the pool and id change so that the plane's weapons follow them before the
        // level begins.
        PlayerManager.Instance.RefreshWuQi();
        // The login reward view is open after a launch and is closed before the start button is
        // clicked.
        Click(V + "loginReward/panel/bt_close");
        Click(V + "main/startObj");
    }

    // A running level without waves or shots: only what a test makes.
    private void QuietLevel(int p_level = 16, int p_weapon = 3, int p_strength = 1)
    {
        StartLevel(p_level, p_weapon, p_strength);
        // Must come after StartLevel: the coroutines stopped here are the ones the level start
        // began.
        LevelManager.Instance.StopAllCoroutines();
        PlayerManager.Instance.SetShot(false);
    }

    private void Armed(int p_weapon, int p_strength = 1)
    {
        QuietLevel(16, p_weapon, p_strength);
        // Only the side weapon is turned on; the main shot stays off, so every hit counted comes
        // from the weapon under test.
        PlayerManager.Instance.SetShot_wuQi(true);
    }

    /// <summary>
    /// Create is expected to append to the cache, so the new enemy is its last entry; the default
    /// hp of 100000 is what Lost measures against.
    /// </summary>
    private static Enemy Make(EnemyType p_type, float p_x, float p_y, int p_big = 3, int p_hp = 100000, Vector3 p_dir = default)
    {
        EnemyManager.Instance.Create(p_type, new Vector3(p_x, p_y, 0), p_big, p_hp, p_dir);
        return EnemyManager.Instance._enemysCache.Last();
    }

    /// <summary>
    /// The hp is a big number read through its text, so a value beyond the int range would throw
    /// here.
    /// </summary>
    private static int Hp(Enemy p_enemy) => int.Parse(p_enemy.hp.ToString());

    /// <summary>
    /// Holds only for enemies made with the default hp; for others Hp is read directly.
    /// </summary>
    private static int Lost(Enemy p_enemy) => 100000 - Hp(p_enemy);

    /// <summary>
    /// Counts whole hits: with an attack of 10, a loss going from 40 to 100 gives 6, and a part hit
    /// is dropped by the integer division.
    /// </summary>
    private int Hits(Enemy p_enemy, float p_seconds, int p_atk)
    {
        int before = Lost(p_enemy);
        Wait(p_seconds);
        return (Lost(p_enemy) - before) / p_atk;
    }

    private static void Pick(PropType p_type)
    {
        // The prop is made on the plane's hit body, so the next step picks it up.
        PropManager.Instance.Create(p_type, PlayerManager.Instance.player.hpBody.transform.position);
        EngineHost.Step();
    }

    private static Transform[] Children(Transform p_parent) => Enumerable.Range(0, p_parent.childCount).Select(p_parent.GetChild).ToArray();

    private static string[] Active(Transform p_parent) => Children(p_parent).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    /// <summary>
    /// Every pooled player bullet must have the color, whether active or not; with no bullets the
    /// assertion passes.
    /// </summary>
    private static void BulletsAre(Color p_color) => Assert.All(Children(UbhObjectPool.instance.transform).Where(t => t.name == "PlayerBullet(Clone)"),
        t => Assert.Equal(p_color, t.GetComponent<SpriteRenderer>().color));

    /// <summary>
    /// Counts cached enemies by name with no check of their active state.
    /// </summary>
    private static int Count(string p_name) => EnemyManager.Instance._enemysCache.Count(e => e.name == p_name);

    /// <summary>
    /// Looks only at scene roots, where instantiated line objects appear with the "(Clone)" suffix.
    /// </summary>
    private static bool Line(string p_name) => EngineHost.Roots.Any(g => g.name == p_name + "(Clone)" && g.activeSelf);

    [Fact]
    public void PickedUpPropShowsItsTimerAndDoublesTheAttack()
    {
        StartLevel(1, 3);
        PropManager.Instance.Create(PropType.ShotSpeed_FanBei, new Vector3(0, 5, 0));
        Program.Show();
        // Program.Show writes the scene to the log, where the prop is listed by its view name and
        // position.
        Assert.Contains("PropManager/Prop002: prop ShotSpeed_FanBei at 540 1460", Log);
        Pick(PropType.HuoLi_QiangHua);
        // A picked-up prop's timer starts at 10 and reads 9 a second later.
        Assert.Equal("10", Text(Buff + "0/texts_0"));
        Enemy target = Make(EnemyType.Enemy01, 0, 1, 5);
        Wait(1);

        Assert.Equal("9", Text(Buff + "0/texts_0"));
        // Each hit takes 20, twice the plane's attack of 10 at strength level 1, so the total is a
        // multiple of 20.
        Assert.True(Lost(target) > 0 && Lost(target) % 20 == 0, "hits of 2 x 10: " + Lost(target));
        BulletsAre(Color.red);
    }

    [Fact]
    public void BuffsLastTenSecondsAndARepeatPickupRestartsThem()
    {
        QuietLevel();
        PlayerManager.Instance.player.SetShot(true);
        // Level 16 offers six prop types.
        Assert.Equal(6, LevelManager.Instance.propTypePool.Count);
        Enemy target = Make(EnemyType.Enemy01, 0, 2, 5);
        Wait(1);
        int plain = Hits(target, 2, 10);
        Pick(PropType.ShotSpeed_FanBei);
        Pick(PropType.DianShiChengJin);
        Wait(0.5f);
        BigInteger gold = LevelManager.Instance.get_gold_count;
        int fast = Hits(target, 2, 10);
        // Doubled shot speed should give about twice the plain hits in the same two seconds,
        // within two either way.
        Assert.InRange(fast, 2 * plain - 2, 2 * plain + 2);
        // With DianShiChengJin, each hit adds one gold, so gold grows by exactly the hits counted.
        Assert.Equal(gold + fast, LevelManager.Instance.get_gold_count);
        BulletsAre(Color.yellow);
        Wait(3);
        Assert.InRange(Hits(target, 2, 10), plain - 1, plain + 1);

        Pick(PropType.DianShiChengJin);
        // The second DianShiChengJin pickup restarted its ten seconds: 8 s on, ShotSpeed's slot 1
        // is gone while slot 4 shows 2 s left; 3 s more and it has ended too.
        Wait(8);
        Assert.Null(Find(Buff + "1"));
        Assert.Equal("2", Text(Buff + "4/texts_4"));
        Wait(3);
        Assert.Null(Find(Buff + "4"));
        BulletsAre(Color.white);
    }

    [Fact]
    public void HelperPlaneFiresForTenSecondsThenFliesOff()
    {
        QuietLevel();
        Pick(PropType.ZhaoHuanDuiYou);
        Wait(1);
        Player helper = PlayerManager.Instance.player_2;
        // The helper plane comes in at 1.5 left of and 1 below the player's plane.
        Assert.Equal(PlayerManager.Instance.player.transform.position + new Vector3(-1.5f, -1, 0), helper.transform.position);
        Enemy target = Make(EnemyType.Enemy01, -1.5f, 2, 5);
        Wait(1);
        Assert.True(Lost(target) > 0);
        // 10.5 s after the pickup, the helper is back at the plane's starting position.
        Wait(8.5f);
        Assert.Equal(PlayerUIAnimation.POSITION_PLAYER_INIT, helper.transform.position);
        Pick(PropType.ZhaoHuanDuiYou);
        Wait(4);
        // A second pickup reuses the same helper object; ten seconds after its end, no helper
        // remains.
        Assert.Same(helper, PlayerManager.Instance.player_2);
        Wait(10);
        Assert.Null(PlayerManager.Instance.player_2);
    }

    [Fact]
    public void EnemyPropsSpeedThemUpAndEnlargeThem()
    {
        QuietLevel();
        // Enemy of hp 1 moving right, so its x change measures its speed.
        Enemy enemy = Make(EnemyType.Enemy01, -3, -6, 3, 1, new Vector3(1, 0, 0));
        Pick(PropType.DiRenJiaSu);
        Pick(PropType.EnemyBodyx2);
        float x = enemy.transform.position.x;
        Wait(1);
        Assert.Equal(1.8f * 1.4f, enemy.transform.position.x - x, 2);
        // 0.9 is 1.5 times the 0.6 the enemy returns to once the ten seconds are over.
        Assert.Equal(0.9f, enemy.transform.localScale.x, 3);
        Wait(9);
        Assert.Equal(0.6f, enemy.transform.localScale.x, 3);
    }

    [Fact]
    public void BossDropsOneBoxPerLevelAndKillsDropPropsAtTheLevelRate()
    {
        QuietLevel(5);
        Make(EnemyType.Enemy01, 3, 3, 5, 10).Hurt(10);
        Make(EnemyType.Enemy01, -3, 3, 5, 10).Hurt(10);
        // Among the active props, exactly one is named PropBox after two kills.
        Assert.Single(Active(PropManager.Instance.transform), "PropBox");
        // Moving the box onto the plane's hit body picks it up within the next frames.
        PropManager.Instance.transform.Find("PropBox").position = PlayerManager.Instance.player.hpBody.transform.position;
        Wait(0.1f);
        Assert.Equal("1", Text(V + "game/text_box"));
        LevelManager.Instance.Win();
        Wait(3.5f);
        Assert.NotNull(Find(V + "over"));
        Assert.Contains("<BOX_COUNT>1</BOX_COUNT>", SavedGame);

        QuietLevel(1);
        for (int i = 0; i < 400; i++)
        {
            Make(EnemyType.Enemy01, 4, 8, 1, 1).Hurt(1);
        }
        string[] drops = Active(PropManager.Instance.transform).Where(n => n != "PropMoney").ToArray();
        // 400 kills of hp 1 must drop 25 to 60 props besides money, a rate of 6.25% to 15%.
        Assert.InRange(drops.Length, 25, 60);
        Assert.Equal(new[] { "Prop001", "Prop002", "Prop004", "Prop005" }, drops.Distinct().OrderBy(n => n));
    }

    [Fact]
    public void SelectedWeaponFiresWithItsFirepower()
    {
        Launch();
        Data.FUWUQI_POOL = Owned.Select(t => new FuWuQiProperty(t, new int[1])).ToList();
        Data.teach = Enumerable.Repeat(1, 8).ToArray();
        Click(V + "loginReward/panel/bt_close");
        Click(V + "main/bt_wuQi");
        // Cell 1 of the weapon list selects weapon type 1, as the FUWUQI_ID check confirms.
        Click(V + "main/viewFuWuQi/scroller/Cell 1/toggle");
        Click(V + "main/startObj");
        Click(V + "main/startObj");
        Enemy target = Make(EnemyType.Enemy01, 3, -3);
        Wait(2);

        Assert.Equal(1, Data.FUWUQI_ID);
        // Weapon 1 hits for 5, so the loss is a multiple of 5.
        Assert.True(Lost(target) > 0 && Lost(target) % 5 == 0, "hits of 5: " + Lost(target));
    }

    // Hits of a weapon on an enemy right of (or below) the plane.
    private int Hits(int p_weapon, int p_strength, float p_seconds, float p_y = -3, float p_x = 3)
    {
        // Each call starts a fresh level through Armed, so results of earlier calls don't carry
        // over.
        Armed(p_weapon, p_strength);
        return Hits(Make(EnemyType.Enemy01, p_x, p_y), p_seconds, 5);
    }

    [Fact]
    public void WeaponsFireAtThePaceOfTheirStrengthLevel()
    {
        // Type 1 hits about once a second at strength 1 and more than three times as often at 32.
        Assert.InRange(Hits(1, 1, 4), 4, 6);
        Assert.InRange(Hits(1, 32, 4), 13, 15);
        // Type 3 is aimed at an enemy straight below the plane; 24 strength levels still give the
        // same two hits in 8 s as at level 1 in 11 s, and 32 gives three.
        Assert.Equal(2, Hits(3, 1, 11, -7.5f, 0));
        Assert.Equal(3, Hits(3, 32, 8, -7.5f, 0));
        Assert.Equal(2, Hits(3, 24, 8, -7.5f, 0));
        // Type 2's eight guns fire again and again during their 10 s, faster when stronger.
        Assert.InRange(Hits(2, 1, 10), 24, 40);
        Assert.InRange(Hits(2, 32, 10), 150, 200);
        // Turned off, none of the eight guns fires on.
        PlayerManager.Instance.SetShot_wuQi(false);
        Wait(1);
        Assert.Equal(0, Hits(Make(EnemyType.Enemy01, 0, 2), 3, 5));
    }

    [Fact]
    public void SpecialWeaponsPushPullHomeAndTurn()
    {
        Armed(6);
        Enemy pushed = Make(EnemyType.Enemy01, 3, -3, 3, 100000, new Vector3(-1, 0, 0));
        Wait(3);
        // The enemy moves left, yet its x is above 3 after 3 s: it was pushed back.
        Assert.True(pushed.transform.position.x > 3);
        Assert.True(Lost(pushed) > 0 && Lost(pushed) % 5 == 0);

        Armed(5);
        Enemy pulled = Make(EnemyType.Enemy01, 0, 2);
        Wait(5);
        // Pulled toward the plane, the enemy's y rises above where it was made.
        Assert.True(pulled.transform.position.y > 2);
        Assert.True(Lost(pulled) >= 10 && Lost(pulled) % 5 == 0);

        Armed(4);
        Enemy homed = Make(EnemyType.Enemy01, 2.5f, -0.5f);
        Wait(2);
        // The homing shot hits exactly once in 2 s, and its blast effect is active.
        Assert.Equal(5, Lost(homed));
        Assert.Contains(Active(EffectManager.Instance.transform), n => n.Contains("WuQi005Bomb"));

        Armed(2);
        Make(EnemyType.Enemy01, -3.5f, -0.5f);
        Enemy aimed = Make(EnemyType.Enemy01, 2.5f, -0.5f);
        Wait(7);
        // With one enemy on each side, every one of weapon 2's guns ends at 315 degrees, to one
        // decimal.
        Assert.All(PlayerManager.Instance.GetComponentInChildren<WuQi003>().wuqis, t => Assert.Equal(315, t.eulerAngles.z, 1));
        // The guns turn with the planes.
        Assert.True(Lost(aimed) > 0);
    }

    [Fact]
    public void ShotDownKind12SplitsInThree()
    {
        StartLevel(1, 3);
        Enemy enemy = Make(EnemyType.Enemy12, 0, 1, 2, 10);
        int total = LevelManager.Instance.level_enemy_count_total;
        // The level's own shots kill the enemy; up to 30 frames are stepped and the loop stops
        // once its hp reaches 0.
        for (int i = 0; i < 30 && enemy.hp > 0; i++)
        {
            EngineHost.Step();
        }

        // Three Enemy012 in the cache after the kill, and the level's enemy total grows by one.
        Assert.Equal(3, Count("Enemy012"));
        Assert.Equal(total + 1, LevelManager.Instance.level_enemy_count_total);
    }

    [Fact]
    public void EnemyKindsHealRushAndSplit()
    {
        QuietLevel();
        Make(EnemyType.Enemy02, 3, 3);
        Enemy healed = Make(EnemyType.Enemy01, 4, 3, 3, 1000);
        healed.Hurt(500);
        Enemy self = Make(EnemyType.Enemy06, -3, 6, 3, 1000);
        self.Hurt(500);
        Enemy rusher = Make(EnemyType.Enemy03, 4, -8, 3, 1000, Vector3.up);
        Make(EnemyType.Enemy07, -3, 8);
        float y = rusher.transform.position.y;
        Wait(1);
        // The rusher moves 3.6 in its first second, and later only 1.8 in a second.
        Assert.Equal(3.6f, rusher.transform.position.y - y, 1);
        // Enemy06 heals itself by 50 in one second, from 500 to 550.
        Assert.Equal(550, Hp(self));
        Wait(1.1f);
        // 2.1 s in, the healer's line is drawn and the Enemy01 near it has healed by 20.
        Assert.True(Line("HpLineRender"));
        Assert.Equal(520, Hp(healed));
        Wait(1.5f);
        y = rusher.transform.position.y;
        Wait(1);
        Assert.Equal(1.8f, rusher.transform.position.y - y, 1);
        Wait(4.5f);
        // 9.1 s after it was made, two Enemy007 are in the cache.
        Assert.Equal(2, Count("Enemy007"));

        QuietLevel();
        Make(EnemyType.Enemy11, 3, 8, 2);
        Make(EnemyType.Enemy11, -3, 8, 1);
        Wait(4.2f);
        // Two Enemy11 of sizes 2 and 1 leave six Enemy011 in the cache 4.2 s later.
        Assert.Equal(6, Count("Enemy011"));
    }

    [Fact]
    public void EnemyKindsSlowJoinBombAndChase()
    {
        QuietLevel();
        Player plane = PlayerManager.Instance.player;
        Make(EnemyType.Enemy05, 2, -3);
        Wait(0.1f);
        Vector3 screen = Camera.main.WorldToScreenPoint(plane.transform.position);
        EngineHost.SetFinger(true, screen);
        EngineHost.Step();
        // The finger moves 500 pixels up in one frame, yet the plane ends at y -2.5, with the
        // Enemy05 line drawn.
        EngineHost.SetFinger(true, screen + new Vector3(0, 500, 0));
        EngineHost.Step();
        Assert.Equal(-2.5f, plane.transform.position.y, 3);
        Assert.True(Line("BuffLineRender"));
        EngineHost.SetFinger(false, screen);

        Enemy star = Make(EnemyType.Enemy09, -4, 5);
        Enemy joined = Make(EnemyType.Enemy01, 4.5f, 5, 1, 1000, new Vector3(-1, 0, 0));
        Enemy bomb = Make(EnemyType.Enemy08, -3, 8, 1, 10);
        bomb.Hurt(10);
        EngineHost.Step();
        // The frame after the Enemy08 kill, its collider radius is 2 and its blast effect shows;
        // 0.3 s later it is gone.
        Assert.Equal(2, bomb.transform.Find("Enemy").GetComponent<CircleCollider2D>().radius);
        Assert.True(bomb.transform.Find("enemy08_bomb_effect").gameObject.activeSelf);
        Wait(0.3f);
        Assert.False(bomb.gameObject.activeSelf);
        Wait(3);
        // Three seconds on, the Enemy01 moving toward the star has become its child.
        Assert.Same(star.transform, joined.transform.parent);

        Enemy chaser = Make(EnemyType.Enemy10, 2, -1, 3, 1000, Vector3.up);
        Wait(0.3f);
        // Made moving up, the chaser is lower 0.3 s later.
        Assert.True(chaser.transform.position.y < -1);

        // Three stars that join in a ring: the parent that would close it is refused.
        Enemy[] ring = { Make(EnemyType.Enemy09, -4, -7), Make(EnemyType.Enemy09, 0, -7), Make(EnemyType.Enemy09, 4, -7) };
        Wait(2.1f);
        for (int i = 0; i < 3; i++)
        {
            // With i = 0, 1, 2 the start point of star 0 touches star 1, star 2 touches star 0,
            // then star 1 touches star 2.
            Trigger2DEventListener.Get(ring[i * 2 % 3].transform.Find("p/ornament/startPoint01").gameObject).mTriggerEnter(ring[(i * 2 + 1) % 3].transform.Find("Enemy").GetComponent<Collider2D>());
        }
        EngineHost.Step();
        // The last touch would close the ring, so star 0 stays under star 2 and star 2 keeps no
        // parent.
        Assert.Same(ring[2].transform, ring[0].transform.parent);
        Assert.Null(ring[2].transform.parent);
    }

    [Fact]
    public void SettingsStopTheLevelAndHomeLeavesIt()
    {
        StartLevel(1, 3);
        Click(V + "game/bt_set");
        // The settings view stops the game, and clicking the view itself resumes it.
        Assert.Equal(0, Time.timeScale);
        Click(V + "set/panel/shake");
        Click(V + "set");
        Assert.Equal(1, Time.timeScale);
        Enemy killed = Make(EnemyType.Enemy02, 0, 1, 1, 10);
        Wait(1);
        Assert.False(killed.gameObject.activeSelf);
        // A kill is seen, but no Shake is logged once the shake switch was clicked.
        Assert.DoesNotContain("Shake", Log);

        Click(V + "game/bt_set");
        Click(V + "set/panel/home");
        Assert.NotNull(Find(V + "main"));
        // Leaving through home ends the level without a failure being logged, and the clicked
        // switch is saved as 1.
        Assert.False(LevelManager.Instance.leveling);
        Assert.DoesNotContain("FailLevel", Log);
        Assert.Contains("<SWITCH_SHOT_SHAKE>1</SWITCH_SHOT_SHAKE>", SavedGame);
    }

    [Fact]
    public void KillsShakeTheDeviceByTheirSize()
    {
        QuietLevel();
        Make(EnemyType.Enemy01, 3, 3, 1, 10).Hurt(10);
        Make(EnemyType.Enemy01, -3, 3, 4, 10).Hurt(10);
        Wait(0.2f);
        Make(EnemyType.Enemy01, 3, 6, 4, 10).Hurt(10);

        // Three kills give only two Shake lines, 25 then 50, in this order; the second size-4 kill
        // comes 0.2 s after the first.
        Assert.Equal(new[] { "Shake 25", "Shake 50" }, Log.Split('\n').Where(l => l.Contains("Shake")).Select(l => l.Substring(l.IndexOf("Shake")).Trim()));
    }
}
