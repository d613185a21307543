/*
 * Loads a clip by name from Resources/Sounds and plays it on the given source. The last
 * AudioManager to wake becomes the static instance.
 */
using UnityEngine;

/// <summary>Sound sources of the perks.</summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource audioPerkBasic;
    public AudioSource audioPerkSkill;

    void Awake()
    {
        instance = this;
    }

    public void PlayAudio(AudioSource source, string clip_name)
    {
        source.clip = Resources.Load<AudioClip>("Sounds/" + clip_name);
        source.Play();
    }
}
