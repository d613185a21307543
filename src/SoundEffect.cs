/*
 * Plays the named sound effect each time this object is enabled.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    public string sound_name;

    void OnEnable()
    {
        GameManager.instance.Play_SoundEff(sound_name);
    }
}
