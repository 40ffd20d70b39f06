/*
 * Twelve enemy kinds; Null is first, so it is the default value.
 */
using UnityEngine;

public enum EnemyType
{
    Null,
    Enemy01,
    Enemy02,
    Enemy03,
    Enemy04,
    Enemy05,
    Enemy06,
    Enemy07,
    Enemy08,
    Enemy09,
    Enemy10,
    Enemy11,
    Enemy12
}
