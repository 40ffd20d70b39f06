/*
 * Shows a reward popup for gold, boxes or a weapon, reached through the static Instance. Each Set
 * method activates the root, whose OnEnable hides all four sub-panels, then turns on only that
 * reward's panel. Set plays a box-opening coroutine before revealing the weapon. A click closes
 * the popup once the weapon or goods panel shows.
 */
using System.Collections;
using System.Collections.Generic;

using BigNumber;
using BigNumber.RawMath;

using WelneLor;
using WelneLor.Utility;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class View_getWuQi : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance is null until that has run.
    /// </summary>
    private static View_getWuQi _instance;
    public static View_getWuQi Instance {
        get {
            return _instance;
        }
    }

    public GameObject obj_wuQi;
    public GameObject obj_box;
    public GameObject obj_goods;
    public GameObject obj_star;

    public Animator boxAnimator;

    public WuQiIcon icon;
    public GameObject[] stars;

    public Image icon_goods;
    public Text count_goods;

    #region MonoBehaviour methods
    // Use this for initialization
    void Awake()
    {
        _instance = this;

        gameObject.SetActive(false);
        UGUIEventListener.Get(this.gameObject).onPointerClick += ClickCallback;
    }

    void OnEnable()
    {
        obj_goods.SetActive(false);
        obj_box.SetActive(false);
        obj_wuQi.SetActive(false);
        obj_star.SetActive(false);
    }
    #endregion

    public void Set_gold(BigInteger p_count)
    {
        AudioManager.Instance.Play("Sound_open");

        // Activating the root runs OnEnable, which hides every sub-panel, so the goods panel must
        // be turned on after this line.
        gameObject.SetActive(true);
        obj_goods.SetActive(true);
        count_goods.text = "x" + God.Instance.BigIntToString(p_count);
        icon_goods.sprite = Resources.Load("Image/jinbi", typeof(Sprite)) as Sprite;
    }

    public void Set_box(int p_count, bool star3 = false)
    {
        AudioManager.Instance.Play("Sound_open");

        gameObject.SetActive(true);
        obj_goods.SetActive(true);
        obj_star.SetActive(star3);
        count_goods.text = "x" + p_count;
        icon_goods.sprite = Resources.Load("Image/xiangzi", typeof(Sprite)) as Sprite;
    }

    public void Set_fuWuQi(FuWuQiProperty p_data)
    {
        AudioManager.Instance.Play("Sound_open");

        gameObject.SetActive(true);
        obj_wuQi.SetActive(true);
        for (int i = 0; i < stars.Length; i++)
        {
            // Lights only the star at index hasProperty.Length - 1: three properties light star 2,
            // and an empty array matches none.
            stars[i].SetActive(i == p_data.hasProperty.Length - 1);
        }
        icon.SetIcon((WuQiType)p_data.PROPERTY_TYPE);
    }

    public void Set(FuWuQiProperty p_data)
    {
        AudioManager.Instance.Play("Sound_open");

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i == p_data.hasProperty.Length - 1);
        }

        // The root must be active before StartCoroutine, since a coroutine cannot start on an
        // inactive object.
        gameObject.SetActive(true);
        icon.SetIcon((WuQiType)p_data.PROPERTY_TYPE);

        obj_box.SetActive(true);
        obj_wuQi.SetActive(false);
        StartCoroutine(Animation());
    }

    /// <summary>
    /// Three ticks 0.8 s apart give about 2.4 s of box animation before the weapon replaces the
    /// box.
    /// </summary>
    IEnumerator Animation()
    {
        boxAnimator.Play("box_open");

        AudioManager.Instance.Play("zbloading");
        yield return new WaitForSeconds(0.8f);
        AudioManager.Instance.Play("zbloading");
        yield return new WaitForSeconds(0.8f);
        AudioManager.Instance.Play("zbloading");
        yield return new WaitForSeconds(0.8f);
        AudioManager.Instance.Play("Sound_open");
        obj_box.SetActive(false);
        obj_wuQi.SetActive(true);
    }

    void ClickCallback(PointerEventData p_eventData)
    {
        // While only the box shows, clicks are ignored, so the sequence cannot be cut short.
        if (obj_wuQi.activeSelf || obj_goods.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
