using UnityEngine;

/// <summary>
/// Numbering starts at 1, so the default value 0 names neither position.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
