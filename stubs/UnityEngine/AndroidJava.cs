// Stand-in for Unity's Android Java bridge: there is no device, so each Call logs its method and arguments.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string p_field)
        {
            return (T)(object)new AndroidJavaObject();
        }

        public void Call(string p_method, params object[] p_args)
        {
            Debug.Log(("AndroidJavaObject.Call " + p_method + " " + string.Join(" ", p_args)).TrimEnd());
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string p_className)
        {
        }
    }
}
