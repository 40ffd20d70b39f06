/*
 * Relays the 2D trigger enter and exit events of its object; Get adds it to an object or returns the one there.
 */
using System;
using UnityEngine;

public class Trigger2DEventListener : MonoBehaviour
{
    public Action<Collider2D> mTriggerEnter;
    public Action<Collider2D> mTriggerExit;

    public static Trigger2DEventListener Get(GameObject p_go)
    {
        Trigger2DEventListener listener = p_go.GetComponent<Trigger2DEventListener>();
        if (listener == null)
        {
            listener = p_go.AddComponent<Trigger2DEventListener>();
        }
        return listener;
    }

    void OnTriggerEnter2D(Collider2D p_other)
    {
        if (mTriggerEnter != null)
        {
            mTriggerEnter(p_other);
        }
    }

    void OnTriggerExit2D(Collider2D p_other)
    {
        if (mTriggerExit != null)
        {
            mTriggerExit(p_other);
        }
    }
}
