// Stand-in for the AppsFlyer attribution SDK: each call only logs itself.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string p_key)
    {
        Debug.Log("AppsFlyer.setAppsFlyerKey " + p_key);
    }

    public static void setAppID(string p_appId)
    {
        Debug.Log("AppsFlyer.setAppID " + p_appId);
    }

    public static void init(string p_key, string p_callbackObject)
    {
        Debug.Log("AppsFlyer.init " + p_key + " " + p_callbackObject);
    }

    /// <summary>
    /// Only logs in this stub; the real SDK sends conversion data back to the named object, and
    /// here nothing comes back.
    /// </summary>
    public static void loadConversionData(string p_callbackObject)
    {
        Debug.Log("AppsFlyer.loadConversionData " + p_callbackObject);
    }

    public static void trackRichEvent(string p_eventName, Dictionary<string, string> p_values)
    {
        Debug.Log("AppsFlyer.trackRichEvent " + p_eventName + " " + string.Join(" ", p_values.Select(p => p.Key + "=" + p.Value)));
    }
}
