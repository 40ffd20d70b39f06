using UnityEngine;

/// <summary>
/// Round result values; Null is zero and so the default.
/// </summary>
public enum SettleType
{
    Null,
    Win,
    Fail
}
