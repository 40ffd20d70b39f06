/*
 * Reapplies the inspector radius to the object's CircleCollider2D each time the object is enabled,
 * caching the collider on first use.
 */
using UnityEngine;

public class RadiusReset : MonoBehaviour
{
    private CircleCollider2D _circleCollider2D;
    public float radius;
    private void OnEnable()
    {
        if (_circleCollider2D == null)
        {
            _circleCollider2D = transform.GetComponent<CircleCollider2D>();
        }
        _circleCollider2D.radius = radius;
    }
    private void Update()
    {

    }

}
