/*
 * Revive prompt: while enabled it pauses the game, shows a banner and counts down from 5. A
 * completed rewarded video revives the player; letting the countdown run out calls Death.
 */
using BigNumber;
using Function;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class View_revive : MonoBehaviour
{
    public GameObject bt_revive;

    public Text text_time;

    private float t_bWidth;
    private float t_bHeight;
    private float t_bX;
    private float t_bY;

    // Use this for initialization
    void Start()
    {
        UGUIEventListener.Get(bt_revive).onPointerClick += ClickCallback;

        // 80% width, 300 by 250 height ratio, centred; y is 320/1920 of screen height, 320 px on a
        // 1920-high screen.
        t_bWidth = Screen.width * 0.8f;
        t_bHeight = 250f * (t_bWidth / 300f);
        t_bX = Screen.width / 2f - t_bWidth / 2f;
        t_bY = Screen.height * (320f / 1920f);
    }

    void OnEnable()
    {
        StartCoroutine(Ai());

        ironSourceMgr.Instance.LoadBanner(ADScene.banner_overView);

        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        ironSourceMgr.Instance.DestroyBanner(ADScene.banner_overView);

        Time.timeScale = 1;
    }

    IEnumerator Ai()
    {
        for (int i = 5; i >= 0; i--)
        {
            text_time.text = "" + i;

            // Realtime waits are required because time scale is 0 while this view is up; each
            // number shows for one real second, so Death comes about six seconds after enabling.
            yield return new WaitForSecondsRealtime(1);

            if (i == 0)
            {
                gameObject.SetActive(false);

                LevelManager.Instance.Death();
            }
        }
    }

    void ClickCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        {
            ironSourceMgr.Instance.ShowRewardVideo(ADScene.rewardVideo_reviveView, ADfinishCallback);
        }
    }
    void ADfinishCallback()
    {
        AdCloseCallback(string.Empty, string.Empty, true);
    }

    private void AdCloseCallback(string scene, string name, bool award)
    {
        // Checking activeSelf keeps a reward that arrives after the countdown closed the view from
        // reviving a player already sent to Death.
        if (award && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            LevelManager.Instance.Revive();
        }
    }
}
