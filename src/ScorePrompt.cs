/*
 * Floating score label: Set shows "$" and the score at a position and moves it by a random offset
 * over 0.5 seconds. iTween callbacks then fade its alpha from 1 to 0 over 1 second, and finally
 * the label hides itself and returns to ScorePromptMgr's pool.
 */
using UnityEngine;
using TMPro;

public class ScorePrompt : MonoBehaviour
{
    private TextMeshPro _text;

    private float _dis_min = 1;
    private float _dis_max = 3;

    public void Set(Vector3 p_pos, int p_score)
    {
        if (_text == null)
        {
            _text = GetComponent<TextMeshPro>();
        }
        gameObject.SetActive(true);
        _text.alpha = 1;
        _text.text = "$" + p_score;
        transform.position = p_pos;

        // Each coin flip (values 51 to 99 of 0 to 99, 49 in 100) negates a stored bound, and the
        // sign carries over into later Set calls; with min −1 and max 3, each axis gets an offset
        // between −1 and 3.
        if (UnityEngine.Random.Range(0, 100) > 50) { _dis_min *= -1; }
        if (UnityEngine.Random.Range(0, 100) > 50) { _dis_max *= -1; }
        Vector3 offset = new Vector3(UnityEngine.Random.Range(_dis_min, _dis_max), UnityEngine.Random.Range(_dis_min, _dis_max), UnityEngine.Random.Range(_dis_min, _dis_max));

        iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + offset, "islocal", true, "time", 0.5f, "oncomplete", "OnDoneMove", "oncompletetarget", gameObject));
    }

    private void OnDoneMove()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1, "onupdate", "OnFadeUpdate", "oncomplete", "OnFadeToComplete"));
    }

    private void OnFadeUpdate(object p_value)
    {
        _text.alpha = (float)p_value;
    }

    private void OnFadeToComplete()
    {
        gameObject.SetActive(false);
        ScorePromptMgr.Instance.Recycle(this);
    }
}
