/*
 * Two player slots; the trailing comma after Player2 adds no member.
 */
using UnityEngine;

public enum PlayerType
{
    Player1,
    Player2,
}
