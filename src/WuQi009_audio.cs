/*
 * Plays a sound and a burst effect on disable, gated on visibility; the MeshRenderer added at
 * Start lets Unity send the invisibility callback.
 */
using UnityEngine;

public class WuQi009_audio : MonoBehaviour
{

    private bool _visible = true;

    void Start()
    {
        if (gameObject.GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
    }

    void OnEnable()
    {
        // Only re-enabling restores the flag; coming back into view does not.
        _visible = true;
    }

    void OnBecameInvisible()
    {
        _visible = false;
    }

    void OnDisable()
    {
        if (_visible)
        {
            AudioManager.Instance.Play("Sound_LightningExplosion");
            EffectManager.Instance.Play("LightningExplosionBlue", transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0, 0.4f), 0));
        }
    }

    void Update()
    {

    }
}
