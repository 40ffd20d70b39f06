/*
 * Creates and removes the player's plane and the helper plane, switches them and the selected side
 * weapon between firing and idle, shows the selected weapon beside the player and reads weapon
 * stats from the arms table.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using WelneLor;

public class PlayerManager : MonoBehaviour
{
    private static PlayerManager _instance;
    public static PlayerManager Instance { get { return _instance; } }

    /// <summary>
    /// player is the finger-driven plane. Create stores any type other than Player1 in player_2.
    /// </summary>
    public Player player;
    public Player player_2;

    private WuQi _wuQi;
    /// <summary>
    /// Holds one weapon per property type, so switching back to a type shows its hidden object
    /// again instead of loading a new one.
    /// </summary>
    private Dictionary<int, WuQi> _wuQis = new Dictionary<int, WuQi>();

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        Create(PlayerType.Player1, PlayerUIAnimation.POSITION_PLAYER_INIT).uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
        // This must come after Create, because RefreshWuQi reads player.transform.
        RefreshWuQi();
    }

    public Player Create(PlayerType p_type, Vector3 p_pos)
    {
        GameObject obj = Instantiate(Resources.Load("Player/" + p_type)) as GameObject;
        obj.transform.position = p_pos;
        obj.transform.parent = transform;
        Player p = obj.GetComponent<Player>();
        if (p_type == PlayerType.Player1)
        {
            player = p;
        }
        else
        {
            player_2 = p;
        }
        return p;
    }

    public void Recycle(Player p_player)
    {
        // The fields keep the reference. Unity's destroyed-object check makes the player_2 test in
        // SetShot false once the destroy completes at the end of the frame.
        Destroy(p_player.gameObject);
    }

    public void SetShot(bool p_shot)
    {
        player.SetShot(p_shot);
        if (player_2)
        {
            player_2.SetShot(p_shot);
        }
        // This needs _wuQi, which RefreshWuQi in Start sets.
        SetShot_wuQi(p_shot);
    }

    public void SetShot_wuQi(bool p_shot)
    {
        _wuQi.WuQiActive(p_shot);
    }

    public void RefreshWuQi()
    {
        GameData data = GameDataManager.Instance.gameData;
        int type = data.FUWUQI_POOL[data.FUWUQI_ID].PROPERTY_TYPE;
        if (_wuQi != null)
        {
            // The old weapon stops firing before it is hidden and swapped out.
            _wuQi.WuQiActive(false);
            _wuQi.gameObject.SetActive(false);
        }
        if (!_wuQis.TryGetValue(type, out _wuQi))
        {
            // The prefab number is the type plus one, padded to three digits: type 0 loads
            // WuQi/WuQi001.
            GameObject obj = Instantiate(Resources.Load("WuQi/WuQi" + (type + 1).ToString("000"))) as GameObject;
            obj.transform.parent = transform;
            _wuQi = obj.GetComponent<WuQi>();
            // followtarget is set only when the weapon is created, so it stays the player that
            // existed then.
            _wuQi.followtarget = player.transform;
            _wuQis.Add(type, _wuQi);
        }
        _wuQi.transform.position = player.transform.position;
        _wuQi.gameObject.SetActive(true);
    }

    public ConfigFuWuQi GetConfigWuQi(int p_type, int p_lv)
    {
        // p_lv picks the row and p_type picks the column suffix: type 2 reads firepower2,
        // firepower_expend2, strength2 and strength_expend2.
        armsConfig row = ConfigLoadManager.armsConfigM.GetData(p_lv);
        ConfigFuWuQi config = new ConfigFuWuQi();
        config.atk = ReadArms(row, "firepower" + p_type);
        config.price_atk = ReadArms(row, "firepower_expend" + p_type);
        config.shotSpeed = ReadArms(row, "strength" + p_type);
        config.price_shotSpeed = ReadArms(row, "strength_expend" + p_type);
        return config;
    }

    private string ReadArms(armsConfig p_row, string p_field)
    {
        FieldInfo field = typeof(armsConfig).GetField(p_field);
        // GetField finds public fields only. A missing field gives "0" instead of throwing, and
        // the cast requires a string field.
        return field == null ? "0" : (string)field.GetValue(p_row);
    }

    public WuQiType RandomGetWuQi()
    {
        int total = 0;
        // Weighted draw over ids 0 to 9. Example: weights 5, 3, 2 with the rest 0 give a total of
        // 10. r = 6 passes type 0 (6 ≥ 5, leaving 1) and stops at type 1, since 1 < 3.
        for (int i = 0; i < 10; i++)
        {
            total += ConfigLoadManager.limitConfigM.GetData(i).drop_probability;
        }
        int r = Random.Range(0, total);
        int type = 0;
        while (r >= ConfigLoadManager.limitConfigM.GetData(type).drop_probability)
        {
            r -= ConfigLoadManager.limitConfigM.GetData(type).drop_probability;
            type++;
        }
        return (WuQiType)type;
    }
}
