/*
 * Switches on the main UI panels at start and opens the daily login reward panel when today's
 * reward is still due.
 */
using System;
using UnityEngine;

public class UIMananger : MonoBehaviour
{
    private static UIMananger _instance;
    public static UIMananger Instance { get { return _instance; } }

    #region UI

    /// <summary>
    /// 主界面
    /// </summary>
    public GameObject view_main;

    /// <summary>
    /// 游戏界面
    /// </summary>
    public GameObject view_game;

    /// <summary>
    /// 结束
    /// </summary>
    public GameObject view_over;
    /// <summary>
    /// 角色界面
    /// </summary>
    public GameObject view_geWuQi;

    /// <summary>
    /// 设置界面
    /// </summary>
    public GameObject view_set;
    /// <summary>
    /// 复活界面
    /// </summary>
    public GameObject view_revive;
    /// <summary>
    /// 限时关卡界面
    /// </summary>
    public GameObject view_timeLevel;

    /// <summary>
    /// 黑幕界面
    /// </summary>
    public GameObject view_gameBlack;
    /// <summary>
    /// 教学界面
    /// </summary>
    public GameObject view_teach;
    /// <summary>
    /// 教学按钮界面
    /// </summary>
    public GameObject view_teach_bt;

    /// <summary>
    /// 列车位置选择
    /// </summary>
    public GameObject view_prompt;
    /// <summary>
    /// 登录奖励
    /// </summary>
    public GameObject view_loginReward;

    public GameObject view_lottery;

    public GameObject view_money;
   

    #endregion UI

    private void Start()
    {
        // Instance is assigned in Start, not Awake, so it is null for any script that reads it
        // earlier.
        _instance = this;
        view_geWuQi.gameObject.SetActive(true);
        view_teach.SetActive(true);
        view_teach_bt.SetActive(true);
        view_prompt.SetActive(true);

        view_money.SetActive(true);

        // The panel opens when the reward is unclaimed or the stored login date differs from
        // today's local date; with a last login yesterday at 23:00 and now 00:10 the dates differ,
        // so it opens even when DAY_GETED is true.
        if (!GameDataManager.Instance.gameData.DAY_GETED || GameDataManager.Instance.gameData.TIME_DAY_LOGIN.Date != System.DateTime.Now.Date)
        {
            Instance.view_loginReward.SetActive(true);
        }
    }
}
