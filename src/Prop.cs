/*
 * A pick-up: drifts in a random direction, bounces inside the visible world and is gone after a
 * few seconds; touching the player's body picks it up.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
    public PropType type;

    private float _speed = 2f;
    private float _lifeTime = 8f;
    private float _time;
    private Vector3 _direction;

    /// <summary>
    /// Call this on every reuse: it restarts the 8-second life and picks a unit direction, so the
    /// speed is 2 units per second whatever the angle.
    /// </summary>
    public void Play()
    {
        _time = 0f;
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        _direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
    }

    void Update()
    {
        _time += Time.deltaTime;
        if (_time >= _lifeTime)
        {
            PropManager.Instance.Recycle(this);
            return;
        }
        // Setting the sign instead of flipping it keeps a prop that is past an edge heading back
        // inside, even if it stays outside for several frames.
        if (transform.position.x < God.Instance.MIN_WORLD.x)
        {
            _direction.x = Mathf.Abs(_direction.x);
        }
        if (transform.position.x > God.Instance.MAX_WORLD.x)
        {
            _direction.x = -Mathf.Abs(_direction.x);
        }
        if (transform.position.y < God.Instance.MIN_WORLD.y)
        {
            _direction.y = Mathf.Abs(_direction.y);
        }
        if (transform.position.y > God.Instance.MAX_WORLD.y)
        {
            _direction.y = -Mathf.Abs(_direction.y);
        }
        transform.Translate(_direction * _speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D p_other)
    {
        if (!p_other.name.Contains("PlayerBody"))
        {
            return;
        }
        switch (type)
        {
            case PropType.Box:
                LevelManager.Instance.AddBox();
                break;
            case PropType.Money:
                // Random.Range with ints excludes 10, so this replaces, not adds to, the money
                // with 0.01 to 0.09.
                LevelManager.Instance.get_money_count = Random.Range(1, 10) / 100f;
                break;
            default:
                PropManager.Instance.GetProp(type);
                break;
        }
        AudioManager.Instance.Play("Prop");
        // Every pickup is recycled, whatever its type.
        PropManager.Instance.Recycle(this);
    }
}
