/*
 * Spawns, tracks and pools enemies, along with the hp and buff lines drawn between them. Create
 * loads a prefab from Resources or reuses a disabled enemy keyed by its GameObject name, and
 * records it in _enemysCache. Recycle disables the enemy, files it back in the pool and counts a
 * death with LevelManager. When the cache empties, it asks LevelManager to check for the end of
 * the wave. Line objects go out through CreateHpLine and CreateBuffLine and come back on their own
 * through RecycleHpLine and RecycleBuffLine.
 */
using UnityEngine;
using System.Collections.Generic;
using BigNumber;

public class EnemyManager : MonoBehaviour
{
    private static EnemyManager _instance;
    public static EnemyManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Enemies currently on the field; LevelManager reads its count to decide whether a wave is
    /// over.
    /// </summary>
    public List<Enemy> _enemysCache = new List<Enemy>();

    private float _enemyCD = 0f;
    /// <summary>
    /// Sorting order passed to each new enemy, raised by 3 per spawn, so successive enemies get
    /// 150, 153, 156 and so on.
    /// </summary>
    private int _orderInLayer = 150;
    private string _enemyPath = "Enemy/";
    private GameObject _tempEnemyObject = null;
    private Enemy _tempEnemy = null;
    /// <summary>
    /// Disabled enemies keyed by GameObject name, which Create sets to the prefab name so that
    /// Recycle finds the right list.
    /// </summary>
    private Dictionary<string, List<Enemy>> _enemyPool = new Dictionary<string, List<Enemy>>();
    private List<EnemyHpLine> _hpLinePool = new List<EnemyHpLine>();
    private GameObject _tempHpLineObject = null;
    private EnemyHpLine _tempEnemyHpLine = null;
    private List<EnemyBuffLine> _buffLinePool = new List<EnemyBuffLine>();
    private GameObject _tempBuffLineObject = null;
    private EnemyBuffLine _tempEnemyBuffLine = null;

    void Awake()
    {
        _instance = this;
    }

    public void ClearAllEnemy()
    {
        // Walks backwards because Recycle removes each enemy from _enemysCache during the loop.
        for (int i = _enemysCache.Count - 1; i >= 0; i--)
        {
            Recycle(_enemysCache[i]);
        }
    }

    public int activeEnemyCount
    {
        get
        {
            return _enemysCache.Count;
        }
    }

    public void Create(EnemyType p_type, Vector3 p_pos, int p_bigLv, BigInteger p_hp, Vector3 p_direction)
    {
        string name = string.Empty;
        switch (p_type)
        {
            case EnemyType.Enemy01:
                name = "Enemy001";
                break;
            case EnemyType.Enemy02:
                name = "Enemy002";
                break;
            case EnemyType.Enemy03:
                name = "Enemy003";
                break;
            case EnemyType.Enemy04:
                name = "Enemy004";
                break;
            case EnemyType.Enemy05:
                name = "Enemy005";
                break;
            case EnemyType.Enemy06:
                name = "Enemy006";
                break;
            case EnemyType.Enemy07:
                name = "Enemy007";
                break;
            case EnemyType.Enemy08:
                name = "Enemy008";
                break;
            case EnemyType.Enemy09:
                name = "Enemy009";
                break;
            case EnemyType.Enemy10:
                name = "Enemy010";
                break;
            case EnemyType.Enemy11:
                name = "Enemy011";
                break;
            case EnemyType.Enemy12:
                name = "Enemy012";
                break;
        }
        // No pooled enemy of this kind, so the prefab at Enemy/<name> is instantiated and given a
        // fresh Enemy component.
        if (_enemyPool.ContainsKey(name) == false || _enemyPool[name].Count <= 0)
        {
            _tempEnemyObject = Instantiate(Resources.Load(_enemyPath + name)) as GameObject;
            _tempEnemyObject.name = name;
            _tempEnemyObject.transform.position = p_pos;
            _tempEnemy = _tempEnemyObject.AddComponent<Enemy>();
            _tempEnemy.Set(p_type, p_bigLv, p_hp, p_direction, _orderInLayer);
            _orderInLayer += 3;
            _enemysCache.Add(_tempEnemy);
            _tempEnemy = null;
            _tempEnemyObject = null;
        }
        else
        {
            // Pooled entries are reused first-in first-out; the object is positioned before it is
            // reactivated and Set.
            _tempEnemy = _enemyPool[name][0];
            _enemyPool[name].RemoveAt(0);
            _tempEnemy.transform.position = p_pos;
            _tempEnemy.gameObject.SetActive(true);
            _tempEnemy.Set(p_type, p_bigLv, p_hp, p_direction, _orderInLayer);
            _orderInLayer += 3;
            _enemysCache.Add(_tempEnemy);
            _tempEnemy = null;
        }
    }

    public void Recycle(Enemy p_enemy)
    {
        // The enemy is released from the player's speed limit and its iTween animations before
        // being unparented, disabled and pooled.
        PlayerManager.Instance.player.RemoveSpeedLimit(p_enemy);
        iTween.Stop(p_enemy.gameObject);
        p_enemy.transform.parent = null;
        p_enemy.gameObject.SetActive(false);
        if (_enemyPool.ContainsKey(p_enemy.name) == false)
        {
            _enemyPool.Add(p_enemy.name, new List<Enemy>());
        }
        _enemyPool[p_enemy.name].Add(p_enemy);
        // The enemy_count_death setter also recomputes level progress and fires its event, so
        // every recycle moves progress, including those made by ClearAllEnemy.
        LevelManager.Instance.enemy_count_death++;

        if (_enemysCache.Count > 0)
        {
            _enemysCache.Remove(p_enemy);
            // Only the recycle that empties the cache triggers the end-of-wave check; LevelManager
            // also polls it once a second.
            if (_enemysCache.Count <= 0)
            {
                LevelManager.Instance.CheckAllEnemyDeath();
            }
        }
    }

    public Vector3 GetRandomDirection(bool p_down)
    {
        Vector3 direction = Vector3.zero;
        float x = 0f;
        // Left and right x have equal odds, and x stays at least 0.3 away from zero, so the
        // direction never points straight up or down; the vector is not normalized.
        if (Random.Range(0f, 50f) < 25f)
        {
            x = Random.Range(-1f, -0.3f);
        }
        else
        {
            x = Random.Range(0.3f, 1f);
        }
        // p_down picks y in [-1, -0.5], otherwise y is in [0.5, 1]; for example x 0.6 and y -0.8
        // give (0.6, -0.8, 0).
        if (p_down)
        {
            direction = new Vector3(x, Random.Range(-1f, -0.5f), 0f);
        }
        else
        {
            direction = new Vector3(x, Random.Range(0.5f, 1f), 0f);
        }

        return direction;
    }

    public void CreateHpLine(Transform p_pointA, Transform p_pointB, float p_distance)
    {
        // A newly made line is not added to _hpLinePool; it only enters the pool when it recycles
        // itself from Update.
        if (_hpLinePool.Count <= 0)
        {
            _tempHpLineObject = Instantiate(Resources.Load(_enemyPath + "HpLineRender")) as GameObject;
            _tempEnemyHpLine = _tempHpLineObject.AddComponent<EnemyHpLine>();
            _tempEnemyHpLine.Set(p_pointA, p_pointB, p_distance);
            _tempEnemyHpLine = null;
            _tempHpLineObject = null;
        }
        else
        {
            _tempEnemyHpLine = _hpLinePool[0];
            _hpLinePool.RemoveAt(0);
            _tempEnemyHpLine.gameObject.SetActive(true);
            _tempEnemyHpLine.Set(p_pointA, p_pointB, p_distance);
            _tempEnemyHpLine = null;
        }
    }

    public void RecycleHpLine(EnemyHpLine p_hpLine)
    {
        p_hpLine.gameObject.SetActive(false);
        _hpLinePool.Add(p_hpLine);
    }

    public void CreateBuffLine(Transform p_pointA, Transform p_pointB, float p_distance)
    {
        if (_buffLinePool.Count <= 0)
        {
            _tempBuffLineObject = Instantiate(Resources.Load(_enemyPath + "BuffLineRender")) as GameObject;
            _tempEnemyBuffLine = _tempBuffLineObject.AddComponent<EnemyBuffLine>();
            _tempEnemyBuffLine.Set(p_pointA, p_pointB, p_distance);
            _tempEnemyBuffLine = null;
            _tempBuffLineObject = null;
        }
        else
        {
            // Buff lines are reused first-in first-out, the same way as hp lines.
            _tempEnemyBuffLine = _buffLinePool[0];
            _buffLinePool.RemoveAt(0);
            _tempEnemyBuffLine.gameObject.SetActive(true);
            _tempEnemyBuffLine.Set(p_pointA, p_pointB, p_distance);
            _tempEnemyBuffLine = null;
        }
    }

    public void RecycleBuffLine(EnemyBuffLine p_buffLine)
    {
        // Deactivating stops the line's Update until CreateBuffLine hands it out again.
        p_buffLine.gameObject.SetActive(false);
        _buffLinePool.Add(p_buffLine);
    }
}
