using UnityEngine;

/// <summary>
/// Plays one of its clips at random, when sound is on.
/// </summary>
public class RandomAudio : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioSource source;

    public void Play(float volume)
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        if (!GameConfig.Instance.sound || source == null || clips == null || clips.Length == 0)
        {
            return;
        }
        source.PlayOneShot(clips[Random.Range(0, clips.Length)], volume);
    }
}
