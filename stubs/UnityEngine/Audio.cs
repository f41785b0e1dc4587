// Stand-in for the Unity engine (UnityEngine), not Unity itself: audio sources and clips that only keep their state (no sound).
namespace UnityEngine;

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip, lastOneShot;
    public float volume = 1, pitch = 1;
    public bool loop, mute, playOnAwake = true;
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
    public void Pause() { isPlaying = false; }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastOneShot = clip; }
    void OnEnable() { if (playOnAwake && clip != null) Play(); }
    void OnDisable() { Stop(); }
}
