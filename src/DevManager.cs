using UnityEngine;

/// <summary>Keeps the total play time in seconds (saved), refreshed each minute, and shows it on the player info screen.</summary>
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

    void Update()
    {
        if (Time.time - last_refresh_time >= 60f)
            RefreshPlayTime();
    }

    /// <summary>
    /// Adds the whole seconds played since the last refresh; the part of a second left over counts
    /// at the next refresh. Each whole minute of play counts once for the play time quest.
    /// </summary>
    public void RefreshPlayTime()
    {
        int passed = Mathf.FloorToInt(Time.time - last_refresh_time);
        last_refresh_time += passed;
        int minutes = new_playtime / 60;
        new_playtime += passed;
        for (int i = minutes; i < new_playtime / 60; i++)
            gm.qc.Add_Play_Time_Count();

        gm.info.info_total_play_time.text = string.Format("{0}:{1:00}:{2:00}", new_playtime / 3600, new_playtime / 60 % 60, new_playtime % 60);
    }
}
