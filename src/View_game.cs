/*
 * The level HUD: level number, progress, gold, boxes and money through LevelManager's events, the
 * boss / last-wave prompt for 2 seconds, and the settings button that opens view_set with time
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class View_game : MonoBehaviour
{
    private static View_game _instance;
    public static View_game Instance { get { return _instance; } }

    public Text text_level;
    public Image image_progress;
    public Text text_progress;
    public Text text_gold;
    public Text text_box;
    public Text text_money;
    public GameObject prompt_boss;
    public GameObject prompt_lastWave;
    public GameObject bt_set;

    private float _promptTime;

    void Awake()
    {
        _instance = this;
        // The HUD starts hidden. Start therefore runs only on the first enable, after OnEnable,
        // and adds the listeners once.
        gameObject.SetActive(false);
        prompt_boss.SetActive(false);
        prompt_lastWave.SetActive(false);
        UGUIEventListener.Get(bt_set).onPointerClick += ClickSetCallback;
    }

    void Start()
    {
        // The listeners are never removed, so these refreshes also run while the HUD is hidden.
        LevelManager.Instance.event_level_progress.AddListener(RefreshProgress);
        LevelManager.Instance.event_get_gold_count.AddListener(RefreshGold);
        LevelManager.Instance.event_get_box_count.AddListener(RefreshBox);
        LevelManager.Instance.event_money_count.AddListener(RefreshMoney);
    }

    void OnEnable()
    {
        // The level number is read only on each enable.
        text_level.text = GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT.ToString();
        RefreshProgress();
        RefreshGold();
        RefreshBox();
        RefreshMoney();
    }

    void OnDisable()
    {
        // Hiding the HUD clears any prompt, so the next level does not show a stale one.
        _promptTime = 0f;
        prompt_boss.SetActive(false);
        prompt_lastWave.SetActive(false);
    }

    void Update()
    {
        if (_promptTime > 0f)
        {
            // This timer uses scaled time, so a prompt stays up while view_set has time stopped.
            _promptTime -= Time.deltaTime;
            if (_promptTime <= 0f)
            {
                prompt_boss.SetActive(false);
                prompt_lastWave.SetActive(false);
            }
        }
    }

    public void ShowPrompt(bool p_boss)
    {
        // Kept in Update, not a coroutine: the first wave may already be the last, before the view shows.
        _promptTime = 2f;
        // Exactly one prompt shows. A new call replaces the other prompt and restarts the 2
        // seconds.
        prompt_boss.SetActive(p_boss);
        prompt_lastWave.SetActive(!p_boss);
    }

    void RefreshProgress()
    {
        // levelProgress is read as 0 to 100: 45 gives a fill of 0.45 and "45%".
        image_progress.fillAmount = LevelManager.Instance.levelProgress / 100f;
        text_progress.text = LevelManager.Instance.levelProgress + "%";
    }

    void RefreshGold()
    {
        text_gold.text = God.Instance.BigIntToString(LevelManager.Instance.get_gold_count);
    }

    void RefreshBox()
    {
        text_box.text = LevelManager.Instance.get_box_count.ToString();
    }

    void RefreshMoney()
    {
        // Example: 0.05 shows as "$0.05".
        text_money.text = "$" + LevelManager.Instance.get_money_count.ToString("0.00");
    }

    void ClickSetCallback(PointerEventData p_eventData)
    {
        AudioManager.Instance.Play("Sound_ui_dianji");
        UIMananger.Instance.view_set.SetActive(true);
        // With timeScale at 0, deltaTime-driven play, this view's prompt timer and the buff
        // countdowns all stop.
        Time.timeScale = 0f;
    }
}
