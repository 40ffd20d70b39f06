/*
 * Drives a four-slot prize wheel with two ways to spin: one spin every 6 hours, gated by
 * LOTTERY_TIME_FREE, and up to 3 ad-rewarded spins per day. Lottery picks the prize and angle,
 * tweens the needle zhen and starts LotteryComplete, which flashes the result, grants it through
 * View_getWuQi and saves. TimeCalc runs each second while the panel is active, swapping the button
 * image's material to mark the 6-hour wait and showing the countdown. _lotterying blocks new spins
 * and closing until a spin finishes.
 */
using System;
using System.Collections;

using BigNumber;
using BigNumber.RawMath;

using WelneLor;
using WelneLor.Utility;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_lottery : MonoBehaviour
{
    public GameObject zhen;
    public GameObject selected;
    public Text[] counts;

    public GameObject bt_lottery_free;
    public GameObject bt_lottery;
    public GameObject bt_close;
    public Text time_lottery;
    public Image image_lottery;

    bool _lotterying;
    int _lotteryAngle;
    int _rewardIndex;

    /// <summary>
    /// Captured in Awake and used as a flag: the image holds it while the 6-hour wait runs and
    /// holds null once a timed spin is ready.
    /// </summary>
    Material _material;

    #region MonoBehaviour methods
    // Use this for initialization
    void Awake()
    {
        _material = image_lottery.material;

        UGUIEventListener.Get(bt_lottery).onPointerClick += ClickLotteryCallback;
        UGUIEventListener.Get(bt_lottery_free).onPointerClick += ClickLotteryFreeCallback;
        UGUIEventListener.Get(bt_close).onPointerClick += ClickCloseCallback;
    }

    void OnEnable()
    {
        var goldConfig = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);

        // Slot order matches _rewardIndex in LotteryComplete: 0 one box, 1 a third of a day's
        // gold, 2 half a day's, 3 two boxes. With glod_gain 10, slot 1 shows 4800 and slot 2 7200.
        counts[0].text = "x1"; //倍数
        counts[1].text = God.Instance.BigIntToString(new BigInteger(goldConfig.glod_gain * 60 * 24 / 3));
        counts[2].text = God.Instance.BigIntToString(new BigInteger(goldConfig.glod_gain * 60 * 24 / 2));
        counts[3].text = "x2"; //倍数

        selected.SetActive(false);

        _lotterying = false;

        RefreshShow();

        // Unity stops coroutines when the object is deactivated, so each opening restarts the
        // loop.
        StartCoroutine(TimeCalc());
    }

    IEnumerator TimeCalc()
    {
        while (true)
        {
            if ((DateTime.Now - GameDataManager.Instance.gameData.LOTTERY_TIME_FREE).TotalHours > 6)
            {
                if (image_lottery.material == _material)
                {
                    time_lottery.text = String.Empty;
                    image_lottery.material = null;
                }

            }
            else
            {
                if (image_lottery.material != _material)
                {
                    image_lottery.material = _material;
                }

                TimeSpan ts = GameDataManager.Instance.gameData.LOTTERY_TIME_FREE.AddHours(6) - DateTime.Now;
                // Example: spun at 10:00:00 and now 13:15:30, the display reads 02:44:30.
                time_lottery.text = string.Format("{0}:{1}:{2}", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void RefreshShow()
    {
        // The ad counter resets once the last ad spin's date is not today; the ad button shows
        // while fewer than 3 ad spins were used today.
        if (GameDataManager.Instance.gameData.LOTTERY_TIME_FREE_ADS.Date != DateTime.Now.Date)
        {
            GameDataManager.Instance.gameData.LOTTERY_TIMES_FREE_ADS = 0;
        }

        bt_lottery_free.SetActive(GameDataManager.Instance.gameData.LOTTERY_TIMES_FREE_ADS < 3);
    }

    IEnumerator LotteryComplete()
    {
        for (int i = 0; i < 10; i++)
        {
            AudioManager.Instance.Play("Sound_ui_01");
            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(2.5f);
        AudioManager.Instance.Play("Sound_button_04");

        // Ticks take 1.5 s and the pause 2.5 s more, so about 4 s into the 5-second tween the
        // highlight turns to 360 minus the needle's current angle, then blinks six times over 1.2
        // s before the prize is granted.
        selected.transform.SetLocalEulerAnglesZ(360 - zhen.transform.localEulerAngles.z);

        for (int i = 0; i < 6; i++)
        {
            selected.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            selected.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

        _lotterying = false;

        var goldConfig = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);

        switch (_rewardIndex)
        {
            case 0:
                View_getWuQi.Instance.Set_box(1, false);
                GameDataManager.Instance.gameData.BOX_COUNT++;
                break;
            case 1:
                View_getWuQi.Instance.Set_gold(new BigInteger(goldConfig.glod_gain * 60 * 24 / 3));
                GameDataManager.Instance.gameData.GOLD_COUNT = (new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(goldConfig.glod_gain * 60 * 24 / 3)).ToString();
                break;
            case 2:
                View_getWuQi.Instance.Set_gold(new BigInteger(goldConfig.glod_gain * 60 * 24 / 2));
                GameDataManager.Instance.gameData.GOLD_COUNT = (new BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigInteger(goldConfig.glod_gain * 60 * 24 / 2)).ToString();
                break;
            case 3:
                View_getWuQi.Instance.Set_box(2);
                GameDataManager.Instance.gameData.BOX_COUNT += 2;
                break;
        }

        GameDataManager.Instance.Save();
    }

    void Lottery()
    {
        if (_lotterying)
        {
            return;
        }

        selected.SetActive(false);

        // rand is 0 to 99: 0-79 (80%) gives slot 1 at 270 degrees, 80-89 (10%) slot 2 at 90, 90-96
        // (7%) slot 0 at 0, 97-99 (3%) slot 3 at 180.
        int rand = UnityEngine.Random.Range(0, 100);

        if (rand < 80)
        {
            _lotteryAngle = 270;
            _rewardIndex = 1;
        }
        else if (rand < 90)
        {
            _lotteryAngle = 90;
            _rewardIndex = 2;
        }
        else if (rand < 97)//1箱奖励概率为7%
        {
            _lotteryAngle = 0;
            _rewardIndex = 0;
        }
        else
        {
            _lotteryAngle = 180;//2箱奖励概率为3%
            _rewardIndex = 3;
        }

        // Six extra turns, e.g. 270 becomes 2430, spin the wheel before it settles on the slot.
        _lotteryAngle += 360 * 6;

        _lotterying = true;
        iTween.RotateTo(zhen, iTween.Hash("z", _lotteryAngle, "time", 5, "easetype", iTween.EaseType.easeOutQuint, "islocal", true));
        StartCoroutine(LotteryComplete());
    }
    #endregion

    void ClickLotteryCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        // A held material means under 6 hours since the last timed spin.
        if (_lotterying || image_lottery.material == _material)
        {
            return;
        }

        Lottery();
        // Restarts the 6-hour wait; this is persisted by the Save at the end of LotteryComplete.
        GameDataManager.Instance.gameData.LOTTERY_TIME_FREE = DateTime.Now;
        RefreshShow();
    }

    void ClickLotteryFreeCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        if (_lotterying)
        {
            return;
        }

        ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_lottery, ADfinishCallback);
    }

    void ADfinishCallback()
    {
        // The finished-ad path always counts as awarded.
        AdCloseCallback(String.Empty, String.Empty, true);
    }

    void AdCloseCallback(string scene, string name, bool award)
    {
        if (award)
        {
            Lottery();

            GameDataManager.Instance.gameData.LOTTERY_TIME_FREE_ADS = DateTime.Now;
            GameDataManager.Instance.gameData.LOTTERY_TIMES_FREE_ADS++;
            RefreshShow();
        }
    }

    void ClickCloseCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        // Closing mid-spin would stop LotteryComplete before the prize is granted and saved.
        if (_lotterying)
        {
            return;
        }

        gameObject.SetActive(false);
    }
}
