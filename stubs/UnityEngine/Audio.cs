// Stand-in for the Unity engine (UnityEngine), not Unity itself: audio sources and clips that only keep their state (no sound).
namespace UnityEngine;

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip lastOneShot;
    public float volume = 1, pitch = 1;
    public bool loop;
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastOneShot = clip; }
    void OnDisable() { Stop(); }
}
