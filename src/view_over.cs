/*
 * Level result screen: on enable it shows gold rewards, win or fail text and progress, runs the
 * level-strip animation, may offer a timed money reward and loads a banner. The plain collect
 * button, shown after two seconds, pays single gold; a completed rewarded video pays triple. Both
 * return to the main view with a gold animation. The money reward is a separate video that adds to
 * the saved balance. Data is saved on a win and on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using BigNumber;
using System.Collections;
using WelneLor;

public class View_over : MonoBehaviour
{
    //=======还能赚现金的节目

    public Text text_timeMoney;//主要是倒计时
    public Text text_money_count;
    public GameObject bt_money_get;
    public GameObject image_money;
    public GameObject money_get_view;
    public GameObject bt_money_close;//此节目关闭按钮
    //=======还能赚现金的节目

    public GameObject bt_get;
    public GameObject bt_get_double;
    public GameObject bt_share;
    public Text text_gold;
    public Text text_gold_double;

    //＝＝＝＝＝＝＝＝下次关卡
    public Text text_level_current;
    public Text text_level_last;
    public Text text_level_next;
    public Text text_level_next_next;
    public Image bossTag;
    //＝＝＝＝＝＝＝＝下次关卡

    public Image prograssBar;
    public GameObject text_level_win;
    public Text text_level_fail;
    //＝＝＝＝＝＝＝＝＝关卡＝＝下次关卡

    public GameObject level000_obj;
    public GameObject level001_obj;
    public GameObject level002_obj;
    public GameObject level003_obj;
    public GameObject level004_obj;
    public GameObject level_X;
    //＝＝＝＝＝＝＝＝＝关卡＝＝下次关卡

    private float t_bWidth;
    private float t_bHeight;
    private float t_bX;
    private float t_bY;

    /// <summary>
    /// Vector3.zero marks the slot positions as not yet captured; LevelAnimation records them from
    /// the scene on its first run.
    /// </summary>
    private Vector3 _levelPos0 = Vector3.zero;
    private Vector3 _levelPos1;//以下四行代码是做动画移动用到的
    private Vector3 _levelPos2;
    private Vector3 _levelPos3;
    private Vector3 _levelPos4;
    /// <summary>
    /// Slots use 0.55 scale except the one holding the current level, which is full size.
    /// </summary>
    private Vector3 _levelScale_min = new Vector3(0.55f, 0.55f, 0.55f);
    private Vector3 _levelScale_max = Vector3.one;

    // Use this for initialization
    void Start()
    {
        bt_share.SetActive(false);
        UGUIEventListener.Get(bt_get).onPointerClick += Click_Get_Callback;
        UGUIEventListener.Get(bt_get_double).onPointerClick += Click_GetDouble_Callback;
        UGUIEventListener.Get(bt_share).onPointerClick += Click_Share_Callback;
        UGUIEventListener.Get(bt_money_get).onPointerClick += Click_GetMoney_Callback;
        UGUIEventListener.Get(bt_money_close).onPointerClick += Click_close_moneyViewCallback;

        // Wider screens get a banner 45% of screen width, narrower ones 80%; height keeps a 300 by
        // 250 ratio. For 1080 by 1920 the ratio is 0.5625, giving width 864, height 720, x 108 and
        // y about 675.6.
        if ((float)Screen.width / Screen.height > 0.7)
        {
            t_bWidth = Screen.width * 0.45f;
            t_bHeight = 250f * (t_bWidth / 300f);
            t_bX = Screen.width / 2f - t_bWidth / 2f;
            t_bY = Screen.height * 0.35185185f;
        }
        else
        {
            t_bWidth = Screen.width * 0.8f;
            t_bHeight = 250f * (t_bWidth / 300f);
            t_bX = Screen.width / 2f - t_bWidth / 2f;
            t_bY = Screen.height * 0.35185185f;
        }
    }

    IEnumerator LevelAnimation()
    {
        // Stops every running iTween, so tweens left from a previous showing cannot fight the
        // reset positions below.
        iTween.Stop();
        if (_levelPos0 == Vector3.zero)
        {
            _levelPos0 = level000_obj.transform.localPosition;
            _levelPos1 = level001_obj.transform.localPosition;
            _levelPos2 = level002_obj.transform.localPosition;
            _levelPos3 = level003_obj.transform.localPosition;
            _levelPos4 = level004_obj.transform.localPosition;
        }
        // The current slot shows UNLOCK_LEVEL_COUNT minus one: with 10 the strip reads 8, 9, 10,
        // 11.
        text_level_current.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).ToString();
        text_level_last.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 2).ToString();
        text_level_next.text = GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT.ToString();
        text_level_next_next.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT + 1).ToString();

        // The previous slot hides when the count is 1, and both upcoming slots hide once the count
        // reaches the number of configured levels.
        text_level_last.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT != 1);
        text_level_next.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT < ConfigLoadManager.levelConfig.dict.Count);
        text_level_next_next.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT < ConfigLoadManager.levelConfig.dict.Count);

        if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 1)
        {
            bossTag.gameObject.SetActive(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).bossid != 0);
        }

        // Slots are reset to their captured positions and scales every time, so a repeated showing
        // starts from the same layout.
        level_X.SetActive(false);
        level001_obj.transform.localPosition = _levelPos1;
        level002_obj.transform.localPosition = _levelPos2;
        level003_obj.transform.localPosition = _levelPos3;
        level004_obj.transform.localPosition = _levelPos4;
        level001_obj.transform.localScale = _levelScale_min;
        level002_obj.transform.localScale = _levelScale_max;
        level003_obj.transform.localScale = _levelScale_min;
        level004_obj.transform.localScale = _levelScale_min;

        if (LevelManager.Instance.levelSettle == SettleType.Win)
        {
            yield return new WaitForSeconds(1f);
            // level_X pops in from triple size to 1.5 over half a second.
            level_X.SetActive(true);
            level_X.transform.localScale = new Vector3(3, 3, 3);
            iTween.ScaleTo(level_X, new Vector3(1.5f, 1.5f, 1.5f), 0.5f);

            yield return new WaitForSeconds(0.5f);

            if (ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT) != null)
            {
                // After the pop, the boss tag switches to the newly reached level, if that level
                // exists in the config.
                bossTag.gameObject.SetActive(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT).bossid != 0);
            }

            // Each slot slides one position toward slot 0 over one second while slots 2 and 3 swap
            // scales, so the next level becomes the large centre slot.
            iTween.MoveTo(level001_obj, iTween.Hash("position", _levelPos0, "time", 1, "islocal", true));
            iTween.MoveTo(level002_obj, iTween.Hash("position", _levelPos1, "time", 1, "islocal", true));
            iTween.MoveTo(level003_obj, iTween.Hash("position", _levelPos2, "time", 1, "islocal", true));
            iTween.MoveTo(level004_obj, iTween.Hash("position", _levelPos3, "time", 1, "islocal", true));
            iTween.ScaleTo(level002_obj, _levelScale_min, 1);
            iTween.ScaleTo(level003_obj, _levelScale_max, 1);
        }
    }

    #region 还能赚现金的节目

    /// <summary>
    /// Updates the money countdown once a second; when the end time passes it stops repeating and
    /// hides both the money offer and the timer.
    /// </summary>
    private void ActiveMoneyTime()
    {
        TimeSpan t_time = GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY - DateTime.Now;

        // TotalHours keeps counting past 24, and fields are unpadded: 1 h 2 min 3 s reads 1:2:3.
        text_timeMoney.text = string.Format("{0}:{1}:{2}", (int)t_time.TotalHours, t_time.Minutes, t_time.Seconds);

        if (GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY <= DateTime.Now)
        {
            CancelInvoke("ActiveMoneyTime");

            money_get_view.SetActive(false);

            text_timeMoney.gameObject.SetActive(false);
        }
    }
    #endregion

    void OnEnable()
    {
        text_gold.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count);
        // The second button's label shows three times the earned gold, the amount AdCloseCallback
        // pays.
        text_gold_double.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count * 3);

        #region 还能赚现金的节目

        // The money offer appears only on a win that earned money; its countdown starts at once
        // and repeats every second.
        if (LevelManager.Instance.get_money_count > 0 && LevelManager.Instance.levelSettle == SettleType.Win)
        {
            text_timeMoney.gameObject.SetActive(true);

            InvokeRepeating("ActiveMoneyTime", 0, 1);

            money_get_view.SetActive(true);

            image_money.SetActive(false);

            text_money_count.text = "$" + LevelManager.Instance.get_money_count.ToString("0.00");
        }
        else
        {
            text_timeMoney.gameObject.SetActive(false);

            money_get_view.SetActive(false);

            image_money.SetActive(false);
        }
        #endregion


        StartCoroutine(LevelAnimation());

        if (LevelManager.Instance.levelSettle == SettleType.Win)
        {
            // Every 50th unlocked level, e.g. 50 or 100, grants one three-star box and opens the
            // box view.
            if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 0 && GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT % 50 == 0)
            {
                GameDataManager.Instance.gameData.BOX_COUNT_3STAR++;

                View_getWuQi.Instance.Set_box(1, true);
            }

            GameDataManager.Instance.Save();

            text_level_win.gameObject.SetActive(true);
            text_level_fail.gameObject.SetActive(false);
        }
        else
        {
            text_level_win.gameObject.SetActive(false);
            text_level_fail.gameObject.SetActive(true);
            // The fail text is filled with the remaining percentage: progress 30 shows 70.
            text_level_fail.text = string.Format(God.Instance.GetString(59), 100 - LevelManager.Instance.levelProgress);
        }

        // The bar fills with the remaining share: progress 30 gives fillAmount 0.7.
        prograssBar.fillAmount = 1 - LevelManager.Instance.levelProgress / 100f;

        ironSourceMgr.Instance.LoadBanner(ADScene.banner_overView);

        // The plain collect button is hidden and re-enabled by EnableGet two seconds later.
        bt_get.SetActive(false);

        Invoke("EnableGet", 2);

        if (LevelManager.Instance.levelSettle == SettleType.Win)
        {
            // On wins the interstitial is shown only for even counts above 11, e.g. 12, 14, 16.
            if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 11 && GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT % 2 == 0)
            {
                ironSourceMgr.Instance.ShowInterstitial(ADScene.table_overView);
            }
        }
    }

    void EnableGet()
    {
        bt_get.SetActive(true);
    }

    void OnDisable()
    {
        // Saves whatever changed while the screen was up, including money added by a rewarded
        // video.
        GameDataManager.Instance.Save();
    }

    #region===========还能赚现金的节目的回调函数

    void Click_GetMoney_Callback(PointerEventData p_data)
    {
        ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_money, ADfinish_GetMoney_Callback);
    }

    void ADfinish_GetMoney_Callback()
    {
        if (LevelManager.Instance.get_money_count > 0)
        {
            GameDataManager.Instance.gameData.MONEY_COUNT += LevelManager.Instance.get_money_count;
        }

        money_get_view.SetActive(false);

        // The coin image starts at the money button and flies to the countdown text's first child
        // over half a second.
        image_money.transform.position = bt_money_get.transform.position;

        image_money.SetActive(true);

        // oncompletetarget is needed because the tween runs on image_money while MoveFinish lives
        // on this component.
        iTween.MoveTo(image_money, iTween.Hash("position", text_timeMoney.transform.GetChild(0).position, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "MoveFinish"));
    }

    void MoveFinish()
    {
        image_money.SetActive(false);

        iTween.ShakeScale(text_timeMoney.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.1f);
    }

    void Click_close_moneyViewCallback(PointerEventData p_data)
    {
        money_get_view.SetActive(false);
    }
    #endregion


    void Click_Get_Callback(PointerEventData p_eventData)
    {
        // The banner is destroyed before the screen hides; the player then returns to the main
        // view and the earned gold, at single value, is animated there.
        ironSourceMgr.Instance.DestroyBanner(ADScene.banner_overView);

        AudioManager.Instance.Play("Sound_ui_dianji");

        this.gameObject.SetActive(false);

        UIMananger.Instance.view_main.gameObject.SetActive(true);

        PlayerManager.Instance.player.uiAnimation.SetInitPosition();

        GoldAnimation.Instance.CreatedGold_MainView(LevelManager.Instance.get_gold_count);
    }

    void Click_GetDouble_Callback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        {
            // The tripled payout happens only when the video reports completion through
            // ADfinishCallback.
            ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_overView, ADfinishCallback);
        }
    }

    void Click_Share_Callback(PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
    }

    void ADfinishCallback()
    {
        AdCloseCallback(string.Empty, string.Empty, true);
    }

    void AdCloseCallback(string scene, string name, bool award)
    {
        ironSourceMgr.Instance.DestroyBanner(ADScene.banner_overView);

        // Without a reward the banner is still destroyed but the screen stays open.
        if (award)
        {
            this.gameObject.SetActive(false);

            UIMananger.Instance.view_main.gameObject.SetActive(true);
            PlayerManager.Instance.player.uiAnimation.SetInitPosition();
            GoldAnimation.Instance.CreatedGold_MainView(LevelManager.Instance.get_gold_count * 3);
        }
    }
}
