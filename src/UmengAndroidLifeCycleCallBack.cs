/*
 * Forwards Unity's app pause, resume and quit events to Umeng Analytics.
 */
using Umeng;
using UnityEngine;


public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{

    void Awake()
    {
        // Survives scene loads so later pause and quit events still reach Analytics.
        DontDestroyOnLoad(transform.gameObject);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume();
        }

    }

    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
