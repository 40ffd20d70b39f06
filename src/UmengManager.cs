/*
 * Reports level starts, wins and losses to Umeng's game analytics.
 */
using Umeng;
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    private static UmengManager _instance;
    public static UmengManager Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Each call sends the level number as decimal text, so a level's start, finish and fail
    /// reports share the same name.
    /// </summary>
    public void StartLevel(int p_level)
    {
        GA.StartLevel(p_level.ToString());
    }

    public void FinishLevel(int p_level)
    {
        GA.FinishLevel(p_level.ToString());
    }

    public void FailLevel(int p_level)
    {
        GA.FailLevel(p_level.ToString());
    }
}
