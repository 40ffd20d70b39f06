/*
 * Plays sound effects on pooled Sound objects and keeps the music and sound switches (0 on, 1 off)
 * in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;
    public static AudioManager Instance { get { return _instance; } }

    private const string KEY_MUSIC = "MusicSwitch";
    private const string KEY_AUDIO = "AudioSwitch";

    public AudioSource music;

    private List<Sound> _soundPool = new List<Sound>();

    /// <summary>
    /// 0 means on and 1 off; PlayerPrefs.GetInt gives 0 for a missing key, so music starts on at
    /// first launch. Setting it also mutes or unmutes the live music source.
    /// </summary>
    public int MusicSwitch
    {
        get { return PlayerPrefs.GetInt(KEY_MUSIC); }
        set
        {
            PlayerPrefs.SetInt(KEY_MUSIC, value);
            music.mute = value == 1;
        }
    }

    public int AudioSwitch
    {
        get { return PlayerPrefs.GetInt(KEY_AUDIO); }
        set { PlayerPrefs.SetInt(KEY_AUDIO, value); }
    }

    void Awake()
    {
        _instance = this;
        // Applies the stored switch, so music must already be assigned when Awake runs.
        music.mute = MusicSwitch == 1;
    }

    public void Play(string p_name, Transform p_parent = null, float p_volume = 1f)
    {
        // With sound off nothing is taken from or added to the pool.
        if (AudioSwitch == 1)
        {
            return;
        }

        Sound sound;
        // Reuses the first pooled Sound; with an empty pool a new object with an AudioSource and a
        // Sound is made.
        if (_soundPool.Count > 0)
        {
            sound = _soundPool[0];
            _soundPool.RemoveAt(0);
        }
        else
        {
            GameObject soundObject = new GameObject("Sound");
            soundObject.AddComponent<AudioSource>();
            sound = soundObject.AddComponent<Sound>();
        }
        // With no parent given, the sound hangs under the manager.
        sound.transform.SetParent(p_parent ? p_parent : transform);
        sound.gameObject.SetActive(true);
        AudioSource source = sound.GetComponent<AudioSource>();
        source.clip = Resources.Load("Sound/" + p_name, typeof(AudioClip)) as AudioClip;
        source.volume = p_volume;
        sound.Init(source);
    }

    public void Recycle(Sound p_sound)
    {
        p_sound.gameObject.SetActive(false);
        // Pooled sounds wait inactive under the manager until Play takes them again.
        p_sound.transform.SetParent(transform);
        _soundPool.Add(p_sound);
    }
}
