/*
 * Scroller cell for one secondary weapon. SetData fills stars, selection state, icon and the new
 * badge from shared game data, and a toggle click clears the badge and reports the cell to the
 * caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System;

using Common;

public class WuQiCellView : EnhancedScrollerCellView
{
    private Action<int> _event_click;

    public Toggle_Self toggle;
    public WuQiIcon icon;
    public GameObject newTag;

    public GameObject[] stars;

    void Start()
    {
        toggle.toggleClickEvent.AddListener(onClick);
    }

    private bool _onCache = false;
    private int _dataIndex_cache;

    void onClick()
    {
        // Clicking a weapon marks it seen by removing it from the shared new pool and hiding its
        // badge.
        if (GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Contains(_dataIndex_cache))
        {
            newTag.SetActive(false);

            GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Remove(_dataIndex_cache);
        }

        if (_event_click != null)
        {
            _event_click(dataIndex);
        }
    }

    public void SetData(int p_dataIndex, ToggleGroup p_group, FuWuQiProperty p_data, Action<int> p_event)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Star i is shown only when i is below the number of hasProperty entries, e.g. 2
            // entries light stars 0 and 1.
            stars[i].SetActive(i < p_data.hasProperty.Length);
        }

        _dataIndex_cache = p_dataIndex;

        toggle.isOn = GameDataManager.Instance.gameData.FUWUQI_ID == p_dataIndex;

        toggle.group = p_group;

        icon.SetIcon((WuQiType)p_data.PROPERTY_TYPE);

        newTag.SetActive(GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Contains(p_dataIndex));

        _event_click = p_event;
    }
}
