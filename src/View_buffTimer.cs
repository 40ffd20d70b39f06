/*
 * Shows each running buff with its 10-second countdown (game time); a repeat pickup restarts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class View_buffTimer : MonoBehaviour
{
    private static View_buffTimer _instance;
    public static View_buffTimer Instance { get { return _instance; } }

    public GameObject[] buffs;
    public Text[] texts;

    /// <summary>
    /// The countdowns are indexed by PropType value. There are 8 slots, so buffs and texts must not
    /// have more than 8 entries.
    /// </summary>
    private float[] _times = new float[8];

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        for (int i = 0; i < buffs.Length; i++)
        {
            _times[i] = 0f;
            buffs[i].SetActive(false);
        }
    }

    public void AddBuff(PropType p_type)
    {
        if (p_type == PropType.Box || p_type == PropType.Money)
        {
            return;
        }
        // A repeat pickup sets the time back to 10 instead of adding to it.
        _times[(int)p_type] = 10f;
        buffs[(int)p_type].SetActive(true);
        texts[(int)p_type].text = "10";
    }

    void Update()
    {
        for (int i = 0; i < buffs.Length; i++)
        {
            if (_times[i] > 0f)
            {
                // Time.deltaTime is scaled, so countdowns stop while time is stopped.
                _times[i] -= Time.deltaTime;
                // CeilToInt shows 9.3 s as "10" and 0.2 s as "1". The buff hides as soon as the
                // time reaches 0.
                texts[i].text = Mathf.CeilToInt(_times[i]).ToString();
                if (_times[i] <= 0f)
                {
                    buffs[i].SetActive(false);
                }
            }
        }
    }
}
