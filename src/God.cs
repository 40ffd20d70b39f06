/*
 * The scene's root service: loads the tables, knows the visible world's corners and the border
 * names, runs a kill's hit-stop and camera-shake flag, formats big numbers, reads the string table
 * in the chosen language and starts the cash activity on the first launch.
 */
using System.Collections;
using UnityEngine;
using WelneLor;
using BigNumber;

public class God : MonoBehaviour
{
    private static God _instance;
    public static God Instance { get { return _instance; } }

    public Language language = Language.english;
    public string BORDER_LEFT = "Border_left", BORDER_RIGHT = "Border_right", BORDER_UP = "Border_up", BORDER_DOWN = "Border_down";
    public Vector3 MIN_WORLD, MAX_WORLD;
    public bool shakeing;

    private float _shakeTime;
    private readonly string[] _units = { "K", "M", "B", "T" };

    void Awake()
    {
        _instance = this;
        ConfigLoadManager.LoadLocalConfig();
        MIN_WORLD = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        MAX_WORLD = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        MIN_WORLD.z = 0f;
        MAX_WORLD.z = 0f;
    }

    void Start()
    {
        GameData data = GameDataManager.Instance.gameData;
        if (data.ACTIVITE_ENDTIME_MONEY == System.DateTime.MinValue)
        {
            data.ACTIVITE_ENDTIME_MONEY = System.DateTime.Now.AddHours(24);
            data.ACTIVITE_MONEY_STATE = true;
            GameDataManager.Instance.Save();
        }
    }

    void Update()
    {
        if (shakeing)
        {
            _shakeTime += Time.unscaledDeltaTime;
            if (_shakeTime >= 0.1f)
            {
                shakeing = false;
                _shakeTime = 0f;
            }
        }
    }

    public void PauseAnimation()
    {
        StartCoroutine(IEPauseAnimation());
    }

    IEnumerator IEPauseAnimation()
    {
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(0.05f);
        // A view that stopped time meanwhile (settings, revive, teach page) keeps it stopped.
        if (!UIMananger.Instance.view_set.activeSelf && !UIMananger.Instance.view_revive.activeSelf && !UIMananger.Instance.view_teach.activeSelf)
        {
            Time.timeScale = 1f;
        }
    }

    public string BigIntToString(BigInteger p_value)
    {
        BigInteger hundredths = p_value * 100;
        int unit = -1;
        while (unit < _units.Length - 1 && hundredths >= 100000)
        {
            hundredths = hundredths / 1000;
            unit++;
        }
        if (unit < 0)
        {
            return p_value.ToString();
        }
        string digits = hundredths.ToString();
        string decimals = digits.Substring(digits.Length - 2).TrimEnd('0');
        return digits.Substring(0, digits.Length - 2) + (decimals.Length > 0 ? "." + decimals : "") + _units[unit];
    }

    public string GetString(int p_id)
    {
        StringConfig row = ConfigLoadManager.stringConfig.GetData(p_id);
        return language == Language.chinese ? row.chinese : row.english;
    }
}
