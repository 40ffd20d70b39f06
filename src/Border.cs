/*
 * Returns a bullet to UbhObjectPool when a collider whose object name contains "EnemyBullet" or
 * Enemy.NAME_PLAYER_BULLET enters this 2D trigger.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    private Transform _tempColliderTransform;

    void OnTriggerEnter2D(Collider2D c)
    {
        _tempColliderTransform = c.transform;

        string name = _tempColliderTransform.name;

        if (name.Contains("EnemyBullet") || name.Contains(Enemy.NAME_PLAYER_BULLET))
        {
            // The search starts at the parent, so a bullet found there or higher up is released
            // whatever its m_desDistance is; the collider's own object is only searched as a
            // fallback.
            UbhBullet bullet = _tempColliderTransform.parent.GetComponentInParent<UbhBullet>();
            if (bullet != null)
            {
                UbhObjectPool.instance.ReleaseBullet(bullet, false);
            }
            else
            {
                bullet = _tempColliderTransform.GetComponentInParent<UbhBullet>();
                if (bullet != null && bullet.m_desDistance == 0)
                {
                    UbhObjectPool.instance.ReleaseBullet(bullet, false);
                }
            }
        }
        _tempColliderTransform = null;
    }


}
