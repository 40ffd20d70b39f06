/*
 * Tutorial page singleton: SetTeach shows the page for one step and halts game time 0.2 s after it
 * appears. The button writes the level's tutorial key in PlayerPrefs, hides the page, hands steps
 * 0 and 4 to the button-highlight tutorial at its steps 0 and 2, and can open the revive view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class View_teach : MonoBehaviour
{
    private static View_teach _instance;
    public GameObject bt;
    public GameObject[] teachs;

    private int _index;
    private bool _revive;

    public static View_teach Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        gameObject.SetActive(false);

        UGUIEventListener.Get(bt).onPointerClick += ClickCallback;
    }

    void OnEnable()
    {
        Invoke("timeStop", 0.2f);
    }

    void timeStop()
    {
        Time.timeScale = 0.0f;
    }

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }

    public void SetTeach(int p_lv, bool p_revive = false)
    {
        _revive = p_revive;

        _index = p_lv;

        gameObject.SetActive(true);

        for (int i = 0; i < teachs.Length; i++)
        {
            teachs[i].SetActive(i == p_lv);
        }
    }

    void ClickCallback(PointerEventData p_eventData)
    {
        PlayerPrefs.SetInt("teach" + GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT, 0);

        // Hiding first runs OnDisable, which resets time scale to 1 before the next tutorial or
        // the revive view, which pauses again, is shown.
        gameObject.SetActive(false);

        switch (_index)
        {
            case 0:
                View_teach_bt.Instance.SetTeach(0);
                break;
            case 4:
                View_teach_bt.Instance.SetTeach(2);
                break;
        }
        if (_revive)
        {
            UIMananger.Instance.view_revive.SetActive(true);
        }
    }
}
