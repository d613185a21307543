using UnityEngine;

/// <summary>Keeps the total play time in seconds (saved) and shows it on the player info screen.</summary>
public class DevManager : MonoBehaviour
{
    public string new_playtime_savename = "new_playtime";
    int _new_playtime;
    float last_refresh_time;

    private GameManager gm { get { return GameManager.instance; } }

    /// <summary>Play time in seconds; saved on every change.</summary>
    public int new_playtime
    {
        get { return _new_playtime; }
        set
        {
            _new_playtime = value;
            PlayerPrefs.SetInt(new_playtime_savename, _new_playtime);
        }
    }

    void Awake()
    {
        _new_playtime = PlayerPrefs.GetInt(new_playtime_savename);
        last_refresh_time = Time.time;
    }

    /// <summary>
    /// Adds the whole seconds played since the last refresh; the part of a second left over counts
    /// at the next refresh.
    /// </summary>
    public void RefreshPlayTime()
    {
        int passed = Mathf.FloorToInt(Time.time - last_refresh_time);
        last_refresh_time += passed;
        new_playtime += passed;

        gm.info.info_total_play_time.text = string.Format("{0}:{1:00}:{2:00}", new_playtime / 3600, new_playtime / 60 % 60, new_playtime % 60);
    }
}
