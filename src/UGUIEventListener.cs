/*
 * Relays pointer clicks on its object to onPointerClick; Get adds it to an object or returns the one there.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIEventListener : MonoBehaviour, IPointerClickHandler
{
    public Action<PointerEventData> onPointerClick;

    public static UGUIEventListener Get(GameObject p_go)
    {
        UGUIEventListener listener = p_go.GetComponent<UGUIEventListener>();
        if (listener == null)
        {
            listener = p_go.AddComponent<UGUIEventListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData p_eventData)
    {
        if (onPointerClick != null)
        {
            onPointerClick(p_eventData);
        }
    }
}
