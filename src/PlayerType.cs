/*
 * Two player slots.
 */
using UnityEngine;

public enum PlayerType
{
    Player1,
    Player2,
}
