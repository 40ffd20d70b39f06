/*
 * Plays a sound and a burst effect when the object is disabled, unless its renderer left all
 * cameras' view since the last enable.
 */
using UnityEngine;

public class WuQi008_audio : MonoBehaviour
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
            AudioManager.Instance.Play("Sound_powerCharmboom");
            // The burst lands within 0.2 sideways and up to 0.4 above the object.
            EffectManager.Instance.Play ("PowerupActivateGreen", transform.position + new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (0, 0.4f), 0));
        }
    }

    void Update()
    {

    }
}
