/*
 * Ten weapon kinds, WuQI01 through WuQI10, valued 0 to 9.
 */
using UnityEngine;

public enum WuQiType
{
    WuQI01,
    WuQI02,
    WuQI03,
    WuQI04,
    WuQI05,
    WuQI06,
    WuQI07,
    WuQI08,
    WuQI09,
    WuQI10
}
