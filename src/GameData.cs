/*
 * Defines the player's saved progress record: weapon entries with their upgrade levels and
 * attribute slots, currency counts, level progress, and lottery and login times. The setters for
 * boxes, gold, tickets, diamonds and money state raise the matching GameDataManager event. The
 * constructor already goes through those setters, so GameDataManager.Instance must exist before a
 * GameData is built. Money is clamped to a random limit drawn once per record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FuWuQiProperty
{
    /// <summary>
    /// 类型：（1、红色 2、蓝色 3背景灰色，4品质t）
    /// </summary>
    public int PROPERTY_TYPE;

    public int PROPERTY_ATK_LV = 1;//攻击等级

    public int PROPERTY_STRENGTH_LV = 1;//强化等级

    public int PROPERTY_COST_LV = 1;//降低冷却等级

    public int PROPERTY_EARNINGS_LV = 1;//每次得到的硬币数等级

    /// <summary>
    /// Attribute slots; a 0 marks an empty slot that the type-7 constructor can fill.
    /// </summary>
    public int[] hasProperty;//是否有属性
    public string PROPERTY_SELL_PRICE = "500";


    public FuWuQiProperty() { }

    /// <summary>
    /// For type 7, the first 0 slot takes a value from 1, 2 and 3 that the array lacks. The check
    /// reads a copy taken before any write, so every missing value overwrites the same slot and the
    /// last one wins: {0, 1} lacks 2 and then 3, so it becomes {3, 1}. The caller's array is
    /// changed in place and stored as it is; other types keep the array unchanged.
    /// </summary>
    public FuWuQiProperty(int p_type, int[] p_hasProperty)
    {
        if (p_type == 7)
        {
            //改变一个属性
            List<int> hasList = new List<int>(p_hasProperty);
            int hasIndex = hasList.IndexOf(0);
            if (hasIndex >= 0)
            {
                int[] changeList = new int[] { 1, 2, 3 };
                for (int i = 0; i < changeList.Length; i++)
                {
                    if (!hasList.Contains(changeList[i]))
                    {
                        p_hasProperty[hasIndex] = changeList[i];
                    }
                }
            }
        }

        PROPERTY_TYPE = p_type;
        hasProperty = p_hasProperty;
    }
}

[Serializable]
public class GameData
{
    public string key;

    public int[] teach = new int[8];//第一次进入游戏，  第二次进入游戏，   第一次结束，     第二次结束    第一次提升射速 强化   进入战士界面 第一次登录   第一次进入炸金花界面

    public DateTime TIME_GET_GOLD_LAST;//用户上次获得金币的时间

    public int FUWUQI_ID;//1、红色 2、蓝色 3背景灰色，4,品质

    public List<FuWuQiProperty> FUWUQI_POOL;//用户拥有的东西
    public List<int> FUWUQI_NEW_POOL;//1、红色 2、蓝色 3背景灰色，4,品质  用户显示新的形象

    public int PLAYER_SHOTSPEED_LV;

    public int PLAYER_ATK_LV;

    #region 金币

    public DateTime ACTIVITE_ENDTIME_MONEY;
    bool _ACTIVITE_MONEY_STATE = false;

    float _MONEY_COUNT = 0;

    float _MONEY_COUNT_LIMIT;

    /// <summary>
    /// The setter stores the value and then notifies listeners, even when the value is unchanged.
    /// </summary>
    public bool ACTIVITE_MONEY_STATE
    {
        get
        {
            return _ACTIVITE_MONEY_STATE;
        }
        set
        {
            _ACTIVITE_MONEY_STATE = value;
            GameDataManager.Instance.event_money_state.SendEvent();
        }
    }

    //最大金币数
    public float MONEY_COUNT_LIMIT
    {
        get
        {
            return _MONEY_COUNT_LIMIT;
        }
    }

    /// <summary>
    /// Values above the limit are cut to it: with a limit of 9.6, assigning 12 stores 9.6. Values
    /// below the limit, negatives included, are stored as given.
    /// </summary>
    public float MONEY_COUNT
    {
        get
        {
            return _MONEY_COUNT;
        }
        set
        {
            _MONEY_COUNT = value;
            if (_MONEY_COUNT > _MONEY_COUNT_LIMIT)
            {
                _MONEY_COUNT = _MONEY_COUNT_LIMIT;
            }
        }
    }

    #endregion

    public int REMOVE_ADS;//是否可以广告 0:可以；  1:不可以
    public int SWITCH_SHOT_SHAKE;//是否可以震动0:可以；  1:不可以

    int _BOX_COUNT_3STAR = 0;

    public int BOX_COUNT_3STAR
    {
        get
        {
            return _BOX_COUNT_3STAR;
        }
        set
        {
            _BOX_COUNT_3STAR = value;
            GameDataManager.Instance.event_box_count.SendEvent();
        }
    }
    int _BOX_COUNT = 0;
    public int BOX_COUNT
    {
        get
        {
            return _BOX_COUNT;
        }
        set
        {
            _BOX_COUNT = value;
            GameDataManager.Instance.event_box_count.SendEvent();
        }
    }

    /// <summary>
    /// Currencies are held as strings, and each setter raises its own change event.
    /// </summary>
    private string _GOLD_COUNT;//当前得到的金币数

    public string GOLD_COUNT

    {
        get
        {
            return _GOLD_COUNT;
        }
        set
        {
            _GOLD_COUNT = value;
            GameDataManager.Instance.event_gold_count.SendEvent();
        }
    }

    private string _TICKETS_COUNT;//当前得到的现金券数
    public string TICKETS_COUNT

    {
        get
        {
            return _TICKETS_COUNT;
        }        set
        {
            _TICKETS_COUNT = value;
            GameDataManager.Instance.event_tickets_count.SendEvent();
        }
    }

    private string _DIAMOND_COUNT;//当前得到的钻石数

    public string DIAMOND_COUNT

    {
        get
        {
            return _DIAMOND_COUNT;
        }
       set
        {
            _DIAMOND_COUNT = value;
            GameDataManager.Instance.event_diamond_count.SendEvent();
        }
    }

  
    public DateTime LOTTERY_TIME_FREE_ADS;//广告   次数

    public DateTime LOTTERY_TIME_FREE;//转盘  免费  次数

    public int LOTTERY_TIMES_FREE_ADS;//转盘  机会

    public int CURRENT_LEVEL_COUNT;//当前关卡

    public int UNLOCK_LEVEL_COUNT;//解锁关卡

    public FuWuQiProperty REWARD_DAY7_WUQI;

    public DateTime TIME_DAY_LOGIN;//登录时间

    public int DAY_LOGIN;

    public bool DAY_GETED;//是否领取了奖励

    public GameData()
    {
        TIME_GET_GOLD_LAST = DateTime.Now;

        // Drawn once per record between 9.55 and 9.78; with no setter on MONEY_COUNT_LIMIT, it
        // changes only through the field.
        _MONEY_COUNT_LIMIT = UnityEngine.Random.Range(9.55f, 9.78f);

        _ACTIVITE_MONEY_STATE = false;
        ACTIVITE_ENDTIME_MONEY = DateTime.MinValue;

        REMOVE_ADS = 0;
        SWITCH_SHOT_SHAKE = 0;

        // Assigned through the property, so event_box_count fires during construction; the gold,
        // ticket and diamond assignments below fire their events too.
        BOX_COUNT_3STAR = 0;

        GOLD_COUNT = "500";
        TICKETS_COUNT = "100";
        DIAMOND_COUNT = "0";

        CURRENT_LEVEL_COUNT = 1;
        UNLOCK_LEVEL_COUNT = 1;

        PLAYER_SHOTSPEED_LV = 1;
        PLAYER_ATK_LV = 1;

        FUWUQI_ID = 0;//1、红色 2、蓝色 3背景灰色

        FUWUQI_NEW_POOL = new List<int>();

        LOTTERY_TIMES_FREE_ADS = 0;

        // Starts null, so code reading the day-seven reward must handle a missing entry.
        REWARD_DAY7_WUQI = null;

        DAY_LOGIN = 0;
        // A new record starts with the reward unclaimed, so UIMananger opens the login reward
        // panel on first launch.
        DAY_GETED = false;
    }
}
