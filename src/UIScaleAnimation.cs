/*
 * Each time the object is enabled, SetScale snaps it to the small size and tweens it back to unit
 * scale using the configured easing and duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScaleAnimation : MonoBehaviour
{
    public iTween.EaseType easyType = iTween.EaseType.easeOutBounce;
    public float time = 0.2f;
    public Vector3 size = new Vector3(0.1f, 0.1f, 0.1f);

    private void OnEnable()
    {
        SetScale();
    }

    public void SetScale()
    {
        transform.localScale = size;

        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", time, "easeType", easyType, "onComplete", "DisplayFinish"));
    }

    void DisplayFinish()
    {
    }
}
