/*
 * Pools ScorePrompt labels. The pool starts with the scene-assigned scoreP_cache entries; Play
 * takes the first pooled label, or instantiates the TextPrompt resource when the pool is empty,
 * and labels rejoin the pool through Recycle when their fade finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScorePromptMgr : MonoBehaviour
{
    private static ScorePromptMgr _instance;
    public static ScorePromptMgr Instance { get { return _instance; } }

    public ScorePrompt[] scoreP_cache;

    private GameObject _tempEffectObject;
    private ScorePrompt _tempEffect;

    private List<ScorePrompt> _effectPool = new List<ScorePrompt>();

    private void Awake()
    {
        _instance = this;
        for (int i = 0; i < scoreP_cache.Length; i++)
        {
            _effectPool.Add(scoreP_cache[i]);
        }
    }

    public void Play(Vector3 p_pos, int p_score)
    {
        if (_effectPool.Count <= 0)
        {
            // A newly instantiated label is not added to the pool here; it joins only when it
            // recycles itself after its animation.
            _tempEffectObject = Instantiate(Resources.Load("TextPrompt")) as GameObject;
            _tempEffectObject.transform.position = p_pos;
            _tempEffectObject.transform.parent = transform;
            _tempEffect = _tempEffectObject.AddComponent<ScorePrompt>();
            _tempEffect.Set(p_pos, p_score);
            _tempEffect = null;
            _tempEffectObject = null;
        }
        else
        {
            // Taking from the front while Recycle adds to the back reuses labels first-in,
            // first-out.
            _tempEffect = _effectPool[0];
            _effectPool.RemoveAt(0);
            _tempEffect.transform.position = p_pos;
            _tempEffect.Set(p_pos, p_score);
            _tempEffect = null;
        }
    }

    public void Recycle(ScorePrompt p_effect)
    {
        _effectPool.Add(p_effect);
    }
}
