/*
 * An upgrade button: shows its price and calls back on click, or shows the max state and ignores clicks.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button_upgrade : MonoBehaviour, IPointerClickHandler
{
    public Text text_price;
    public GameObject obj_max;

    private Action _callback;
    private int _highNum = 1;

    public void SetCallback(Action p_callback)
    {
        _callback = p_callback;
    }

    /// <summary>
    /// p_highNum 1: can upgrade for p_price; 2: at the highest level.
    /// </summary>
    public void Set(int p_highNum, BigNumber.BigInteger p_price)
    {
        _highNum = p_highNum;
        text_price.text = God.Instance.BigIntToString(p_price);
        text_price.gameObject.SetActive(p_highNum == 1);
        obj_max.SetActive(p_highNum == 2);
    }

    public void OnPointerClick(PointerEventData p_eventData)
    {
        if (_highNum == 1 && _callback != null)
        {
            _callback();
        }
    }
}
