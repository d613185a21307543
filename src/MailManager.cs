using UnityEngine;

/// <summary>Counts down the time until the next ad mail; InfoManager saves it on pause and quit.</summary>
public class MailManager : MonoBehaviour
{
    public float ad_timer;
    public string ad_timer_savename = "ad_timer";

    void Awake()
    {
        ad_timer = PlayerPrefs.GetFloat(ad_timer_savename);
    }

    void Update()
    {
        if (ad_timer > 0)
        {
            ad_timer = Mathf.Max(0, ad_timer - Time.unscaledDeltaTime);
        }
    }
}
