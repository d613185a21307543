/*
 * Serializable container for one user's profile values, with no logic of its own; atk and rp are
 * stored as strings and play_time as a float.
 */
using UnityEngine;
[System.Serializable]
public class User_Data
{
    public string id;
    public string nick_name;
    public int score;
    public int highest_stage;
    public int ruby;
    public string atk;
    public string ban_state;
    public int cash;
    public string rp;
    public int rebirth_count;
    public int ruby_fly;
    public int ads;
    public float play_time;
    public string costume;
    public string status;
}
