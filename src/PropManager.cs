/*
 * Spawns, pools and applies the game's pick-up props. Create takes a prefab from the per-name
 * pool, or loads it from Resources/Prop when none is pooled, and keeps it in the live cache until
 * Recycle deactivates it and files it back under its GameObject name. GetProp marks a prop type as
 * active, applies its immediate effect to the player and the optional second player, and schedules
 * a string-named Invoke that ends it after the shared 10-second duration; picking up the same type
 * again cancels and restarts that timer. PropClear cancels every pending end timer and empties the
 * active list, and ClearAllProp also recycles all live props and sends the helper player away.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具管理
/// </summary>
public class PropManager : MonoBehaviour
{
    /// <summary>
    /// Raised both when the enemy-size prop starts and when it ends; a subscriber tells the two
    /// apart with ContainProp, which is true during the start call and false during the end call.
    /// </summary>
    public System.Action event_prop_direnBianDa;

    /// <summary>
    /// Assigned in Awake, so Instance is null before this component has woken.
    /// </summary>
    private static PropManager _instance;

    public static PropManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Set to 1 when the shot-speed prop is picked up and back to 0 after half the duration (5 of
    /// the 10 seconds), while the type stays active until the full duration ends; PropClear also
    /// zeroes it.
    /// </summary>
    public int fanBei_count_shotSpeed = 0;

    /// <summary>
    /// Counts box props spawned since the last ClearAllProp; Create refuses another box while it is
    /// above zero, and, being private, nothing but ClearAllProp resets it.
    /// </summary>
    private int _propBoxCount = 0;

    /// <summary>
    /// 物体缓存列表（已经击落的物体）
    /// </summary>
    private List<Prop> _propCache = new List<Prop>();

    /// <summary>
    /// Scratch references used only inside Create and cleared before it returns.
    /// </summary>
    private GameObject _tempPropObject;
    private Prop _tempProp;

    /// <summary>
    /// Prop types whose effect is running now; each type appears at most once because GetProp
    /// checks before adding.
    /// </summary>
    private List<PropType> _hasProp = new List<PropType>();
    /// <summary>
    /// 道具持续时间
    /// </summary>
    private float _propDuration = 10f;

    #region 对象池

    /// <summary>
    /// 层级 为背景
    /// </summary>
    private int orderInLayer = 100;

    /// <summary>
    /// 飞行物路径
    /// </summary>
    private string _propPath = "Prop/";
    /// <summary>
    /// 飞行物对象池
    /// </summary>
    private Dictionary<string, List<Prop>> _propPool = new Dictionary<string, List<Prop>>();

    #endregion 对象池

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 清除当前场景中所有的道具
    /// </summary>
    public void ClearAllProp()
    {
        // Resetting the box counter lets Create spawn a box again.
        _propBoxCount = 0;
        // Walks backwards because Recycle removes each prop from _propCache during the loop.
        for (int i = _propCache.Count - 1; i >= 0; i--)
        {
            Recycle(_propCache[i]);
        }

        PropClear();
        ClearPlayer2();
    }

    public void ClearPlayer2()
    {
        // RecylePlayer2 runs 3 seconds after the init animation starts; the Unity bool checks also
        // treat destroyed objects as missing.
        if (PlayerManager.Instance && PlayerManager.Instance.player_2)
        {
            PlayerManager.Instance.player_2.uiAnimation.SetAnimation(PlayerUIAnimationType.init);
            Invoke("RecylePlayer2", 3);
        }
    }

    /// <summary> 是否含有该类型的道具 </summary>
    public bool ContainProp(PropType p_type)
    {
        return _hasProp.Contains(p_type);
    }

    /// <summary>
    /// 清除道具效果
    /// </summary>
    public void PropClear()
    {
        // Every end method is scheduled and cancelled by its string name, so renaming one breaks
        // both its timer and this cancellation.
        _hasProp.Clear();
        if (IsInvoking("End_HuoLi_QiangHua"))
        {
            CancelInvoke("End_HuoLi_QiangHua");
        }
        if (IsInvoking("End_ShotSpeed_FanBei"))
        {
            CancelInvoke("End_ShotSpeed_FanBei");
        }
        if (IsInvoking("End_EnemySpeed_XueRuo"))
        {
            CancelInvoke("End_EnemySpeed_XueRuo");
        }
        if (IsInvoking("End_ZhaoHuanDuiYou"))
        {
            CancelInvoke("End_ZhaoHuanDuiYou");
        }
        if (IsInvoking("End_DianShiChengJin"))
        {
            CancelInvoke("End_DianShiChengJin");
        }
        if (IsInvoking("End_DongLiSuoJian"))
        {
            CancelInvoke("End_DongLiSuoJian");
        }
        if (IsInvoking("End_DiRenJiaSu"))
        {
            CancelInvoke("End_DiRenJiaSu");
        }
        if (IsInvoking("End_EnemyBodyx2"))
        {
            CancelInvoke("End_EnemyBodyx2");
        }
        fanBei_count_shotSpeed = 0;
    }

    /// <summary>
    /// 带入道具效果
    /// </summary>
    /// <param name="p_type"></param>
    public void GetProp(PropType p_type)
    {
        // Added before the effects run, so ContainProp already reports the type as active during
        // the refresh calls below; duplicates are skipped.
        if (!_hasProp.Contains(p_type))
        {
            _hasProp.Add(p_type);
        }

        View_buffTimer.Instance.AddBuff(p_type);

        switch (p_type)
        {
            //1 火力强化
            case PropType.HuoLi_QiangHua:
                // Bullet colours are refreshed here and again in End_HuoLi_QiangHua after the type
                // is removed, so the colour follows the active list.
                PlayerManager.Instance.player.RefreshBulletColor();
                if (PlayerManager.Instance.player_2 != null)
                {
                    PlayerManager.Instance.player_2.RefreshBulletColor();
                }

                // Cancelling first makes a repeat pickup run the full 10 seconds again instead of
                // ending at the earlier timer.
                if (IsInvoking("End_HuoLi_QiangHua"))
                {
                    CancelInvoke("End_HuoLi_QiangHua");
                }
                Invoke("End_HuoLi_QiangHua", _propDuration);
                break;
            //2、射速翻倍
            case PropType.ShotSpeed_FanBei:
                // Timing example: pickup at t=0 sets the counter to 1; at t=5
                // Refresh_ShotSpeed_FanBei zeroes it and refreshes shot speed; at t=10
                // End_ShotSpeed_FanBei removes the type. A second pickup at t=7 cancels both
                // timers, sets 1 again and reschedules them for t=12 and t=17.
                fanBei_count_shotSpeed = 1;
                PlayerManager.Instance.player.RefreshShotSpeed();
                if (PlayerManager.Instance.player_2 != null)
                {
                    PlayerManager.Instance.player_2.RefreshShotSpeed();
                }

                if (IsInvoking("End_ShotSpeed_FanBei"))
                {
                    CancelInvoke("End_ShotSpeed_FanBei");
                }

                if (IsInvoking("Refresh_ShotSpeed_FanBei"))
                {
                    CancelInvoke("Refresh_ShotSpeed_FanBei");
                }

                Invoke("End_ShotSpeed_FanBei", _propDuration);
                Invoke("Refresh_ShotSpeed_FanBei", _propDuration * 0.5f);
                break;
            //3、敌人减速
            case PropType.EnemySpeed_XueRuo:
                if (IsInvoking("End_EnemySpeed_XueRuo"))
                {
                    CancelInvoke("End_EnemySpeed_XueRuo");
                }
                Invoke("End_EnemySpeed_XueRuo", _propDuration);
                break;
            //4、招唤队友
            case PropType.ZhaoHuanDuiYou:
                // Three paths: a running summon timer is just restarted; a helper that exists
                // without a timer is one already ending, so its pending recycle and iTween
                // movement are stopped and it is kept; otherwise a new helper is created at the
                // init position and given its bullet colour.
                if (IsInvoking("End_ZhaoHuanDuiYou"))
                {
                    CancelInvoke("End_ZhaoHuanDuiYou");
                }
                else if (PlayerManager.Instance.player_2 != null)
                {
                    if (IsInvoking("RecylePlayer2"))
                    {
                        CancelInvoke("RecylePlayer2");
                    }
                    iTween.Stop(PlayerManager.Instance.player_2.gameObject);
                }
                else
                {
                    PlayerManager.Instance.Create(PlayerType.Player2, PlayerUIAnimation.POSITION_PLAYER_INIT);
                    PlayerManager.Instance.player_2.RefreshBulletColor();
                }

                Invoke("End_ZhaoHuanDuiYou", _propDuration);
                break;
            //5、电视城金
            case PropType.DianShiChengJin:
                PlayerManager.Instance.player.RefreshBulletColor();
                if (PlayerManager.Instance.player_2 != null)
                {
                    PlayerManager.Instance.player_2.RefreshBulletColor();
                }

                if (IsInvoking("End_DianShiChengJin"))
                {
                    CancelInvoke("End_DianShiChengJin");
                }

                Invoke("End_DianShiChengJin", _propDuration);
                break;
            //6、动力锁剑
            case PropType.DongLiSuoJian:
                if (IsInvoking("End_DongLiSuoJian"))
                {
                    CancelInvoke("End_DongLiSuoJian");
                }
                Invoke("End_DongLiSuoJian", _propDuration);
                break;
            //7、敌人 加速
            case PropType.DiRenJiaSu:

                if (IsInvoking("End_DiRenJiaSu"))
                {
                    CancelInvoke("End_DiRenJiaSu");
                }

                Invoke("End_DiRenJiaSu", _propDuration);
                break;
            //8、 敌人的 大小 X2
            case PropType.EnemyBodyx2:

                if (event_prop_direnBianDa != null)
                {
                    event_prop_direnBianDa();
                }

                if (IsInvoking("End_EnemyBodyx2"))
                {
                    CancelInvoke("End_EnemyBodyx2");
                }

                Invoke("End_EnemyBodyx2", _propDuration);
                break;
        }
    }

    /// <summary>
    /// 结束火力强化
    /// </summary>
    void End_HuoLi_QiangHua()
    {
        _hasProp.Remove(PropType.HuoLi_QiangHua);
        PlayerManager.Instance.player.RefreshBulletColor();
        if (PlayerManager.Instance.player_2 != null)
        {
            PlayerManager.Instance.player_2.RefreshBulletColor();
        }
    }

    /// <summary>
    /// Runs at half the duration and leaves the type in _hasProp, so only the counter changes here.
    /// </summary>
    void Refresh_ShotSpeed_FanBei()
    {
        fanBei_count_shotSpeed = 0;

        PlayerManager.Instance.player.RefreshShotSpeed();
        if (PlayerManager.Instance.player_2 != null)
        {
            PlayerManager.Instance.player_2.RefreshShotSpeed();
        }
    }

    /// <summary>
    /// 结束射速翻倍
    /// </summary>
    void End_ShotSpeed_FanBei()
    {
        _hasProp.Remove(PropType.ShotSpeed_FanBei);
        PlayerManager.Instance.player.RefreshShotSpeed();
        if (PlayerManager.Instance.player_2 != null)
        {
            PlayerManager.Instance.player_2.RefreshShotSpeed();
        }
    }

    /// <summary>
    /// 结束敌人减速
    /// </summary>
    void End_EnemySpeed_XueRuo()
    {
        // Ending this effect, like the lock and acceleration ones below, only removes the type
        // from the active list; nothing is refreshed.
        _hasProp.Remove(PropType.EnemySpeed_XueRuo);
    }

    void RecylePlayer2()
    {
        // player_2 is cleared after recycling, so a later summon in GetProp takes the create path.
        if (PlayerManager.Instance && PlayerManager.Instance.player_2)
        {
            PlayerManager.Instance.Recycle(PlayerManager.Instance.player_2);
            PlayerManager.Instance.player_2 = null;
        }
    }

    /// <summary>
    /// 结束招唤队友
    /// </summary>
    void End_ZhaoHuanDuiYou()
    {
        if (_hasProp.Contains(PropType.ZhaoHuanDuiYou))
        {
            _hasProp.Remove(PropType.ZhaoHuanDuiYou);
        }

        if (PlayerManager.Instance && PlayerManager.Instance.player_2)
        {
            PlayerManager.Instance.player_2.uiAnimation.SetAnimation(PlayerUIAnimationType.init);
            // During these 3 seconds a new summon pickup takes GetProp's second path and keeps
            // this helper.
            Invoke("RecylePlayer2", 3);
        }
    }

    /// <summary>
    /// 结束电视城金
    /// </summary>
    void End_DianShiChengJin()
    {
        _hasProp.Remove(PropType.DianShiChengJin);
        PlayerManager.Instance.player.RefreshBulletColor();
        if (PlayerManager.Instance.player_2 != null)
        {
            PlayerManager.Instance.player_2.RefreshBulletColor();
        }
    }

    /// <summary>
    /// 结束动力锁剑
    /// </summary>
    void End_DongLiSuoJian()
    {
        _hasProp.Remove(PropType.DongLiSuoJian);
    }

    /// <summary>
    /// 结束敌人 加速
    /// </summary>
    void End_DiRenJiaSu()
    {
        _hasProp.Remove(PropType.DiRenJiaSu);
    }

    /// <summary>
    /// 结束 敌人的  大小 X2
    /// </summary>
    void End_EnemyBodyx2()
    {
        _hasProp.Remove(PropType.EnemyBodyx2);
        // Fired after the removal, so subscribers see ContainProp return false.
        if (event_prop_direnBianDa != null)
        {
            event_prop_direnBianDa();
        }
    }

    /// <summary>
    /// 生成道具
    /// </summary>
    /// <param name="p_type"></param>
    /// <param name="p_pos"></param>
    public void Create(PropType p_type, Vector3 p_pos)
    {
        // Each type maps to a prefab name under Resources/Prop, which also becomes the object's
        // name and its pool key.
        string propName = string.Empty;
        switch (p_type)
        {
            case PropType.HuoLi_QiangHua: propName = "Prop001"; break;
            case PropType.ShotSpeed_FanBei: propName = "Prop002"; break;
            case PropType.EnemySpeed_XueRuo: propName = "Prop003"; break;
            case PropType.ZhaoHuanDuiYou: propName = "Prop004"; break;
            case PropType.DianShiChengJin: propName = "Prop005"; break;
            case PropType.DongLiSuoJian: propName = "Prop006"; break;
            case PropType.DiRenJiaSu: propName = "Prop007"; break;
            case PropType.EnemyBodyx2: propName = "Prop008"; break;
            case PropType.Box:
                // A box is refused while LevelManager reports a box count above zero or one has
                // already spawned; the counter rises before the spawn.
                if (LevelManager.Instance.get_box_count > 0 || _propBoxCount > 0)
                {
                    return;
                }
                _propBoxCount++;
                propName = "PropBox";
                break;
            case PropType.Money: propName = "PropMoney"; break;
        }

        // A new instance is loaded only when this name has no pool list or its list is empty.
        if (!_propPool.ContainsKey(propName) || _propPool[propName].Count <= 0)
        {
            _tempPropObject = Instantiate(Resources.Load(_propPath + propName)) as GameObject;
            _tempPropObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = orderInLayer;
            // Naming the object after the prefab lets Recycle file it under the same pool key.
            _tempPropObject.name = propName;
            _tempPropObject.transform.position = p_pos;
            _tempPropObject.transform.parent = transform;
            // The Prop component is added and its type assigned only on first creation; a pooled
            // reuse keeps the stored type, since each name maps to one type.
            _tempProp = _tempPropObject.AddComponent<Prop>();
            _tempProp.type = p_type;
            _tempProp.Play();
            _propCache.Add(_tempProp);
            _tempProp = null;
            _tempPropObject = null;
        }
        else
        {
            // Takes the first inactive entry and removes it from the pool; pooled entries are
            // inactive because Recycle deactivates them before adding.
            for (int i = 0; i < _propPool[propName].Count; i++)
            {
                if (!_propPool[propName][i].gameObject.activeSelf)
                {
                    _tempProp = _propPool[propName][i];
                    _propPool[propName].RemoveAt(i);
                    _tempProp.transform.position = p_pos;
                    _tempProp.gameObject.SetActive(true);
                    _propCache.Add(_tempProp);
                    _tempProp.Play();
                    _tempProp = null;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 回收道具
    /// </summary>
    /// <param name="p_prop"></param>
    public void Recycle(Prop p_prop)
    {
        // The object's name must still be the prefab name set in Create, or the prop is filed
        // under a separate pool key.
        p_prop.gameObject.SetActive(false);

        if (!_propPool.ContainsKey(p_prop.name))
        {
            _propPool.Add(p_prop.name, new List<Prop>());
        }

        _propPool[p_prop.name].Add(p_prop);

        _propCache.Remove(p_prop);
    }
}
