using UnityEngine;

/// <summary>
/// The vehicle's engine loop. isPlaying is Vehicle's flag; Vehicle reads it as "stopped".
/// </summary>
public class EngineAudio : MonoBehaviour
{
    public AudioSource audio;
    public bool isPlaying;

    public float pitch
    {
        get { return audio.pitch; }
        set { audio.pitch = value; }
    }

    void Awake()
    {
        if (audio == null)
        {
            audio = GetComponent<AudioSource>();
        }
    }

    public void Play(float volume)
    {
        if (!GameConfig.Instance.sound)
        {
            return;
        }
        audio.volume = volume;
        audio.Play();
    }
}
