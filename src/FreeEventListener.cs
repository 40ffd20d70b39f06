/*
 * Holds one multicast delegate per callback signature, so a field on another object can fan a
 * notification out to any number of subscribers. Each SendEvent overload invokes only the
 * listeners registered with the matching signature, and does nothing when there are none.
 */
using UnityEngine;

public class FreeEventListener
{
    private System.Action _listeners = null;
    private System.Action<string> _listeners_string = null;
    private System.Action<int> _listeners_int = null;
    private System.Action<long, int> _listeners_long_int = null;
    private System.Action<long, string> _listeners_long_string = null;

    public void SendEvent()
    {
        if (_listeners != null)
        {
            _listeners();
        }
    }

    /// <summary>
    /// With p_init left true, adding a listener immediately fires the parameterless event, which
    /// calls every listener already added as well as the new one.
    /// </summary>
    public void AddListener(System.Action p_action, bool p_init = true)
    {
        _listeners += p_action;
        if (p_init)
        {
            SendEvent();
        }
    }

    public void RemoveListener(System.Action p_action)
    {
        // Removing a delegate that was never added leaves the list unchanged.
        _listeners -= p_action;
    }

    public void SendEvent(string p_string)
    {
        if (_listeners_string != null)
        {
            _listeners_string(p_string);
        }
    }

    /// <summary>
    /// Unlike the parameterless overload, the typed AddListener overloads do not fire on
    /// registration.
    /// </summary>
    public void AddListener(System.Action<string> p_action)
    {
        _listeners_string += p_action;
    }

    public void RemoveListener(System.Action<string> p_action)
    {
        _listeners_string -= p_action;
    }

    public void SendEvent(int p_int)
    {
        if (_listeners_int != null)
        {
            _listeners_int(p_int);
        }
    }

    public void AddListener(System.Action<int> p_action)
    {
        _listeners_int += p_action;
    }

    public void RemoveListener(System.Action<int> p_action)
    {
        _listeners_int -= p_action;
    }

    public void SendEvent(long p_long, int p_int)
    {
        if (_listeners_long_int != null)
        {
            _listeners_long_int(p_long, p_int);
        }
    }

    public void AddListener(System.Action<long, int> p_action)
    {
        _listeners_long_int += p_action;
    }

    public void RemoveListener(System.Action<long, int> p_action)
    {
        _listeners_long_int -= p_action;
    }

    public void SendEvent(long p_long, string p_str)
    {
        if (_listeners_long_string != null)
        {
            _listeners_long_string(p_long, p_str);
        }
    }

    public void AddListener(System.Action<long, string> p_action)
    {
        _listeners_long_string += p_action;
    }

    public void RemoveListener(System.Action<long, string> p_action)
    {
        _listeners_long_string -= p_action;
    }

    /// <summary>
    /// Drops every subscriber of every signature; later SendEvent calls do nothing until listeners
    /// are added again.
    /// </summary>
    public void Clear()
    {
        _listeners = null;
        _listeners_string = null;
        _listeners_int = null;
        _listeners_long_string = null;
        _listeners_long_int = null;
    }
}
