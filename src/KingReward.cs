using UnityEngine;

/// <summary>
/// The crown reward: the first clear of each world boss (a new record on stage 11, 21, ...) pays
/// ruby, once per record stage.
/// </summary>
public class KingReward : MonoBehaviour
{
    public int reward_ruby = 10;
    public string last_reward_stage_savename = "king_reward_stage";

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    public void CheckKingsReward()
    {
        if (gm.sm.highest_lv > PlayerPrefs.GetInt(last_reward_stage_savename))
        {
            PlayerPrefs.SetInt(last_reward_stage_savename, gm.sm.highest_lv);
            gm.mm.GetItemMessage(Resourse_Type.ruby, reward_ruby, 0);
            gm.Play_SoundEff("Cash");
        }
    }
}
