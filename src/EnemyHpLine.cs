/*
 * Draws a line between two enemies for as long as both have hp above zero, both GameObjects are
 * active and they stay closer than _hpDistance; otherwise it returns itself to EnemyManager's hp
 * line pool.
 */
using UnityEngine;

public class EnemyHpLine : MonoBehaviour
{
    private LineRenderer _line;
    private Transform _pointA;
    private Transform _pointB;
    private Enemy _enemyA;
    private Enemy _enemyB;
    private float _hpDistance = 4f;

    public void Set(Transform p_pointA, Transform p_pointB, float p_distance)
    {
        if (_line == null)
        {
            _line = transform.GetComponent<LineRenderer>();
        }

        _pointA = p_pointA;
        _pointB = p_pointB;
        // Both points must carry an Enemy component, because Update reads hp from each one every
        // frame.
        _enemyA = _pointA.GetComponent<Enemy>();
        _enemyB = _pointB.GetComponent<Enemy>();
        _hpDistance = p_distance;
    }

    void Update()
    {
        if (_pointA != null)
        {
            if (_enemyA.hp > 0 && _enemyB.hp > 0 && _enemyA.gameObject.activeSelf && _enemyB.gameObject.activeSelf)
            {
                if (Vector3.Distance(_pointA.position, _pointB.position) < _hpDistance)
                {
                    _line.SetPosition(0, _pointA.position);
                    _line.SetPosition(1, _pointB.position);
                }
                else
                {
                    Recycle();
                }
            }
            else
            {
                Recycle();
            }
        }
    }

    void Recycle()
    {
        // Clearing the points stops Update from acting again before the pool deactivates this
        // object.
        _pointA = null;
        _pointB = null;
        EnemyManager.Instance.RecycleHpLine(this);
    }
}
