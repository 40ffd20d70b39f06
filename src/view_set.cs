/*
 * Settings panel singleton with toggles for shot shake and sound, a home button during a level,
 * and remove-ads and restore-purchase buttons outside one. Clicking the panel itself closes it and
 * sets time scale back to 1. Both switches store 0 for on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Common;
using Function;

public class View_set : MonoBehaviour
{
    private static View_set _instance;

    public static View_set Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject touch;
    public Toggle shake;
    public Toggle sound;
    public GameObject home;
    public GameObject removeAd;
    public GameObject resetBuy;
    void Start()
    {
        _instance = this;

        // Toggles are synced before listeners are added, so the initial values do not play a click
        // or save.
        sound.isOn = AudioManager.Instance.MusicSwitch == 0;

        shake.isOn = GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE == 0;

        shake.onValueChanged.AddListener(ShakeCallback);
        sound.onValueChanged.AddListener(SoundCallback);

        UGUIEventListener.Get(gameObject).onPointerClick += ClickCallback;
        UGUIEventListener.Get(home).onPointerClick += ClickHomeCallback;
        UGUIEventListener.Get(removeAd).onPointerClick += ClickRemoveAdsCallback;
        UGUIEventListener.Get(resetBuy).onPointerClick += ClickCheckRemoveAdsCallback;
    }

    void OnEnable()
    {
        // The home button shows only during a level, and the purchase buttons only outside one.
        home.SetActive(LevelManager.Instance.leveling);

        removeAd.SetActive(!LevelManager.Instance.leveling);

        resetBuy.SetActive(!LevelManager.Instance.leveling);

        RefreshAdsShow();
    }

    public void RefreshAdsShow()
    {
        if (LevelManager.Instance.leveling)
        {
            removeAd.SetActive(false);

            resetBuy.SetActive(false);
        }
        else
        {
            // Remove-ads stays visible only while REMOVE_ADS is 0; the final call leaves resetBuy
            // hidden in this branch whatever that flag is.
            removeAd.SetActive(GameDataManager.Instance.gameData.REMOVE_ADS == 0);

            resetBuy.SetActive(GameDataManager.Instance.gameData.REMOVE_ADS == 0);

            resetBuy.SetActive(false);
        }
    }

    void ShakeCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        // On maps to 0 and off to 1, matching the check in Start; the choice is saved at once.
        GameDataManager.Instance.gameData.SWITCH_SHOT_SHAKE = p_on ? 0 : 1;

        GameDataManager.Instance.Save();
    }

    void SoundCallback(bool p_on)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");

        // One toggle drives both music and effect switches, while Start reads only MusicSwitch.
        AudioManager.Instance.MusicSwitch = p_on ? 0 : 1;
        AudioManager.Instance.AudioSwitch = p_on ? 0 : 1;
    }

    void ClickCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);

        Time.timeScale = 1;
    }

    void ClickHomeCallback(PointerEventData _data)
    {
        // Time scale is restored before ExitLevel runs.
        Time.timeScale = 1;

        this.gameObject.SetActive(false);

        LevelManager.Instance.ExitLevel(false, true);
    }

    void ClickRemoveAdsCallback(PointerEventData p_data)
    {
        PurchaseManager.Instance.OnPurchaseClicked(0);
    }

    void ClickCheckRemoveAdsCallback(PointerEventData p_data)
    {
        PurchaseManager.Instance.RestorePurchases();
    }
}
