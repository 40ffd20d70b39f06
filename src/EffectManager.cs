/*
 * Shows pooled effect prefabs from Resources "Effect/<name>" at a position and hides them again after a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    private static EffectManager _instance;
    public static EffectManager Instance { get { return _instance; } }

    private const float SHOW_TIME = 1f;

    /// <summary>
    /// One free list per effect name; each object goes back to the list it was taken from.
    /// </summary>
    private Dictionary<string, List<GameObject>> _effectPools = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        _instance = this;
    }

    public void Play(string p_name, Vector3 p_pos)
    {
        List<GameObject> pool;
        if (!_effectPools.TryGetValue(p_name, out pool))
        {
            pool = new List<GameObject>();
            _effectPools.Add(p_name, pool);
        }

        GameObject effect;
        if (pool.Count > 0)
        {
            effect = pool[0];
            pool.RemoveAt(0);
        }
        else
        {
            // A new instance is made only when that name's list is empty, loaded from Resources
            // Effect/<name> and parented to the manager.
            effect = Instantiate(Resources.Load("Effect/" + p_name)) as GameObject;
            effect.transform.SetParent(transform);
        }
        effect.transform.position = p_pos;
        effect.SetActive(true);
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 an effect stays visible
        // past its second.
        StartCoroutine(Recycle(effect, pool));
    }

    IEnumerator Recycle(GameObject p_effect, List<GameObject> p_pool)
    {
        yield return new WaitForSeconds(SHOW_TIME);
        p_effect.SetActive(false);
        p_pool.Add(p_effect);
    }
}
