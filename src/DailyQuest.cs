using System;
using UnityEngine;

/// <summary>
/// Today's play counters, indexed by daily_quest. Saved as they change; a new day starts them at 0.
/// </summary>
public class DailyQuest : MonoBehaviour
{
    public int[] count = new int[10];

    public string count_savename = "daily_quest_count_";
    public string day_savename = "daily_quest_day";

    private int[] saved_count;
    private string day;

    void Awake()
    {
        saved_count = new int[count.Length];
        day = DateTime.Now.ToString("yyyyMMdd");

        if (PlayerPrefs.GetString(day_savename) == day)
        {
            for (int i = 0; i < count.Length; i++)
            {
                count[i] = PlayerPrefs.GetInt(count_savename + i);
                saved_count[i] = count[i];
            }
        }
        else
        {
            Reset_Count();
        }
    }

    void Update()
    {
        if (DateTime.Now.ToString("yyyyMMdd") != day)
        {
            day = DateTime.Now.ToString("yyyyMMdd");
            Reset_Count();
        }

        // The counters are bumped in place (count[i]++), so changes are saved here.
        for (int i = 0; i < count.Length; i++)
        {
            if (count[i] != saved_count[i])
            {
                saved_count[i] = count[i];
                PlayerPrefs.SetInt(count_savename + i, count[i]);
            }
        }
    }

    void Reset_Count()
    {
        PlayerPrefs.SetString(day_savename, day);
        for (int i = 0; i < count.Length; i++)
        {
            count[i] = 0;
            saved_count[i] = 0;
            PlayerPrefs.SetInt(count_savename + i, 0);
        }
    }
}
