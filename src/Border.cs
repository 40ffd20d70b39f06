using UnityEngine;

public class Border : MonoBehaviour
{
    private Transform _tempColliderTransform;

    void OnTriggerEnter2D(Collider2D c)
    {
        _tempColliderTransform = c.transform;

        string name = _tempColliderTransform.name;

        if (name.Contains("EnemyBullet") || name.Contains("PlayerBullet"))
        {
            UbhBullet _enemyBullet = _tempColliderTransform.parent.GetComponentInParent<UbhBullet>();
            if (_enemyBullet != null)
            {
                UbhObjectPool.instance.ReleaseBullet(_enemyBullet, false);
            }
            else
            {
                _enemyBullet = _tempColliderTransform.GetComponentInParent<UbhBullet>();
                if (_enemyBullet != null && _enemyBullet.m_desDistance == 0)
                {
                    UbhObjectPool.instance.ReleaseBullet(_enemyBullet, false);
                }
            }
        }
        _tempColliderTransform = null;
    }


}
