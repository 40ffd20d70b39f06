/*
 * Drives the game's main menu. It shows the gold, diamond and ticket totals, the current level
 * with its neighbours and boss or box markers, and two toggles that open a plane-upgrade panel and
 * a secondary-weapon panel. All state lives in GameDataManager.Instance.gameData: each purchase,
 * sale or claim edits it, redraws the affected widgets through RefreshMainView, RefreshPlaneView
 * or RefreshWuQiProperty, then calls Save. Start wires every click, toggle and data-change handler
 * once, while OnEnable restarts the idle-gold loop and redraws whenever the view reappears. Box
 * openings and the boosted idle reward run through a rewarded video, and the grant happens only in
 * its completion callback. The weapon list is an EnhancedScroller with this class as its delegate,
 * one cell per FUWUQI_POOL entry, and FUWUQI_ID indexes the selected entry.
 */
using UnityEngine;
using System.Collections;
using WelneLor;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Implements IEnhancedScrollerDelegate, so the weapon scroller asks this class for its cell count,
/// sizes and views; RefreshWuQiView assigns it as the delegate before each reload.
/// </summary>
public class View_main : MonoBehaviourBase, IEnhancedScrollerDelegate {

    /// <summary>
    /// startObj is the tap area that either closes an open panel or starts the level; logo and
    /// day_gold are hidden while the weapon panel is open.
    /// </summary>
    public GameObject startObj;
	public GameObject logo;
    public GameObject day_gold;

    /// <summary>
    /// Header widgets: previous, current and next level numbers, the boss and box markers, the
    /// currency totals, and shortcut buttons with their red-dot indicators.
    /// </summary>
    public GameObject bt_timeLevel;
    public Text text_timeMoney;
    public Text text_level_last;
    public Text text_level_current;
    public Text text_level_next;
    public Image bossTag;
    public Image boxTag;
    public Text text_gold_count;
    public Text text_tickets_count;
    public Text text_dimond_count;
    public GameObject bt_money;
    public GameObject bt_set;
    public GameObject bt_loginReward;
    public GameObject bt_rank;
    public GameObject bt_lottery;
    public GameObject redPoint_lottery;
    public GameObject redPoint_wuQi;
    public GameObject redPoint_box;
    public GameObject redPoint_box_3Star;

    /// <summary>
    /// viewFuWuQi and viewPlane are the two panels opened by the bt_wuQi and bt_plane toggles; each
    /// tag_up_* marker shows when at least one upgrade on its panel is affordable.
    /// </summary>
    public GameObject viewFuWuQi;
    public GameObject viewPlane;
    public Toggle bt_plane;
    public Toggle bt_wuQi;

    public GameObject tag_up_plane;
    public GameObject tag_up_wuQi;

    public WuQiIcon icon_wuQi;

    /// <summary>
    /// Popup for claiming idle gold, with a normal claim button and a rewarded-video claim button.
    /// </summary>
    public GameObject view_MeiRiShouYi;
    public GameObject bt_shouYi_get;
    public GameObject bt_shouYi_get_double;
    public Text text_shoyi_gold;

    /// <summary>
    /// Idle-gold widget on the main screen: the countdown to the 24-hour cap, a fill bar and the
    /// accrued amount; clicking it opens the claim popup.
    /// </summary>
    public GameObject riChangShouYi;
    public Text riChangShouYi_time;
    public Text riChangShouYi_gold;
    public Image riChangShouYi_bar01;
    public gold_bar_animation riChangShouYi_bar02;

    /// <summary>
    /// Buttons and counters for normal boxes and three-star boxes; the lock marker replaces the
    /// three-star counter while none are owned.
    /// </summary>
    public GameObject bt_box;
    public GameObject bt_box_level;
    public Text text_box;
    public Text text_box_level;
    public GameObject text_box_level_lock;

    /// <summary>
    /// Plane panel rows: level labels, stat values and upgrade buttons for shot speed and attack.
    /// </summary>
    public Text text_shot_lv;
    public Text text_atk_lv;
    public Text text_shot_count;
    public Text text_atk_count;
    public Button_upgrade bt_shot_up;
    public Button_upgrade bt_atk_up;

    /// <summary>
    /// Up to three weapon property rows indexed by slot; slot i shows the property code
    /// hasProperty[i] of the selected weapon.
    /// </summary>
    public Text[] text_property_lv;
    public Text[] text_property_count;
    public Text text_box_levelAbount;
    public Button_upgrade[] bt_property_up;

    public Text text_wuqi_price;
    public GameObject bt_sell;

    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellViewPrefab;
    public ToggleGroup group;

    public GameObject arrow;

    /// <summary>
    /// view_bg_wuqi is resized, and the bg_tiao_wuqi row backgrounds toggled, to match how many
    /// properties the selected weapon has.
    /// </summary>
    public RectTransform view_bg_wuqi;
    public GameObject[] bg_tiao_wuqi;

    /// <summary>
    /// sellObj and box_level_abount take turns in one spot: normally the sell block, and the
    /// three-star box hint when a locked three-star box is tapped.
    /// </summary>
    public GameObject sellObj;
    public GameObject box_level_abount;

    /// <summary>
    /// Local positions for the level header, captured in Start: down is its initial spot and up is
    /// 480 units higher, used while the weapon panel is open.
    /// </summary>
    Vector3 _level_pos_up;
    Vector3 _level_pos_down;

	/// <summary>
	/// Runs once. It hides the panels that start closed, subscribes every handler, records the
	/// level-header positions, then after 0.1 s draws the idle-gold widget and shows the banner and
	/// tutorial.
	/// </summary>
	IEnumerator Start () {
        CSharpToJava("HideSplash");

        RefreshMainView();
        // The rank button, both panels, the offer button and its timer start hidden;
        // EventMoneyStateCallback shows the offer button later if an offer is running.
        bt_rank.SetActive(false);
        viewPlane.SetActive(false);
        viewFuWuQi.SetActive(false);
        bt_money.SetActive(false);
        text_timeMoney.gameObject.SetActive(false);

        UGUIEventListener.Get(startObj).onPointerClick += TouCallback;
        UGUIEventListener.Get(view_MeiRiShouYi).onPointerClick += ClickCloseShouYiCallback;
        UGUIEventListener.Get(bt_shouYi_get).onPointerClick += ClickGetShouYiCallback;
        UGUIEventListener.Get(bt_shouYi_get_double).onPointerClick += ClicGetDoubleShouYiCallback;
        UGUIEventListener.Get(riChangShouYi).onPointerClick += ClickGetRiChangCallback;
        UGUIEventListener.Get(bt_set).onPointerClick += ClickSetCallback;
        UGUIEventListener.Get(bt_money).onPointerClick += ClickMoneyCallback;
        UGUIEventListener.Get(bt_loginReward).onPointerClick += ClickLoginRewardCallback;
        UGUIEventListener.Get(bt_rank).onPointerClick += ClickRankCallback;
        UGUIEventListener.Get(bt_lottery).onPointerClick += ClickLotteryCallback;
        UGUIEventListener.Get(bt_timeLevel).onPointerClick += ClickTimeLevelCallback;

        bt_plane.onValueChanged.AddListener(BtPlaneCallback);
        bt_wuQi.onValueChanged.AddListener(BtWuQiCallback);
        
        // Data-change events keep the header totals, box counters and red dots current without
        // polling.
        GameDataManager.Instance.event_gold_count.AddListener(EventGoldCallback, true);
        GameDataManager.Instance.event_diamond_count.AddListener(EventDiamondCallback, true);
        GameDataManager.Instance.event_tickets_count.AddListener(EventTicketsCallback, true);
        GameDataManager.Instance.event_box_count.AddListener(EventBoxCallback, true);
        GameDataManager.Instance.event_money_state.AddListener(EventMoneyStateCallback, true);

        // Upgrade buttons receive plain callbacks; the three property buttons map to row slots 0,
        // 1 and 2.
        bt_shot_up.SetCallback(Bt_shot_up_callback);
        bt_atk_up.SetCallback(Bt_atk_up_callback);

        bt_property_up[0].SetCallback(Bt_property01_up_callback);
        bt_property_up[1].SetCallback(Bt_property02_up_callback);
        bt_property_up[2].SetCallback(Bt_property03_up_callback);

        UGUIEventListener.Get(bt_sell).onPointerClick += ClickSellCallback;

        UGUIEventListener.Get(bt_box).onPointerClick += BtBoxCallback;
        UGUIEventListener.Get(bt_box_level).onPointerClick += BtBoxLevelCallback;

        // x is fixed at 540 and only y differs; both values are local positions, because the
        // iTween calls pass islocal true.
        _level_pos_up = new Vector3(540, text_level_current.transform.parent.localPosition.y + 480, 0);
        _level_pos_down = new Vector3(540, text_level_current.transform.parent.localPosition.y, 0);

        yield return new WaitForSeconds(0.1f);
        RefreshRiChangShouYi();

        ShowBanner();
        ShowTeach();
    }

    /// <summary>
    /// Runs each time the view becomes active, including when a level is left. Unity calls OnEnable
    /// before Start on first activation, so the manager checks guard against singletons that do not
    /// exist yet.
    /// </summary>
    void OnEnable()
    {
        if (PlayerManager.Instance && PlayerManager.Instance.player)
        {
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
        }
        
        // Starts a fresh 10-second idle-gold loop for this activation; Unity halts a behaviour's
        // coroutines when its object is deactivated.
        StartCoroutine(RiChangAI());

        if (GameDataManager.Instance != null)
        {
            RefreshMainView();
        }

        ShowBanner();
        ShowTeach();
    }

    /// <summary>
    /// Shows the tutorial tied to the current level, at most once per level, and sets lottery
    /// button visibility.
    /// </summary>
    void ShowTeach()
    {
        if (GameDataManager.Instance != null)
        {
            // The lottery button appears only from level 6 onward.
            bt_lottery.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 5);
        }

        // The PlayerPrefs key teachbt plus the level number marks that level's tutorial as
        // handled; while the key exists, this whole branch is skipped.
        if (View_teach_bt.Instance != null && !PlayerPrefs.HasKey("teachbt" + GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT))
        {
            // While the login-reward view is open, this returns before writing the key, so the
            // tutorial is tried again on the next ShowTeach call.
            if (UIMananger.Instance.view_loginReward.activeSelf)
            {
                return;
            }

            PlayerPrefs.SetInt("teachbt" + GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT, 0);

            // Only levels 3, 5, 6 and 10 show a tutorial; any other level just gets its key
            // written.
            switch (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT )
            {
                case 3:
                    View_teach.Instance.SetTeach(0, false);
                    break;
                case 5:
                    // Before tutorial step 4 on level 5, the player is given at least one normal
                    // box.
                    if (GameDataManager.Instance.gameData.BOX_COUNT < 1)
                    {
                        GameDataManager.Instance.gameData.BOX_COUNT = 1;
                    }
                    View_teach.Instance.SetTeach(4, false);
                    break;
                case 6:   
                    View_teach_bt.Instance.SetTeach(4);
                    break;
                case 10:
                    View_teach.Instance.SetTeach(5, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Loads the main-view banner when ironSourceMgr exists; OnDisable destroys the same banner
    /// scene.
    /// </summary>
    void ShowBanner()
    {
        if (ironSourceMgr.Instance)
        {
            ironSourceMgr.Instance.LoadBanner(ADScene.banner_mainView);
        }
    }

    /// <summary>
    /// Removes the main-view banner whenever this view is hidden, for example when a level starts.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine(RiChangAI());

        if (ironSourceMgr.Instance)
        {
            ironSourceMgr.Instance.DestroyBanner(ADScene.banner_mainView);
        }
    }

    /// <summary>
    /// Stores the new gold total, which is kept as a string, then redraws the whole header so the
    /// affordability tags follow the new balance.
    /// </summary>
    void SetAccountGold(string p_goldCount)
    {
        GameDataManager.Instance.gameData.GOLD_COUNT = p_goldCount;
        RefreshMainView();
    }

    void RefreshMainView()
    {
        // Currency totals are stored as strings, parsed into BigInteger and formatted by
        // God.BigIntToString.
        text_gold_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT));
        text_dimond_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(GameDataManager.Instance.gameData.DIAMOND_COUNT));
        text_tickets_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(GameDataManager.Instance.gameData.TICKETS_COUNT));
        text_level_current.text = GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT.ToString();
        text_level_last.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT - 1).ToString();
        text_level_next.text = (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT + 1).ToString();
        // Level 1 has no previous badge. The next badge hides once UNLOCK_LEVEL_COUNT reaches the
        // number of level config entries; with 200 entries it hides at level 200.
        text_level_last.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT != 1);
        text_level_next.transform.parent.gameObject.SetActive(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT < ConfigLoadManager.levelConfig.dict.Count);
        // A bossid of 0 in the level config means no boss marker is shown.
        bossTag.gameObject.SetActive(ConfigLoadManager.levelConfig.GetData(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT).bossid != 0);

        // Every 50th level carries a box marker. At level 150 the marker sits on the current
        // badge; at level 149 it sits on the next badge, because the next level is 150.
        if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 0 && (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT) % 50 == 0)
        {
            boxTag.transform.position = text_level_current.transform.position;
            boxTag.gameObject.SetActive(true);
        }
        else if (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT > 0 && (GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT) % 50 == 49)
        {
            boxTag.transform.position = text_level_next.transform.position;
            boxTag.gameObject.SetActive(true);
        }   
        else
        {
            boxTag.gameObject.SetActive(false);
        }

        // The header weapon icon follows the selected pool entry, so FUWUQI_ID must be a valid
        // index into FUWUQI_POOL.
        icon_wuQi.SetIcon((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);



        // The balance is read once and compared against each price below.
        BigNumber.BigInteger currentGold = new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);

        PlayerConfig config_plane_shotSpeed = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        PlayerConfig config_plane_atk = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV);
        BigNumber.BigInteger needGold_plane_shotSpeed = new BigNumber.BigInteger(config_plane_shotSpeed.shotPrice);
        BigNumber.BigInteger needGold_plane_atk = new BigNumber.BigInteger(config_plane_atk.atkPrice);

        // The plane tag shows if the balance covers either the attack upgrade or the shot-speed
        // upgrade at the current levels.
        if (currentGold >= needGold_plane_atk || currentGold >= needGold_plane_shotSpeed)
        {
            tag_up_plane.SetActive(true);
        }
        else
        {
            tag_up_plane.SetActive(false);
        }

        tag_up_wuQi.SetActive(false);
        FuWuQiProperty wuQiProperty = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
        GoldConfig gold_config = null;
        ConfigFuWuQi wuQi_config = null;
        BigNumber.BigInteger default_gold = 0;
        // The weapon tag checks each property code the weapon has, in order, priced at its current
        // level, and stops at the first affordable one. Codes 0 and 1 use the weapon config's
        // attack and shot-speed prices; codes 2 and 3 use the gold config's expend costs.
        for (int i = 0; i < wuQiProperty.hasProperty.Length; i++)
        {
            switch (wuQiProperty.hasProperty[i])
            {
                case 0:
                    wuQi_config = PlayerManager.Instance.GetConfigWuQi(wuQiProperty.PROPERTY_TYPE, wuQiProperty.PROPERTY_ATK_LV);
                    default_gold = new BigNumber.BigInteger(wuQi_config.price_atk);
                    break;
                case 1:
                    wuQi_config = PlayerManager.Instance.GetConfigWuQi(wuQiProperty.PROPERTY_TYPE, wuQiProperty.PROPERTY_STRENGTH_LV);
                    default_gold = new BigNumber.BigInteger(wuQi_config.price_shotSpeed);
                    break;
                case 2:
                    gold_config = ConfigLoadManager.goldConfig.GetData(wuQiProperty.PROPERTY_COST_LV);
                    default_gold = new BigNumber.BigInteger(gold_config.value_expend);
                    break;
                case 3:
                    gold_config = ConfigLoadManager.goldConfig.GetData(wuQiProperty.PROPERTY_EARNINGS_LV);
                    default_gold = new BigNumber.BigInteger(gold_config.gain_expend);
                    break;
            }
            
            if (currentGold >= default_gold)
            {
                tag_up_wuQi.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// The lottery red dot is on while LOTTERY_TIMES_FREE_ADS is below 3, or once more than 6 hours
    /// have passed since LOTTERY_TIME_FREE. It has no event of its own and is re-evaluated from the
    /// gold and box handlers.
    /// </summary>
    void EventLotteryCallback()
    {
        if (GameDataManager.Instance.gameData.LOTTERY_TIMES_FREE_ADS < 3 || (DateTime.Now - GameDataManager.Instance.gameData.LOTTERY_TIME_FREE).TotalHours > 6)
        {
            redPoint_lottery.SetActive(true);
        }
        else 
        {
            redPoint_lottery.SetActive(false);
        }
    }

    /// <summary>
    /// Handles box-count changes. It updates both box counters, swaps the three-star counter for
    /// its lock marker at zero, and lights the weapon toggle's red dot when either kind of box is
    /// owned.
    /// </summary>
    void EventBoxCallback()
    {
        text_box.text = GameDataManager.Instance.gameData.BOX_COUNT.ToString();
        text_box_level.text = GameDataManager.Instance.gameData.BOX_COUNT_3STAR.ToString();
        text_box_level_lock.SetActive(GameDataManager.Instance.gameData.BOX_COUNT_3STAR <= 0);
        text_box_level.gameObject.SetActive(GameDataManager.Instance.gameData.BOX_COUNT_3STAR > 0);

        EventLotteryCallback();
        
        if (GameDataManager.Instance.gameData.BOX_COUNT > 0 || GameDataManager.Instance.gameData.BOX_COUNT_3STAR > 0)
        {
            redPoint_wuQi.SetActive(true);
        }
        else
        {
            redPoint_wuQi.SetActive(false);
        }

        redPoint_box.SetActive(GameDataManager.Instance.gameData.BOX_COUNT > 0);
        redPoint_box_3Star.SetActive(GameDataManager.Instance.gameData.BOX_COUNT_3STAR > 0);
    }

    /// <summary>
    /// Ticks once per second through InvokeRepeating while the offer button is shown. Hours are
    /// total hours, so 26 h 5 min 3 s shows as 26:5:3 without padding. Once the end time passes, it
    /// cancels itself and hides both the button and the timer.
    /// </summary>
    void ActiveMoneyTime()
    { 
        TimeSpan time = GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY - System.DateTime.Now;
        text_timeMoney.text = string.Format("{0}:{1}:{2}", (int)time.TotalHours, time.Minutes, time.Seconds);

        if (GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY <= System.DateTime.Now)
        {
            CancelInvoke("ActiveMoneyTime");
            bt_money.SetActive(false);
            text_timeMoney.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The countdown starts only when the state flag is on and an end time is set (not
    /// DateTime.MinValue) that is still ahead; the !bt_money.activeSelf check keeps repeated events
    /// from stacking a second InvokeRepeating.
    /// </summary>
    void EventMoneyStateCallback()
    {
        if (GameDataManager.Instance.gameData.ACTIVITE_MONEY_STATE == true && !bt_money.activeSelf && GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY != DateTime.MinValue && System.DateTime.Now < GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY)
        {
            bt_money.SetActive(true);
            text_timeMoney.gameObject.SetActive(true);
            InvokeRepeating("ActiveMoneyTime", 0, 1);
        }
    }

    void EventGoldCallback()
    {
        text_gold_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT));
        EventLotteryCallback();
    }

    void EventDiamondCallback()
    {
        text_dimond_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(GameDataManager.Instance.gameData.DIAMOND_COUNT));
    }

    void EventTicketsCallback()
    {
        text_tickets_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(GameDataManager.Instance.gameData.TICKETS_COUNT));
    }

    /// <summary>
    /// A tap on the main area acts as back first. It closes the weapon panel if open, otherwise the
    /// plane panel, and only with both closed does it swap the main view for the game view and
    /// enter UNLOCK_LEVEL_COUNT.
    /// </summary>
    void TouCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        if (viewFuWuQi.activeSelf)
        {
            ShowWuQiView(false);
            // Setting isOn fires BtWuQiCallback when the value changes, which calls
            // ShowWuQiView(false) again; the activeSelf guard there turns that second call into a
            // no-op.
            bt_wuQi.isOn = false;
        }
        else if (viewPlane.activeSelf)
        {
            ShowPlane(false);
            bt_plane.isOn = false;

            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
        }
        else
        {
            UIMananger.Instance.view_main.SetActive(false);
            LevelManager.Instance.EnterLevel(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT);
            UIMananger.Instance.view_game.SetActive(true);
        }
    }

    /// <summary>
    /// Plane toggle: it redraws the plane panel before showing it and switches the player model to
    /// the ui01 pose; turning the toggle off restores the normal pose.
    /// </summary>
    void BtPlaneCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        if (p_on)
        {
            RefreshPlaneView();
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui01);
        }
        else
        {
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
        }
        ShowPlane(p_on);
    }

    /// <summary>
    /// The idle-gold widget is hidden while the plane panel is open and shown again when it closes.
    /// </summary>
    void ShowPlane(bool p_on)
    {
        viewPlane.SetActive(p_on);
        riChangShouYi.SetActive(!p_on);
    }

    /// <summary>
    /// Weapon toggle: opens or closes the weapon panel and closes the plane panel if it was still
    /// open, so only one panel is visible at a time.
    /// </summary>
    void BtWuQiCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        ShowWuQiView(p_on);

        if (viewPlane.activeSelf)
        {
            ShowPlane(false);
        }
    }

    /// <summary>
    /// Acts only on a real state change, so repeated calls neither restart the 1-second header
    /// tween nor rerun RefreshWuQiView. Opening hides the logo and the daily-gold widget and slides
    /// the level header up; closing reverses this and restores the normal pose.
    /// </summary>
    void ShowWuQiView(bool p_active)
    {
        if (p_active)
        {
            if (!viewFuWuQi.activeSelf)
            {
                day_gold.SetActive(false);
                logo.SetActive(false);
                viewFuWuQi.SetActive(p_active);

                RefreshWuQiView();
                iTween.MoveTo(text_level_current.transform.parent.gameObject, iTween.Hash("position", _level_pos_up, "time", 1f, "islocal", true));
            }
        }
        else
        {
            if (viewFuWuQi.activeSelf)
            {
                logo.SetActive(true);
                day_gold.SetActive(true);
                viewFuWuQi.SetActive(p_active);
                iTween.MoveTo(text_level_current.transform.parent.gameObject, iTween.Hash("position", _level_pos_down, "time", 1f, "islocal", true));
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
            }
        }
    }

    void ClickSetCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        UIMananger.Instance.view_set.gameObject.SetActive(true);
    }

    void ClickMoneyCallback(UnityEngine.EventSystems.PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        View_money.Instance.Show(false);
    }

    void ClickLoginRewardCallback(UnityEngine.EventSystems.PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        UIMananger.Instance.view_loginReward.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only plays the click sound; the rank button is hidden in Start.
    /// </summary>
    void ClickRankCallback(UnityEngine.EventSystems.PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
    }

    void ClickLotteryCallback(UnityEngine.EventSystems.PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        UIMananger.Instance.view_lottery.gameObject.SetActive(true);
    }

    void ClickTimeLevelCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        UIMananger.Instance.view_timeLevel.SetActive(true);
    }

    /// <summary>
    /// Opens the claim popup showing the accrued idle gold. Both claim buttons are hidden when
    /// nothing has accrued, for example within 10 seconds of the last claim.
    /// </summary>
    void ClickGetRiChangCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        text_shoyi_gold.text = God.Instance.GetString(18) + " " + God.Instance.BigIntToString(CalcShouYiCount());

        view_MeiRiShouYi.SetActive(true);

        if (CalcShouYiCount() <= 0)
        {
            bt_shouYi_get.SetActive(false);
            bt_shouYi_get_double.SetActive(false);
        }
        else
        {
            bt_shouYi_get.SetActive(true);
            bt_shouYi_get_double.SetActive(true);
        }
    }

    /// <summary>
    /// Redraws the idle-gold widget from the time since TIME_GET_GOLD_LAST, capped at 24 hours. For
    /// example, 18 h 30 min elapsed leaves 05:30 on the countdown and fills the bar to 1110/1440,
    /// about 0.77; at or past 24 h it shows 00:00 and a full bar.
    /// </summary>
    void RefreshRiChangShouYi()
    {
        if (GameDataManager.Instance == null)
        {
            return;
        }

        TimeSpan time = DateTime.Now - GameDataManager.Instance.gameData.TIME_GET_GOLD_LAST;

        if (time.TotalHours >= 24)
        {
            time = new TimeSpan(24, 0, 0);
        }

        TimeSpan time_left = new TimeSpan(24, 0, 0) - time;

        riChangShouYi_time.text = string.Format("{0}:{1}", time_left.Hours.ToString("00"), time_left.Minutes.ToString("00"));
        riChangShouYi_bar01.fillAmount = (float)time.TotalMinutes / (24 * 60);

        GoldConfig config = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);
        // Gold accrues in 10-second ticks at glod_gain/6 per tick, taken at the selected weapon's
        // earnings level. For example, glod_gain 600 over 1 hour gives 100 × 360 = 36000, and the
        // 24-hour cap limits the count to 8640 ticks.
        BigNumber.BigInteger gold_count = config.glod_gain / 6 * (int)(time.TotalSeconds / 10);
        riChangShouYi_gold.text = God.Instance.BigIntToString(gold_count);

        riChangShouYi_bar02.Reset();
    }

    /// <summary>
    /// Redraws the idle-gold widget every 10 seconds, matching the accrual tick, for as long as the
    /// coroutine runs.
    /// </summary>
    IEnumerator RiChangAI()
    {
        while (true)
        {
            RefreshRiChangShouYi();
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// Uses the same capped formula as RefreshRiChangShouYi but returns the amount, so the popup
    /// and the payout match the widget.
    /// </summary>
    BigNumber.BigInteger CalcShouYiCount()
    {
        TimeSpan time = DateTime.Now - GameDataManager.Instance.gameData.TIME_GET_GOLD_LAST;

        if (time.TotalHours >= 24)
        {
            time = new TimeSpan(24, 0, 0);
        }

        GoldConfig config = ConfigLoadManager.goldConfig.GetData(GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_EARNINGS_LV);
        return config.glod_gain / 6 * (int)(time.TotalSeconds / 10);
    }

    /// <summary>
    /// Claims idle gold times p_bei: 1 from the normal button, 3 after a completed rewarded video.
    /// The amount is computed before TIME_GET_GOLD_LAST is reset to now; with the reverse order,
    /// under 10 seconds would have elapsed and the amount would be zero. GoldAnimation receives the
    /// amount, then the timer restarts, data is saved and the popup closes.
    /// </summary>
    void GetShouYiGold(int p_bei)
    {
        BigNumber.BigInteger gold_count = CalcShouYiCount() * p_bei;
        GoldAnimation.Instance.CreatedGold_MainView(gold_count);
        RefreshMainView();

        GameDataManager.Instance.gameData.TIME_GET_GOLD_LAST = DateTime.Now;
        GameDataManager.Instance.Save();

        view_MeiRiShouYi.SetActive(false);
        RefreshRiChangShouYi();
    }

    void ClickCloseShouYiCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        view_MeiRiShouYi.SetActive(false);
    }

    void ClickGetShouYiCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        GetShouYiGold(1);
    }

    /// <summary>
    /// The boosted claim plays a rewarded video, and only its completion callback pays out: through
    /// ADfinishCallback and AdCloseCallback with award set, which grants three times the normal
    /// amount.
    /// </summary>
    void ClicGetDoubleShouYiCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_mainView, () =>
        {
            ADfinishCallback();
        });
    }

    void ADfinishCallback()
    {
        AdCloseCallback(string.Empty, string.Empty, true);
    }

    /// <summary>
    /// Pays out only when award is true; the scene and name arguments are not read here.
    /// </summary>
    void AdCloseCallback(string scene, string name, bool award)
    {
        if (award)
        {
            GetShouYiGold(3);
        }
    }

    /// <summary>
    /// Fills the plane panel. The level labels use localized strings 5 and 4, attack is shown as a
    /// big number, shot speed is shown as shotSpeed × 10, and each upgrade button gets the price
    /// for its current level.
    /// </summary>
    void RefreshPlaneView()
    {
        PlayerConfig plane_shotSpeed = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        PlayerConfig plane_atk = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV);
        text_atk_lv.text = string.Format(God.Instance.GetString(5) + "（Lv.{0}）", GameDataManager.Instance.gameData.PLAYER_ATK_LV.ToString());
        text_atk_count.text = God.Instance.BigIntToString(new BigNumber.BigInteger(plane_atk.atk));
        text_shot_lv.text = string.Format(God.Instance.GetString(4) + "（Lv.{0}）", GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV.ToString());
        text_shot_count.text = (plane_shotSpeed.shotSpeed * 10).ToString();

        // Button_upgrade.Set receives state 2 instead of 1 once a level reaches the number of
        // player config entries.
        int shotSpeedHighNum = 1;
        if (GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV >= ConfigLoadManager.playerConfig.dict.Count)
        {
            shotSpeedHighNum = 2;
        }
        int atkHighNum = 1;
        if (GameDataManager.Instance.gameData.PLAYER_ATK_LV >= ConfigLoadManager.playerConfig.dict.Count)
        {
            atkHighNum = 2;
        }
        bt_atk_up.Set(atkHighNum, new BigNumber.BigInteger(plane_atk.atkPrice));
        bt_shot_up.Set(shotSpeedHighNum, new BigNumber.BigInteger(plane_shotSpeed.shotPrice));
    }

    /// <summary>
    /// Buys one shot-speed level if the balance covers the price at the current level. It deducts
    /// gold through SetAccountGold, increments the level, redraws the panel and saves; when gold is
    /// short, only the click sound plays.
    /// </summary>
    void Bt_shot_up_callback()
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        PlayerConfig config_plane_shotSpeed = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
        BigNumber.BigInteger currentGold = new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);
        BigNumber.BigInteger needGold = new BigNumber.BigInteger(config_plane_shotSpeed.shotPrice);
        if (currentGold >= needGold)
        {
            EffectManager.Instance.Play("MagicSoftmuzzleFire", text_shot_count.transform.position);
            AudioManager.Instance.Play("Prop");
            currentGold -= needGold;
            SetAccountGold(currentGold.ToString());
            GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV ++;
            RefreshPlaneView();
            GameDataManager.Instance.Save();
        }
    }

    /// <summary>
    /// Same purchase flow as shot speed, priced by atkPrice and raising PLAYER_ATK_LV.
    /// </summary>
    void Bt_atk_up_callback()
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        PlayerConfig config_plane_atk = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_ATK_LV);
        BigNumber.BigInteger currentGold = new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);
        BigNumber.BigInteger needGold = new BigNumber.BigInteger(config_plane_atk.atkPrice);
        if (currentGold >= needGold)
        {
            EffectManager.Instance.Play("MagicSoftmuzzleFire", text_atk_count.transform.position);
            AudioManager.Instance.Play("Prop");
            currentGold -= needGold;
            SetAccountGold(currentGold.ToString());
            GameDataManager.Instance.gameData.PLAYER_ATK_LV ++;
            RefreshPlaneView();
            GameDataManager.Instance.Save();
        }
    }

    /// <summary>
    /// Rebuilds the weapon panel. It reloads the scroller (this class supplies the cells), scrolls
    /// to the selected weapon and redraws its properties. Selling is offered only while more than
    /// one weapon exists, and the scroll arrow shows when there are more than 5.
    /// </summary>
    void RefreshWuQiView()
    {
        scroller.Delegate = this;

        scroller.ReloadData();

        JumpIndex();
        RefreshWuQiProperty();
        bt_sell.gameObject.SetActive(GameDataManager.Instance.gameData.FUWUQI_POOL.Count >1);
        arrow.SetActive(GameDataManager.Instance.gameData.FUWUQI_POOL.Count > 5);
    }

    /// <summary>
    /// Draws the selected weapon's property rows. Row i handles code hasProperty[i]: 0 uses
    /// PROPERTY_ATK_LV, 1 PROPERTY_STRENGTH_LV shown as shotSpeed, 2 PROPERTY_COST_LV and 3
    /// PROPERTY_EARNINGS_LV, each with its level, value and upgrade price.
    /// </summary>
    void RefreshWuQiProperty()
    {
        PlayerManager.Instance.SetShot_wuQi(true);

        bt_box.SetActive(GameDataManager.Instance.gameData.BOX_COUNT > 0);
        // Undoes the sell/hint swap made by BtBoxLevelCallback's locked preview.
        sellObj.SetActive(true);
        box_level_abount.SetActive(false);

        FuWuQiProperty wuQiProperty = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
        text_wuqi_price.text = God.Instance.BigIntToString(new BigNumber.BigInteger(wuQiProperty.PROPERTY_SELL_PRICE));

        for (int i = 0; i < 3; i++)
        {
            text_property_lv[i].gameObject.SetActive(i < wuQiProperty.hasProperty.Length);
            bt_property_up[i].gameObject.SetActive(i < wuQiProperty.hasProperty.Length);
        }

        // The hint names the next multiple of 50 above the current level: level 73 gives 100, and
        // level 100 gives 150.
        text_box_levelAbount.text = string.Format(God.Instance.GetString(62), GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT / 50 * 50 + 50);

        for (int i = 0; i < bg_tiao_wuqi.Length; i++)
        {
            bg_tiao_wuqi[i].SetActive(i < wuQiProperty.hasProperty.Length);
        }

        // Panel height, box-button position and player pose follow the property count: one
        // property gives height 280, two give 415 and three give 580.
        switch (wuQiProperty.hasProperty.Length)
        {
            case 1:
                view_bg_wuqi.sizeDelta = new Vector2(1007f, 280f);
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui04);
                bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369f, 54f);
                break;
            case 2:
                view_bg_wuqi.sizeDelta = new Vector2(1007f, 415f);
                bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369f, 186f);
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui03);
                break;
            case 3:
                view_bg_wuqi.sizeDelta = new Vector2(1007f, 580f);
                bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369f, 349f);
                PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui02);
                break;
        }

        GoldConfig gold_config = null;
        ConfigFuWuQi wuQi_config = null;
        int highNum_default = 1;

        for (int i = 0; i < wuQiProperty.hasProperty.Length; i++)
        {
            // The button state resets to 1 for each row and becomes 2 at the cap. For codes 0 and
            // 1 the cap is the weapon type's firepower_highest or strength_highest from
            // limitConfigM; for codes 2 and 3 it is the gold config entry count.
            highNum_default = 1;
            switch (wuQiProperty.hasProperty[i])
            {
                case 0:
                    wuQi_config = PlayerManager.Instance.GetConfigWuQi(wuQiProperty.PROPERTY_TYPE, wuQiProperty.PROPERTY_ATK_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(5) + "(Lv.{0})", wuQiProperty.PROPERTY_ATK_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigNumber.BigInteger(wuQi_config.atk));
                    
                    if (wuQiProperty.PROPERTY_ATK_LV >= ConfigLoadManager.limitConfigM.GetData(wuQiProperty.PROPERTY_TYPE).firepower_highest)
                    {
                        highNum_default = 2;
                    }
                    bt_property_up[i].Set(highNum_default, new BigNumber.BigInteger(wuQi_config.price_atk));

                    break;
                case 1:
                    wuQi_config = PlayerManager.Instance.GetConfigWuQi(wuQiProperty.PROPERTY_TYPE, wuQiProperty.PROPERTY_STRENGTH_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(7) + "(Lv.{0})", wuQiProperty.PROPERTY_STRENGTH_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigNumber.BigInteger(wuQi_config.shotSpeed));
                    
                    if (wuQiProperty.PROPERTY_STRENGTH_LV >= ConfigLoadManager.limitConfigM.GetData(wuQiProperty.PROPERTY_TYPE).strength_highest)
                    {
                        highNum_default = 2;
                    }
                    bt_property_up[i].Set(highNum_default, new BigNumber.BigInteger(wuQi_config.price_shotSpeed));

                    break;
                case 2:
                    gold_config = ConfigLoadManager.goldConfig.GetData(wuQiProperty.PROPERTY_COST_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(11) + "(Lv.{0})", wuQiProperty.PROPERTY_COST_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigNumber.BigInteger(gold_config.glod_value));
                    
                    if (wuQiProperty.PROPERTY_COST_LV >= ConfigLoadManager.goldConfig.dict.Count)
                    {
                        highNum_default = 2;
                    }
                    bt_property_up[i].Set(highNum_default, new BigNumber.BigInteger(gold_config.value_expend));

                    break;
                case 3:
                    gold_config = ConfigLoadManager.goldConfig.GetData(wuQiProperty.PROPERTY_EARNINGS_LV);
                    text_property_lv[i].text = string.Format(God.Instance.GetString(13) + "(Lv.{0})", wuQiProperty.PROPERTY_EARNINGS_LV);
                    text_property_count[i].text = God.Instance.BigIntToString(new BigNumber.BigInteger(gold_config.glod_gain));
                    
                    if (wuQiProperty.PROPERTY_EARNINGS_LV >= ConfigLoadManager.goldConfig.dict.Count)
                    {
                        highNum_default = 2;
                    }
                    bt_property_up[i].Set(highNum_default, new BigNumber.BigInteger(gold_config.gain_expend));
                    break;
            }
        }
    }

    /// <summary>
    /// Upgrades the property in row p_index of the selected weapon if gold covers its current-level
    /// price. On success, gold is deducted, the weapon's sell price grows by half the cost (a cost
    /// of 1000 adds 500), and that property's level increments. The rows are redrawn and data saved
    /// whether or not the purchase went through.
    /// </summary>
    void Property_up(int p_index)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        FuWuQiProperty wuQiProperty = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
        GoldConfig gold_config = null;
        ConfigFuWuQi wuQi_config = null;
        BigNumber.BigInteger currentGold = new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT);
        BigNumber.BigInteger needGold = 0;
        switch (wuQiProperty.hasProperty[p_index])
        {
            case 0:
                wuQi_config = PlayerManager.Instance.GetConfigWuQi(wuQiProperty.PROPERTY_TYPE, wuQiProperty.PROPERTY_ATK_LV);
                needGold = new BigNumber.BigInteger(wuQi_config.price_atk);
                if (currentGold >= needGold)
                {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");

                    currentGold -= needGold; 

                    wuQiProperty.PROPERTY_SELL_PRICE = (new BigNumber.BigInteger(wuQiProperty.PROPERTY_SELL_PRICE) + needGold / 2).ToString();

                    SetAccountGold(currentGold.ToString());
                    wuQiProperty.PROPERTY_ATK_LV ++;
                }
                break;
            case 1:
                wuQi_config = PlayerManager.Instance.GetConfigWuQi(wuQiProperty.PROPERTY_TYPE, wuQiProperty.PROPERTY_STRENGTH_LV);
                needGold = new BigNumber.BigInteger(wuQi_config.price_shotSpeed);
                if (currentGold >= needGold)
                {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");    
                   
                    currentGold -= needGold;
                    wuQiProperty.PROPERTY_SELL_PRICE = (new BigNumber.BigInteger(wuQiProperty.PROPERTY_SELL_PRICE) + needGold / 2).ToString();
                    SetAccountGold(currentGold.ToString());
                    wuQiProperty.PROPERTY_STRENGTH_LV ++;
                }
                break;
            case 2:
                gold_config = ConfigLoadManager.goldConfig.GetData(wuQiProperty.PROPERTY_COST_LV);
                needGold = new BigNumber.BigInteger(gold_config.value_expend);
                if (currentGold >= needGold)
                {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");
                    currentGold -= needGold;

                    wuQiProperty.PROPERTY_SELL_PRICE = (new BigNumber.BigInteger(wuQiProperty.PROPERTY_SELL_PRICE) + needGold / 2).ToString();

                    SetAccountGold(currentGold.ToString());
                    wuQiProperty.PROPERTY_COST_LV ++;
                }
                break;
            case 3:
                gold_config = ConfigLoadManager.goldConfig.GetData(wuQiProperty.PROPERTY_EARNINGS_LV);
                needGold = new BigNumber.BigInteger(gold_config.gain_expend);
                if (currentGold >= needGold)
                {
                    EffectManager.Instance.Play("MagicSoftmuzzleFire", text_property_count[p_index].transform.position);
                    AudioManager.Instance.Play("Prop");
                    currentGold -= needGold; 
                    
                    wuQiProperty.PROPERTY_SELL_PRICE = (new BigNumber.BigInteger(wuQiProperty.PROPERTY_SELL_PRICE) + needGold / 2).ToString();

                    SetAccountGold(currentGold.ToString()); 
                    wuQiProperty.PROPERTY_EARNINGS_LV ++;
                }
                break;
        }

        RefreshWuQiProperty();
        GameDataManager.Instance.Save();
    }

    /// <summary>
    /// Each row button passes its slot index 0–2 into hasProperty, not a property code.
    /// </summary>
    void Bt_property01_up_callback()
    {
        Property_up(0);
    }

    void Bt_property02_up_callback()
    {
        Property_up(1);
    }

    void Bt_property03_up_callback()
    {
        Property_up(2);
    }

    /// <summary>
    /// Sells the selected weapon: adds its PROPERTY_SELL_PRICE to gold, removes it from the pool
    /// and moves the selection back one entry, clamped at 0. Selling index 2 of 3 selects index 1;
    /// selling index 0 keeps index 0, which is now the former second weapon.
    /// </summary>
    void ClickSellCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_maichu");
        FuWuQiProperty wuQiProperty = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
        BigNumber.BigInteger gold_count = new BigNumber.BigInteger(GameDataManager.Instance.gameData.GOLD_COUNT) + new BigNumber.BigInteger(wuQiProperty.PROPERTY_SELL_PRICE);
        SetAccountGold(gold_count.ToString());

        GameDataManager.Instance.gameData.FUWUQI_POOL.RemoveAt(GameDataManager.Instance.gameData.FUWUQI_ID);
        GameDataManager.Instance.gameData.FUWUQI_ID--;
        if (GameDataManager.Instance.gameData.FUWUQI_ID < 0)
        {
            GameDataManager.Instance.gameData.FUWUQI_ID = 0;
        }
        GameDataManager.Instance.Save();
        // Reloads the scroller so the removed cell disappears and the list centers on the new
        // selection before the icon lookup.
        RefreshWuQiView();
        PlayerManager.Instance.RefreshWuQi();
        icon_wuQi.SetIcon((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);

        RefreshWuQiProperty();
    }

    /// <summary>
    /// Completion handler for the normal-box rewarded video; it routes into BoxAdCloseCallback with
    /// award set.
    /// </summary>
    void BoxAdfinish()
    {
        BoxAdCloseCallback(string.Empty, string.Empty, true);
    }

    /// <summary>
    /// Opens one normal box: spends a box, draws a random weapon type, then rolls 0–99 for the
    /// property count. Below 60 gives one property (60%), below 95 gives two (35%), and anything
    /// else gives three (5%).
    /// </summary>
    void BoxAdCloseCallback(string scene, string name, bool award)
    {
        if (award)
        {
                    GameDataManager.Instance.gameData.BOX_COUNT--;
                    //设置结果
                    WuQiType type = PlayerManager.Instance.RandomGetWuQi();

                    
                    List<int> hasProperty_list = new List<int>();
                    
                    int number_custom = UnityEngine.Random.Range(0, 100);
                    int number = 1;

                    if (number_custom < 60)
                    {
                        number = 1; 
                    }
                    else if (number_custom < 95)
                    {
                        number = 2;
                    }
                    else
                    {
                        number = 3;
                    }
                    

                    List<int> default_list = new List<int>() { 0, 1, 2, 3 };

                    // Multiple properties are drawn without repeats, because each pick is removed
                    // from the 0–3 pool; a single-property weapon always gets code 0.
                    if (number > 1)
                    {
                        for (int i = 0; i < number; i++)
                        {
                            int randomIndex = UnityEngine.Random.Range(0, default_list.Count);
                            hasProperty_list.Add(default_list[randomIndex]);
                            default_list.RemoveAt(randomIndex);
                        }
                    }
                    else
                    {
                        hasProperty_list.Add(0);
                    }

                    FuWuQiProperty prop = new FuWuQiProperty((int)type, hasProperty_list.ToArray());

                    // Appends the new weapon and records its index (Count − 1 after the add) in
                    // FUWUQI_NEW_POOL; View_getWuQi shows the result before the save and the list
                    // reload.
                    GameDataManager.Instance.gameData.FUWUQI_POOL.Add(prop);
                    GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Add(GameDataManager.Instance.gameData.FUWUQI_POOL.Count - 1);
                    View_getWuQi.Instance.Set(prop);
                    GameDataManager.Instance.Save();
                    RefreshWuQiView();
        }
    }

    void BoxLevelAdfinish()
    {
        BoxLevelAdCloseCallback(string.Empty, string.Empty, true);
    }

    /// <summary>
    /// Opens one three-star box with the same flow as a normal box, except that number is fixed at
    /// 3, so the weapon always gets three distinct codes from 0–3.
    /// </summary>
    void BoxLevelAdCloseCallback(string scene, string name, bool award)
    {
        if (award)
        {
                    GameDataManager.Instance.gameData.BOX_COUNT_3STAR--;
                    //设置结果
                    WuQiType type = PlayerManager.Instance.RandomGetWuQi();


                    List<int> hasProperty_list = new List<int>();

                    int number_custom = UnityEngine.Random.Range(0, 100);

                    int number = 3;
                    List<int> default_list = new List<int>() { 0, 1, 2, 3 };


                    if (number > 1)
                    {
                        for (int i = 0; i < number; i++)
                        {
                            int randomIndex = UnityEngine.Random.Range(0, default_list.Count);
                            hasProperty_list.Add(default_list[randomIndex]);
                            default_list.RemoveAt(randomIndex);
                        }
                    }
                    else
                    {
                        hasProperty_list.Add(0);
                    }

                    FuWuQiProperty prop = new FuWuQiProperty((int)type, hasProperty_list.ToArray());

                    GameDataManager.Instance.gameData.FUWUQI_POOL.Add(prop);
                    GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Add(GameDataManager.Instance.gameData.FUWUQI_POOL.Count - 1);
                    View_getWuQi.Instance.Set(prop);
                    GameDataManager.Instance.Save();

                    RefreshWuQiView();
        }
    }

    /// <summary>
    /// Normal-box button: outside the editor it needs at least one box, while in the editor the
    /// check is skipped. The box is consumed only in the video's completion callback.
    /// </summary>
    void BtBoxCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        if (GameDataManager.Instance.gameData.BOX_COUNT <= 0 && !Application.isEditor)
        {
            return;
        }

        ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_box, () =>
        {
            BoxAdfinish();
        });
    }

    /// <summary>
    /// Three-star box button: with a box owned, it plays a rewarded video before opening; with
    /// none, it shows a locked preview instead.
    /// </summary>
    void BtBoxLevelCallback(UnityEngine.EventSystems.PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        if (GameDataManager.Instance.gameData.BOX_COUNT_3STAR > 0)
        {
            ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_box, () =>
            {
                BoxLevelAdfinish();
            });
        }
        else 
        {
            // Locked preview: swaps the sell block for the next-50-level hint and lays out three
            // rows with placeholder text and hidden upgrade buttons, matching the three-property
            // layout; RefreshWuQiProperty undoes it.
            sellObj.SetActive(false);
            box_level_abount.SetActive(true);

            for (int i = 0; i < 3; i++)
            {
                text_property_lv[i].gameObject.SetActive(true);
                bt_property_up[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < bg_tiao_wuqi.Length; i++)
            {
                bg_tiao_wuqi[i].SetActive(i < 3);
            }
            view_bg_wuqi.sizeDelta = new Vector2(1007f, 580f);
            bt_box.GetComponent<RectTransform>().anchoredPosition = new Vector2(-369f, 349f);
            PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.ui02);
            for (int i = 0; i < 3; i++)
            {
                text_property_lv[i].text = "？？？？？？";
                text_property_count[i].text = "？？？";

                bt_property_up[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scrolls the list so the selected weapon is centered (scroller and cell offsets of 0.5),
    /// using a 1-second ease-out sine tween.
    /// </summary>
    void JumpIndex()
    {
        scroller.JumpToDataIndex(GameDataManager.Instance.gameData.FUWUQI_ID, 0.5f, 0.5f, true, EnhancedScroller.TweenType.easeOutSine, 1f);
    }

    /// <summary>
    /// Called when a cell is tapped: makes that pool index the selected weapon, refreshes the
    /// player's weapon and the header icon, redraws the property rows and saves.
    /// </summary>
    void CellViewSelected(int p_dataIndex)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        GameDataManager.Instance.gameData.FUWUQI_ID = p_dataIndex;
        PlayerManager.Instance.RefreshWuQi();
        icon_wuQi.SetIcon((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);

        RefreshWuQiProperty();
        GameDataManager.Instance.Save();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return GameDataManager.Instance.gameData.FUWUQI_POOL.Count;
    }

    /// <summary>
    /// Every cell is a fixed 170 units tall.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 170;
    }

    /// <summary>
    /// Gets a WuQiCellView from the scroller, which reuses or creates one from the prefab, names it
    /// after its data index, and binds it to that pool entry, the shared toggle group and
    /// CellViewSelected.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        WuQiCellView cellView = scroller.GetCellView(cellViewPrefab) as WuQiCellView;
        cellView.name = "Cell " + dataIndex.ToString();

        cellView.SetData(dataIndex, group, GameDataManager.Instance.gameData.FUWUQI_POOL[dataIndex], CellViewSelected);

        return cellView;
    }
}
