/*
 * Runs a single level. EnterLevel builds the full list of enemies to spawn from the level config,
 * splits it into waves and starts the CreateEnemy coroutine, which spawns them through
 * EnemyManager. CheckAllEnemyDeath is polled every second by Start and is also called by
 * EnemyManager when the field empties; it either releases the next wave or declares a win. Hit,
 * death, revive and win flow through HitPlayer, Death, Revive and Win into ExitLevel, which
 * settles rewards, swaps views and clears the field. Gold, box, money and progress counters
 * publish their changes through FreeEventListener fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WelneLor;
using BigNumber;

public class LevelManager : MonoBehaviour
{
    private static LevelManager _instance;
    public static LevelManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// _enemyCreateIndex is the next entry of _enemy_init_pool to spawn; _enemyCreateTargetIndex is
    /// the exclusive end of the current wave.
    /// </summary>
    private int _enemyCreateIndex = 0;
    private int _enemyCreateTargetIndex = 0;
    private LevelConfig _levelConfig;
    public LevelConfig levelConfig
    {
        get { return _levelConfig; }
    }
    private GoldConfig _cache_goldConfig;
    public GoldConfig cache_goldConfig
    {
        get { return _cache_goldConfig; }
    }
    private string[] _enemyTypePool;
    private int _enemy_count_death = 0;
    private int _levelProgress = 0;
    public int level_enemy_count_total = 0;
    private BigInteger _get_gold_count = 0;
    private int _get_box_count = 0;
    public List<PropType> propTypePool = new List<PropType>();
    public int reviveTimes = 0;
    /// <summary>
    /// Attack value for the level, doubled while the HuoLi_QiangHua prop is active.
    /// </summary>
    public BigInteger player_atk
    {
        get
        {
            return _player_atk * (PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua) ? 2 : 1);
        }
    }
    private BigInteger _player_atk = 0;

    public FreeEventListener event_get_gold_count = new FreeEventListener();
    public FreeEventListener event_get_box_count = new FreeEventListener();
    public FreeEventListener event_level_progress = new FreeEventListener();
    public FreeEventListener event_money_count = new FreeEventListener();
    private float _get_money_count = 0f;
    public float get_money_count
    {
        get { return _get_money_count; }
        // Only assignments through this setter notify listeners; EnterLevel resets the backing
        // field directly, so that reset sends no event.
        set { _get_money_count = value; event_money_count.SendEvent(); }
    }
    public bool leveling = false;
    public SettleType levelSettle = SettleType.Null;
    public BigInteger get_gold_count
    {
        get
        {
            return _get_gold_count;
        }
    }
    public int get_box_count
    {
        get
        {
            return _get_box_count;
        }
    }
    public int enemy_count_death
    {
        get
        {
            return _enemy_count_death;
        }
        set
        {
            _enemy_count_death = value;
            // Assigning levelProgress recomputes the percentage from the new death count; the 0
            // itself is ignored.
            levelProgress = 0;
        }
    }
    public int levelProgress
    {
        get
        {
            return _levelProgress;
        }
        set
        {
            _levelProgress = 0;
            // Finds the largest whole percentage i whose share of level_enemy_count_total, rounded
            // up, has been reached. With 50 total and 20 deaths, i = 40 needs ceil(20) = 20 and
            // passes, while 41 needs ceil(20.5) = 21, so progress is 40.
            for (int i = 100; i > 0; i--)
            {
                if (_enemy_count_death >= Mathf.CeilToInt(level_enemy_count_total / 100f * i))
                {
                    _levelProgress = i;
                    break;
                }
            }
            event_level_progress.SendEvent();
        }
    }
    /// <summary>
    /// Starts true so the once-a-second check in Start cannot declare a wave over before any level
    /// is entered.
    /// </summary>
    private bool _createEnemying = true;

    void Awake()
    {
        _instance = this;
    }

    IEnumerator Start()
    {
        // Runs for the object's lifetime, checking every second in addition to the call
        // EnemyManager makes when its cache empties.
        while (true)
        {
            yield return new WaitForSeconds(1f);
            CheckAllEnemyDeath();
        }
    }

    public void EnterLevel(int p_lv)
    {
        UmengManager.Instance.StartLevel(p_lv);
        levelSettle = SettleType.Null;
        _createEnemying = false;
        // The first visit to each of levels 0 to 3 sets its teach flag and shows the matching
        // tutorial.
        if (p_lv < 4 && GameDataManager.Instance.gameData.teach[p_lv] == 0)
        {
            GameDataManager.Instance.gameData.teach[p_lv] = 1;
            View_teach.Instance.SetTeach(p_lv, false);
        }
        ClearEnemyInfo();
        propTypePool.Clear();
        propTypePool.Add(PropType.HuoLi_QiangHua);//强化弹药
		propTypePool.Add(PropType.ShotSpeed_FanBei);//射速翻倍
		propTypePool.Add(PropType.DianShiChengJin);//点石成金
        propTypePool.Add(PropType.ZhaoHuanDuiYou);//召唤队友
        // Two more props join the pool once more than 15 levels are unlocked.
        if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 15)
        {
            propTypePool.Add(PropType.DiRenJiaSu);//敌人加速
            propTypePool.Add(PropType.EnemyBodyx2);//敌人增幅
        }
        reviveTimes = 0;
        leveling = true;
        _levelConfig = ConfigLoadManager.levelConfig.GetData(p_lv);
        _cache_goldConfig = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_COST_LV);
        _player_atk = new BigInteger(ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV).atk);
        // foeid is a comma-separated list of EnemyType integers; InitEnemyInfo picks from it at
        // random and parses each pick with int.Parse.
        _enemyTypePool = _levelConfig.foeid.Split(',');
        InitEnemyInfo();
        _enemy_count_death = 0;
        _get_gold_count = 0;
        _get_box_count = 0;
        _get_money_count = 0f;
        money_create = false;
        // StartCoroutine runs CreateEnemy up to its first yield right away, which sets
        // _createEnemying back to true before the poll in Start can see the empty field.
        StartCoroutine(CreateEnemy());
        levelProgress = 0;
        PlayerManager.Instance.SetShot(true);
    }

    public bool money_create = false;

    public void ExitLevel(bool p_win, bool jump = false)
    {
        if (p_win)
        {
            UmengManager.Instance.FinishLevel(levelConfig.id);
            levelSettle = SettleType.Win;
        }
        else
        {
            // A jump exits without reporting a failure, saving or showing the over view, and
            // returns straight to the main view.
            if (!jump)
            {
                UmengManager.Instance.FailLevel(levelConfig.id);
            }
            levelSettle = SettleType.Fail;
        }

        UIMananger.Instance.view_gameBlack.SetActive(false);
        leveling = false;
        StopCoroutine(CreateEnemy());
        StopAllCoroutines();
        // The death check that Start runs goes on for the next level.
        StartCoroutine(Start());
        if (!jump)
        {
            // Outside a jump, a win unlocks the next level, and the boxes collected in the level
            // are added to the saved total whether the level was won or lost.
            if (p_win)
            {
                GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT += 1;
            }
            else
            {
                PlayerManager.Instance.player.uiAnimation.SetInitPosition();
            }
            GameDataManager.Instance.gameData.BOX_COUNT += get_box_count;
            UIMananger.Instance.view_over.SetActive(true);
            GameDataManager.Instance.Save();
        }
        else
        {
            UIMananger.Instance.view_main.SetActive(true);
            PlayerManager.Instance.player.uiAnimation.SetInitPosition();
        }
        // Cleared after the over view has read the progress: each enemy recycled here counts as a death.
        ClearLevel();
        UIMananger.Instance.view_game.SetActive(false);
    }

    public void CheckAllEnemyDeath()
    {
        // A wave ends when the field is empty and CreateEnemy has spawned up to the wave target.
        if (EnemyManager.Instance.activeEnemyCount <= 0 && !_createEnemying)
        {
            // The target equals the pool size only once the final wave has been released, so an
            // empty field at that point means the level is cleared.
            if (_enemyCreateTargetIndex == _enemy_init_pool.Count)
            {
                _levelProgress = 100;
                Win();
            }
            else
            {
                ResetEnemyCreateTarget();
                StartCoroutine(CreateEnemy());
            }
        }
    }

    void ReviveView()
    {
        PlayerManager.Instance.player.SetHitAnimation(false);
        if (Instance.levelConfig.id <= 3)
        {
            View_teach.Instance.SetTeach(2, true);
        }
        else
        {
            UIMananger.Instance.view_revive.SetActive(true);
        }
    }

    public void HitPlayer()
    {
        Instance.leveling = false;
        UIMananger.Instance.view_gameBlack.SetActive(false);
        // One revive is allowed per level. The first hit stops shooting and, after 2 seconds,
        // opens the revive choice; once a revive is used, the next hit kills.
        if (Instance.reviveTimes < 1)
        {
            PlayerManager.Instance.player.SetShot(false);
            PlayerManager.Instance.player.SetHitAnimation(true);
            // Invoke looks the method up by its name, so this string has to match ReviveView.
            Instance.Invoke("ReviveView", 2f);
        }
        else
        {
            Death();
        }
    }

    public void Death()
    {
        StartCoroutine(IEDeath());
    }

    IEnumerator IEDeath()
    {
        EffectManager.Instance.Play("ExplosionFireballBlue", PlayerManager.Instance.player.transform.position);
        AudioManager.Instance.Play("Sound_death");
        PlayerManager.Instance.player.SetShot(false);
        yield return new WaitForSeconds(0.2f);
        PlayerManager.Instance.player.uiAnimation.SetInitPosition();
        yield return new WaitForSeconds(2f);
        ExitLevel(false);
    }

    public void Win()
    {
        // This guard also keeps a second Win from starting another IEWin, because IEWin clears
        // leveling before its first yield.
        if (!leveling)
        {
            return;
        }
        StartCoroutine(IEWin());
    }

    IEnumerator IEWin()
    {
        leveling = false;
        UIMananger.Instance.view_gameBlack.SetActive(false);
        PlayerManager.Instance.player.SetShot(false);
        levelSettle = SettleType.Win;
        yield return new WaitForSeconds(1f);
        PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.end);
        yield return new WaitForSeconds(2f);
        ExitLevel(true);
    }

    public void Revive()
    {
        // Restores normal time scale and counts the revive, so the next HitPlayer goes to Death.
        Time.timeScale = 1f;
        reviveTimes += 1;
        leveling = true;
        PlayerManager.Instance.player.SetShot(true);
        PlayerManager.Instance.player.Revive();
    }

    public void ClearLevel()
    {
        EnemyManager.Instance.ClearAllEnemy();
        PropManager.Instance.ClearAllProp();
        PlayerManager.Instance.player.EndReviveEffect();
        PlayerManager.Instance.SetShot(false);
    }

    public void AddGold(BigInteger p_count)
    {
        _get_gold_count += p_count;
        event_get_gold_count.SendEvent();
    }

    public void AddBox()
    {
        _get_box_count += 1;
        event_get_box_count.SendEvent();
    }

    /// <summary>
    /// Everything needed to spawn one enemy later: its type, hp, bigLv and spawn position.
    /// </summary>
    public class EnemyCreateInfo
    {
        public EnemyType type;
        public BigInteger hp;
        public int bigLv;
        public Vector3 pos;

        public EnemyCreateInfo(EnemyType p_type, BigInteger p_hp, int p_bigLv, Vector3 p_pos)
        {
            type = p_type;
            hp = p_hp;
            bigLv = p_bigLv;
            pos = p_pos;
        }
    }
    private List<EnemyCreateInfo> _enemy_init_pool = new List<EnemyCreateInfo>();
    /// <summary>
    /// Entries are spawned in the order they are appended, so the boss, added last, always falls in
    /// the final wave.
    /// </summary>
    private void AddEnemyInfo(int p_id, EnemyCreateInfo p_info)
    {
        _enemy_init_pool.Add(p_info);
    }

    private void ClearEnemyInfo()
    {
        _enemyCreateIndex = 0;
        _enemyCreateTargetIndex = 0;
        _enemy_init_pool.Clear();
    }

    private void ResetEnemyCreateTarget()
    {
        // Wave size is the pool size divided by the config's Number, and at least 1. With 20
        // entries and Number 4, the targets go 5, then 10; at 15 only 5 would remain, so the
        // target jumps to 20 and the last two waves merge into one of 10. Number must be nonzero,
        // or the integer division throws.
        int wave_size = Mathf.Max(1, _enemy_init_pool.Count / _levelConfig.Number);
        _enemyCreateTargetIndex += wave_size;
        if (_enemyCreateTargetIndex >= _enemy_init_pool.Count || _enemyCreateTargetIndex + wave_size >= _enemy_init_pool.Count)
        {
            _enemyCreateTargetIndex = _enemy_init_pool.Count;
            // Reaching the final wave shows the prompt, flagged by whether the level has a boss.
            View_game.Instance.ShowPrompt(_levelConfig.bossid != 0);
        }
    }

    private void InitEnemyInfo()
    {
        BigInteger hp_sum = new BigInteger(0);
        BigInteger hp_total = new BigInteger(_levelConfig.blood_total);

        // Regular enemies are added until their summed hp reaches blood_total, so the last one can
        // overshoot it.
        while (hp_sum < hp_total)
        {
            Vector3 positon = Vector3.zero;
            // The spawn point is a random spot on one of the four edges of the MIN_WORLD to
            // MAX_WORLD rectangle.
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    positon = new Vector3(UnityEngine.Random.Range(God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x), God.Instance.MAX_WORLD.y, 0f);
                    break;
                case 1:
                    positon = new Vector3(UnityEngine.Random.Range(God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x), God.Instance.MIN_WORLD.y, 0f);
                    break;
                case 2:
                    positon = new Vector3(God.Instance.MAX_WORLD.x, UnityEngine.Random.Range(God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y), 0f);
                    break;
                case 3:
                    positon = new Vector3(God.Instance.MIN_WORLD.x, UnityEngine.Random.Range(God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y), 0f);
                    break;
            }
            EnemyType type = (EnemyType)int.Parse(_enemyTypePool[UnityEngine.Random.Range(0, _enemyTypePool.Length)]);
            // The int overload of Range excludes its max, so bigIndex is 1 to 4 and the divisor
            // below is 1 to 9.
            int bigIndex = UnityEngine.Random.Range(1, 5);
            BigInteger blood_low = new BigInteger(_levelConfig.blood_low);
            BigInteger blood_high = new BigInteger(_levelConfig.blood_high);
            // hp lies between low plus a ninth of the range and high: with low 100 and high 1000,
            // a divisor of 1 gives 1000 and a divisor of 9 gives 200.
            BigInteger temp_blood = blood_low + (blood_high - blood_low) / UnityEngine.Random.Range(1, 10);
            hp_sum += temp_blood;
            AddEnemyInfo(0, new EnemyCreateInfo(type, temp_blood, bigIndex, positon));
        }

        if (_levelConfig.bossid != 0)
        {
            Vector3 positon = Vector3.zero;
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    positon = new Vector3(UnityEngine.Random.Range(God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x), God.Instance.MAX_WORLD.y, 0f);
                    break;
                case 1:
                    positon = new Vector3(UnityEngine.Random.Range(God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x), God.Instance.MIN_WORLD.y, 0f);
                    break;
                case 2:
                    positon = new Vector3(God.Instance.MAX_WORLD.x, UnityEngine.Random.Range(God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y), 0f);
                    break;
                case 3:
                    positon = new Vector3(God.Instance.MIN_WORLD.x, UnityEngine.Random.Range(God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y), 0f);
                    break;
            }
            // Boss hp is 100 times the player's base attack at its current level, whatever
            // blood_total is.
            BigInteger bossHp = new BigInteger(ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV).atk) * 100;
            AddEnemyInfo(0, new EnemyCreateInfo((EnemyType)_levelConfig.bossid, bossHp, 5, positon));
        }

        // The progress denominator is the sum of AddEnemyTotalCount weights over every planned
        // entry, boss included.
        level_enemy_count_total = 0;
        for (int i = 0; i < _enemy_init_pool.Count; i++)
        {
            AddEnemyTotalCount(_enemy_init_pool[i].bigLv);
        }

        // Sets the first wave's target; EnterLevel then starts CreateEnemy to spawn that wave.
        ResetEnemyCreateTarget();
    }

    public void AddEnemyTotalCount(int p_bigLv)
    {
        // The weight per bigLv is 1, 3, 7, 15 or 31, which is 2^bigLv − 1; any other value adds
        // nothing.
        switch (p_bigLv)
        {
            case 1:
                level_enemy_count_total += 1;
                break;
            case 2:
                level_enemy_count_total += 3;
                break;
            case 3:
                level_enemy_count_total += 7;
                break;
            case 4:
                level_enemy_count_total += 15;
                break;
            case 5:
                level_enemy_count_total += 31;
                break;
        }
    }

    IEnumerator CreateEnemy()
    {
        _createEnemying = true;
        // The final wave waits 2 seconds before its first spawn, then spawns every 0.1 to 0.2
        // seconds instead of every 0.1 to 1.
        if (_enemyCreateTargetIndex == _enemy_init_pool.Count)
        {
            yield return new WaitForSeconds(2f);
        }
        while (_enemyCreateIndex < _enemyCreateTargetIndex)
        {
            if (_enemyCreateTargetIndex == _enemy_init_pool.Count)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
            }
            else
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1f));
            }

            // While leveling is false, as during the hit and revive pause, the loop keeps waiting
            // without advancing, so spawning resumes where it stopped after Revive.
            if (leveling)
            {
                // Each enemy is aimed at the spot where the player is at the moment it spawns.
                EnemyManager.Instance.Create(_enemy_init_pool[_enemyCreateIndex].type,
                    _enemy_init_pool[_enemyCreateIndex].pos, 
                    _enemy_init_pool[_enemyCreateIndex].bigLv, 
                    _enemy_init_pool[_enemyCreateIndex].hp,
                    Vector3.Normalize(PlayerManager.Instance.player.transform.position - _enemy_init_pool[_enemyCreateIndex].pos));
                _enemyCreateIndex++;

                // Clearing _createEnemying after the wave's last spawn is what lets
                // CheckAllEnemyDeath treat an empty field as the end of the wave.
                if (_enemyCreateIndex >= _enemyCreateTargetIndex)
                {
                    _createEnemying = false;
                }
            }
        }
    }
}
