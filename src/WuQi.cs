/*
 * Abstract weapon base: subclasses implement WuQiActive, and Update eases the weapon toward
 * followtarget each frame by a clamped lerp factor of 50 times deltaTime.
 */
using UnityEngine;

public abstract class WuQi : MonoBehaviour
{
    private float _speed = 50f;
    protected float _fireCD = 1;

    protected bool activeState = false;
    public Transform followtarget; // 这个武器要跟随的目标

    public abstract void WuQiActive(bool p_active);

    protected void Update()
    {
        if (followtarget != null)
        {
            transform.position = Vector3.Lerp(transform.position, followtarget.position, _speed * Time.deltaTime);
        }
    }
}
