/*
 * Plays an AudioSource once and hands itself back to AudioManager after the clip's length has
 * passed.
 */
using UnityEngine;

/// <summary>
/// 音效
/// </summary>
public class Sound : MonoBehaviour
{
    private AudioSource _source;

    public void Init(AudioSource p_source)
    {
        _source = p_source;
        Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void Play()
    {
        if (!_source)
        {
            return;
        }

        _source.Play();
        Invoke("Recycle", _source.clip.length);
    }



    public void Recycle()
    {
        // Cancelling the timer stops an early manual Recycle from being followed by a second one.
        if (IsInvoking("Recycle"))
        {
            CancelInvoke("Recycle");
        }

        AudioManager.Instance.Recycle(this);
    }
}
