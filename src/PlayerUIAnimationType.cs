/*
 * Player UI animation states; normal is 0 and the default, init is 6.
 */
using UnityEngine;

public enum PlayerUIAnimationType
{
    normal,
    ui01,
    ui02,
    ui03,
    ui04,
    end,
    init
}
