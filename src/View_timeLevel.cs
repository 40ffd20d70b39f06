/*
 * Panel whose only behaviour is hiding itself when its close button is clicked; the listener is
 * attached once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BigNumber;

public class View_timeLevel : MonoBehaviour
{
    public GameObject bt_close;

    void Start()
    {
        UGUIEventListener.Get(bt_close).onPointerClick += ClickCloseCallback;
    }

    void ClickCloseCallback(PointerEventData p_eventData)
    {
        this.gameObject.SetActive(false);
    }
}
