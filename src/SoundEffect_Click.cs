/*
 * Plays the named sound effect on each click of the Button found on this object at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundEffect_Click : MonoBehaviour
{
    public string sound_name;

    Button btn;

    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        GameManager.instance.Play_SoundEff(sound_name);
    }
}
