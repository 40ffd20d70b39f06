/*
 * Money panel singleton: Awake registers the instance and hides the panel until Show is called.
 * Show activates it with the normal layout and current balance, then ticks a countdown every
 * second until the money event end time passes. Either close button plays a click sound and hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class View_money : MonoBehaviour
{
    private static View_money _instance;

    //父级组件：
    public GameObject obj_first;
    public GameObject obj_normal;

    //孙子级组件：view_first
    public GameObject bt_close;

    //孙子级组件：view_normal
    public GameObject bt_close_;
    public Button bt_get;
    public Text text_first;
    public Text text_money;
    public Text text_time;

    public static View_money Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        this.gameObject.SetActive(false);

        bt_get.interactable = false;

        UGUIEventListener.Get(bt_close).onPointerClick += ClickCloseCallback;
        UGUIEventListener.Get(bt_close_).onPointerClick += ClickCloseCallback;
    }

    public void Show(bool p_first = false)
    {
        this.gameObject.SetActive(true);

        text_money.text = string.Format("${0}", GameDataManager.Instance.gameData.MONEY_COUNT.ToString("0.00"));

        obj_first.SetActive(false);

        obj_normal.SetActive(true);

        // Zero delay shows the countdown at once; each tick re-reads the end time, so the text
        // follows the current clock.
        InvokeRepeating("ActiveMoneyTime", 0, 1);
    }

    private void ActiveMoneyTime()
    {
        TimeSpan t_time = GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY - DateTime.Now;

        // Hours come from TotalHours so spans over a day keep counting up; 26 h 5 min 3 s shows as
        // 26:5:3 without padding.
        text_time.text = String.Format(God.Instance.GetString(95) + "<color=#ffd33a>{0}:{1}:{2}</color>", (int)t_time.TotalHours, t_time.Minutes, t_time.Seconds);

        if (GameDataManager.Instance.gameData.ACTIVITE_ENDTIME_MONEY <= DateTime.Now)
        {
            CancelInvoke("ActiveMoneyTime");

            text_time.gameObject.SetActive(false);
        }
    }

    void ClickCloseCallback(PointerEventData p_data)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
