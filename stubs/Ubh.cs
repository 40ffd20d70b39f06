// Stand-in for the Uni Bullet Hell plug-in: shot controllers fire their shots in turn (again and again
// while looped), shots take bullets from a pool and send them along their up direction (homing shots'
// bullets steer to a target).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        public UbhBaseShot m_shotObj;
        public float m_afterDelay;
    }

    public List<ShotInfo> m_shotList = new List<ShotInfo>();
    public bool m_loop;

    private Coroutine _routine;

    public void StartShotRoutine()
    {
        StopShotRoutine();
        _routine = StartCoroutine(ShotRoutine());
    }

    public void StopShotRoutine()
    {
        if (_routine != null)
        {
            StopCoroutine(_routine);
            _routine = null;
        }
    }

    private IEnumerator ShotRoutine()
    {
        do
        {
            foreach (ShotInfo info in m_shotList)
            {
                info.m_shotObj.Shot();
                yield return new WaitForSeconds(info.m_afterDelay);
            }
        }
        while (m_loop);
    }
}

public class UbhBaseShot : MonoBehaviour
{
    public GameObject m_bulletPrefab;
    public float m_bulletSpeed = 10;
    public Vector3 bulletSize = Vector3.one;

    /// <summary>
    /// Fires one bullet per call, straight along the object's up axis, while the plug-in's shot
    /// types each fire their own bullet patterns.
    /// </summary>
    public virtual void Shot()
    {
        Fire(null);
    }

    protected void Fire(Transform p_target)
    {
        UbhBullet bullet = UbhObjectPool.instance.GetBullet(m_bulletPrefab, transform.position);
        bullet.transform.localScale = bulletSize;
        bullet.transform.rotation = transform.rotation;
        bullet.Fly(transform.up * m_bulletSpeed, p_target);
    }
}

public class UbhHomingShot : UbhBaseShot
{
    public Transform m_targetTransform;

    public override void Shot()
    {
        Fire(m_targetTransform);
    }
}

public class UbhBullet : MonoBehaviour
{
    public float m_desDistance;

    internal GameObject _prefab;
    private Vector3 _velocity;
    private Transform _target;
    private float _flown;

    internal void Fly(Vector3 p_velocity, Transform p_target)
    {
        _velocity = p_velocity;
        _target = p_target;
        _flown = 0;
    }

    private void Update()
    {
        if (_target && _target.gameObject.activeInHierarchy)
        {
            Vector3 to = _target.position - transform.position;
            to.z = 0;
            // Aims straight at the target every frame and keeps the same speed, while the
            // plug-in's homing bullets turn at a limited angle speed.
            _velocity = to.normalized * _velocity.magnitude;
        }
        Vector3 step = _velocity * Time.deltaTime;
        transform.position += step;
        _flown += step.magnitude;
        if (m_desDistance > 0 && _flown >= m_desDistance)
        {
            UbhObjectPool.instance.ReleaseBullet(this);
        }
    }
}

public class UbhObjectPool : MonoBehaviour
{
    private static UbhObjectPool _instance;
    private readonly List<UbhBullet> _bullets = new List<UbhBullet>();

    public static UbhObjectPool instance
    {
        get
        {
            if (!_instance)
            {
                _instance = new GameObject("UbhObjectPool").AddComponent<UbhObjectPool>();
            }
            return _instance;
        }
    }

    public UbhBullet GetBullet(GameObject p_prefab, Vector3 p_position)
    {
        UbhBullet bullet = _bullets.Find(b => b._prefab == p_prefab && !b.gameObject.activeSelf);
        if (bullet == null)
        {
            GameObject go = Instantiate(p_prefab, transform);
            bullet = go.GetComponent<UbhBullet>();
            if (bullet == null)
            {
                bullet = go.AddComponent<UbhBullet>();
            }
            bullet._prefab = p_prefab;
            go.transform.position = p_position;
            _bullets.Add(bullet);
            return bullet;
        }
        bullet.transform.position = p_position;
        bullet.gameObject.SetActive(true);
        return bullet;
    }

    public void ReleaseBullet(UbhBullet p_bullet, bool p_destroy = false)
    {
        if (p_destroy)
        {
            _bullets.Remove(p_bullet);
            Destroy(p_bullet.gameObject);
        }
        else
        {
            p_bullet.gameObject.SetActive(false);
        }
    }
}
