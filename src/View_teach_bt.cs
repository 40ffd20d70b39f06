/*
 * Drives a tutorial overlay that highlights one button at a time. SetTeach lifts the chosen button
 * under btP_teach and puts the hand marker above it. A click hides the overlay and may chain to
 * the next step, and OnDisable returns lifted buttons to their original parents. Those parents are
 * recorded only on the first SetTeach call.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class View_teach_bt : MonoBehaviour
{
    private static View_teach_bt _instance;

    public Transform btP_teach;
    public Transform shou;

    public Transform[] teach_bts;
    private Transform[] teach_bts_parent;
    private int btIndex;

    public static View_teach_bt Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;

        gameObject.SetActive(false);

        UGUIEventListener.Get(gameObject).onPointerClick += closeCallback;
    }

    /// <summary>
    /// Clicking the overlay background only advances when the highlighted button is inactive;
    /// otherwise the player must press the button itself.
    /// </summary>
    void closeCallback(PointerEventData p_data)
    {
        if (teach_bts[btIndex].gameObject.activeSelf)
        {
            return;
        }

        ClickCallback(null);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        for (int i = 0; i < teach_bts.Length; i++)
        {
            if (teach_bts[i].parent == btP_teach)
            {
                teach_bts[i].parent = teach_bts_parent[i];
            }
        }
    }

    public void SetTeach(int p_btIndex)
    {
        if (teach_bts_parent == null)
        {
            teach_bts_parent = new Transform[teach_bts.Length];
            for (int i = 0; i < teach_bts.Length; i++)
            {
                UGUIEventListener.Get(teach_bts[i].gameObject).onPointerClick += ClickCallback;

                teach_bts_parent[i] = teach_bts[i].transform.parent;
            }
        }

        btIndex = p_btIndex;

        gameObject.SetActive(true);

        for (int i = 0; i < teach_bts.Length; i++)
        {
            if (i == p_btIndex)
            {
                teach_bts[i].parent = btP_teach;
                // Assigning parent keeps the world position, so localPosition here is already
                // relative to btP_teach; the marker sits 150 units above it.
                shou.transform.localPosition = teach_bts[i].localPosition + new Vector3(0, 150, 0);
            }
        }
    }

    void ClickCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);

        // Deactivating above already ran OnDisable, so the button is back under its original
        // parent before SetTeach lifts the next one; steps 0, 2 and 4 chain to 1, 3 and 5, and any
        // other index just closes.
        switch (btIndex)
        {
            case 0:
                SetTeach(1);
                break;
            case 2:
                SetTeach(3);
                break;
            case 4:
                SetTeach(5);
                break;
        }
    }
}
