/*
 * Moves a plane to the place each menu state wants it: the main view, the plane view, the weapon
 * view (higher with more property rows, above the growing panel), off the top at a level's end,
 * or back below the screen.
 */
using UnityEngine;

public class PlayerUIAnimation : MonoBehaviour
{
    public static Vector3 POSITION_PLAYER_INIT = new Vector3(0f, -12f, 0f);

    // Indexed by PlayerUIAnimationType: normal, ui01, ui02 (3 rows), ui03 (2 rows), ui04 (1 row), end, init.
    private static readonly Vector3[] POSITIONS =
    {
        new Vector3(0f, -3f, 0f),
        new Vector3(0f, 1f, 0f),
        new Vector3(0f, 2f, 0f),
        new Vector3(0f, 1f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 12f, 0f),
        POSITION_PLAYER_INIT
    };

    public void SetAnimation(PlayerUIAnimationType p_type)
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", POSITIONS[(int)p_type], "time", 0.5f));
    }

    public void SetInitPosition()
    {
        transform.position = POSITIONS[(int)PlayerUIAnimationType.normal];
    }
}
