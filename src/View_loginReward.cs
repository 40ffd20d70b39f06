/*
 * Runs a seven-day login reward panel whose state lives in gameData: DAY_LOGIN (1 to 7), DAY_GETED
 * (current day claimed) and TIME_DAY_LOGIN. OnEnable first rolls a day-7 weapon when the stored
 * day is 1, then advances the day once a new date follows a claim, then draws toggles, tags and
 * amounts. Claiming grants the day's reward through View_getWuQi, marks the day claimed, stamps
 * the time and saves.
 */
using System;
using System.Collections.Generic;

using BigNumber;
using BigNumber.RawMath;

using WelneLor;
using WelneLor.Utility;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_loginReward : MonoBehaviour
{
    public Toggle[] days;
    /// <summary>
    /// Filled in Awake from each toggle's "Text_count" child, so counts[i] belongs to days[i].
    /// </summary>
    Text[] counts;

    public GameObject[] tag_get;
    public WuQiIcon icon_day7;

    public GameObject bt_get;
    public GameObject bt_close;

    #region MonoBehaviour methods
    // Use this for initialization
    void Awake()
    {
        counts = new Text[days.Length];
        for (int i = 0; i < counts.Length; i++)
        {
            counts[i] = days[i].transform.Find("Text_count").GetComponent<Text>();
        }

        UGUIEventListener.Get(bt_get).onPointerClick += ClickGetCallback;
        UGUIEventListener.Get(bt_close).onPointerClick += ClickCloseCallback;
    }

    void OnEnable()
    {
        // A stored 0 is treated as a fresh start on day 1.
        if (GameDataManager.Instance.gameData.DAY_LOGIN == 0)
        {
            GameDataManager.Instance.gameData.DAY_LOGIN = 1;
        }

        if (GameDataManager.Instance.gameData.DAY_LOGIN == 1)
        {
            // Rolls a new day-7 weapon: a random WuQiType plus 3 distinct property ids drawn from
            // {0,1,2,3} by removing each pick, e.g. 2, 0, 3. It runs before the advance below, so
            // it tests the day stored at the last visit, and repeats on each opening until
            // TIME_DAY_LOGIN holds today's date.
            if (GameDataManager.Instance.gameData.TIME_DAY_LOGIN.Date != DateTime.Now.Date)
            {
                WuQiType wuQiType = PlayerManager.Instance.RandomGetWuQi();
                List<int> hasProperty_list = new List<int>();

                int rand_star = UnityEngine.Random.Range(0, 100);
                int count = 3;
                List<int> randomPros = new List<int>() { 0, 1, 2, 3 };
                if (count > 1)
                {
                    for (int i = 0; i < count; i++)
                    {
                        int rand = UnityEngine.Random.Range(0, randomPros.Count);
                        hasProperty_list.Add(randomPros[rand]);
                        randomPros.RemoveAt(rand);
                    }
                }
                else
                {
                    hasProperty_list.Add(0);
                }
                GameDataManager.Instance.gameData.REWARD_DAY7_WUQI = new FuWuQiProperty((int)wuQiType, hasProperty_list.ToArray());

                GameDataManager.Instance.Save();
            }
        }

        // The day moves on only when it was claimed and the date has changed; an unclaimed day
        // stays current however many days pass. Example: day 3 claimed yesterday becomes day 4,
        // unclaimed, today; day 7 wraps to 1.
        if (GameDataManager.Instance.gameData.TIME_DAY_LOGIN.Date != DateTime.Now.Date && GameDataManager.Instance.gameData.DAY_GETED)
        {
            GameDataManager.Instance.gameData.DAY_GETED = false;
            GameDataManager.Instance.gameData.TIME_DAY_LOGIN = DateTime.Now;

            GameDataManager.Instance.gameData.DAY_LOGIN++;
            if (GameDataManager.Instance.gameData.DAY_LOGIN > 7)
            {
                GameDataManager.Instance.gameData.DAY_LOGIN = 1;
            }
        }

        for (int i = 0; i < days.Length; i++)
        {
            // For DAY_LOGIN 3, days 1 and 2 show the claimed tag, day 3 shows it only if DAY_GETED
            // is set, and days 4 to 7 do not.
            days[i].isOn = i == GameDataManager.Instance.gameData.DAY_LOGIN - 1;
            if (i < GameDataManager.Instance.gameData.DAY_LOGIN - 1)
            {
                tag_get[i].SetActive(true);
            }
            else if (i > GameDataManager.Instance.gameData.DAY_LOGIN - 1)
            {
                tag_get[i].SetActive(false);
            }
            else
            {
                tag_get[i].SetActive(GameDataManager.Instance.gameData.DAY_GETED);
            }
        }

        // Amounts scale with the gold config for the selected weapon's earnings level, times 1440
        // (60 * 24). With glod_gain 10: day 1 shows 7200, day 2 14400, day 4 28800, day 6 43200;
        // days 3 and 5 show box counts and day 7 the weapon icon.
        var goldConfig = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);
        counts[0].text = God.Instance.BigIntToString(new BigInteger(goldConfig.glod_gain * 60 * 24 / 2));
        counts[1].text = God.Instance.BigIntToString(new BigInteger(goldConfig.glod_gain * 60 * 24));
        counts[2].text = "x1";
        counts[3].text = God.Instance.BigIntToString(new BigInteger(goldConfig.glod_gain * 60 * 24 * 2));
        counts[4].text = "x2";
        counts[5].text = God.Instance.BigIntToString(new BigInteger(goldConfig.glod_gain * 60 * 24 * 3));
        icon_day7.SetIcon((WuQiType)GameDataManager.Instance.gameData.REWARD_DAY7_WUQI.PROPERTY_TYPE);

        bt_get.SetActive(!GameDataManager.Instance.gameData.DAY_GETED);
    }
    #endregion

    void ClickCloseCallback(PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        gameObject.SetActive(false);
    }

    void ClickGetCallback(PointerEventData _data)
    {
        gameObject.SetActive(false);

        AudioManager.Instance.Play("Sound_ui_dianji");

        var goldConfig = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);

        // Each case must grant what OnEnable shows. GOLD_COUNT is kept as a string, so it is
        // parsed into a BigInteger, added to and written back.
        switch (GameDataManager.Instance.gameData.DAY_LOGIN)
        {
            case 1:
                View_getWuQi.Instance.Set_gold(new BigInteger(goldConfig.glod_gain * 60 * 24 / 2));
                GameDataManager.Instance.gameData.GOLD_COUNT = (new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(goldConfig.glod_gain * 60 * 24 / 2)).ToString();
                break;
            case 2:
                View_getWuQi.Instance.Set_gold(new BigInteger(goldConfig.glod_gain * 60 * 24));
                GameDataManager.Instance.gameData.GOLD_COUNT = (new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(goldConfig.glod_gain * 60 * 24)).ToString();
                break;
            case 3:
                View_getWuQi.Instance.Set_box(1);
                GameDataManager.Instance.gameData.BOX_COUNT++;
                break;
            case 4:
                View_getWuQi.Instance.Set_gold(new BigInteger(goldConfig.glod_gain * 60 * 24 * 2));
                GameDataManager.Instance.gameData.GOLD_COUNT = (new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(goldConfig.glod_gain * 60 * 24 * 2)).ToString();
                break;
            case 5:
                View_getWuQi.Instance.Set_box(2);
                GameDataManager.Instance.gameData.BOX_COUNT += 2;
                break;
            case 6:
                View_getWuQi.Instance.Set_gold(new BigInteger(goldConfig.glod_gain * 60 * 24 * 3));
                GameDataManager.Instance.gameData.GOLD_COUNT = (new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(goldConfig.glod_gain * 60 * 24 * 3)).ToString();
                break;
            case 7:
                View_getWuQi.Instance.Set_fuWuQi(GameDataManager.Instance.gameData.REWARD_DAY7_WUQI);
                GameDataManager.Instance.gameData.FUWUQI_POOL.Add(GameDataManager.Instance.gameData.REWARD_DAY7_WUQI);
                // Records the new weapon's index, which is the last slot of the pool after Add.
                GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Add(GameDataManager.Instance.gameData.FUWUQI_POOL.Count - 1);
                break;
            default:
                break;
        }

        // Claiming does not change DAY_LOGIN; the next opening on a later date advances it.
        GameDataManager.Instance.gameData.DAY_GETED = true;
        GameDataManager.Instance.gameData.TIME_DAY_LOGIN = DateTime.Now;
        GameDataManager.Instance.Save();
    }
}
