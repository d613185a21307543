/*
 * Keeps the daily reward count in PlayerPrefs. The count is read once in Awake and written back on
 * every change.
 */
using UnityEngine;

public class DailyReward : MonoBehaviour
{
    public string daily_reward_count_savename = "daily_reward_count";
    int _daily_reward_count;

    /// <summary>Saved on every change.</summary>
    public int daily_reward_count
    {
        get { return _daily_reward_count; }
        set
        {
            _daily_reward_count = value;
            PlayerPrefs.SetInt(daily_reward_count_savename, _daily_reward_count);
        }
    }

    void Awake()
    {
        // Sets the backing field, not the property, so loading writes nothing back. A missing key
        // reads as 0.
        _daily_reward_count = PlayerPrefs.GetInt(daily_reward_count_savename);
    }
}
