/*
 * Base for behaviours that call a named Java method on the current Android activity through
 * UnityPlayer.currentActivity; it works only on Android.
 */
using UnityEngine;

public class MonoBehaviourBase : MonoBehaviour
{
    protected void CSharpToJava(string p_method, params object[] p_objs)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call(p_method, p_objs);
        }
    }
}
