/*
 * Sets a child Image's sprite from a weapon type, loading sprites from Resources under Image/ and
 * caching them in a static dictionary shared by every icon, so each type is loaded at most once
 * per run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WuQiIcon : MonoBehaviour
{
    private static Dictionary<int, Sprite> _iconCache = new Dictionary<int, Sprite>();

    private Image _icon;

    public void SetIcon(WuQiType p_type)
    {
        if (_icon == null)
        {
            // GetComponentInChildren also checks this object itself; the found Image is kept so
            // later calls skip the search.
            _icon = transform.GetComponentInChildren<Image>();
        }

        // Without an Image the call does nothing and no sprite is loaded.
        if (_icon != null)
        {
            if (!_iconCache.ContainsKey((int)p_type))
            {
                string t_resName = string.Empty;
                // Types WuQI01 to WuQI10 map to names f1 to f10, e.g. WuQI03 loads Image/f3.
                switch (p_type)
                {
                    case WuQiType.WuQI01:
                        t_resName = "f1";
                        break;
                    case WuQiType.WuQI02:
                        t_resName = "f2";
                        break;
                    case WuQiType.WuQI03:
                        t_resName = "f3";
                        break;
                    case WuQiType.WuQI04:
                        t_resName = "f4";
                        break;
                    case WuQiType.WuQI05:
                        t_resName = "f5";
                        break;
                    case WuQiType.WuQI06:
                        t_resName = "f6";
                        break;
                    case WuQiType.WuQI07:
                        t_resName = "f7";
                        break;
                    case WuQiType.WuQI08:
                        t_resName = "f8";
                        break;
                    case WuQiType.WuQI09:
                        t_resName = "f9";
                        break;
                    case WuQiType.WuQI10:
                        t_resName = "f10";
                        break;
                }

                // The cache key is the enum's integer value, matching the lookup below.
                _iconCache.Add((int)p_type, Resources.Load("Image/" + t_resName, typeof(Sprite)) as Sprite);
            }

            _icon.sprite = _iconCache[(int)p_type];
        }
    }
}
