using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rebirth: back to stage 1 for the rp of the stage reached (the rp table, through the rp
/// artifacts), counted and saved. It is asked for through the bot checker.
/// </summary>
public class RebirthManager : MonoBehaviour
{
    public bool rebirth_active;
    public int rebirth_count;
    public string rebirth_count_savename = "rebirth_count";

    public BigInteger reward_rp = new BigInteger(0);
    public Text txt_reward_rp;

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        gm.Load_Int_v2(ref rebirth_count_savename, ref rebirth_count, 0);
    }

    void Start()
    {
        RefreshInfo();
    }

    /// <summary>The rp a rebirth pays now, and the rebirth count.</summary>
    public void RefreshInfo()
    {
        gm.Count_Rp_Reward(new BigInteger(gm.ep.data_rp[gm.sm.monster_lv].rp_acc));
        reward_rp = gm.result_rp;
        gm.nc.Changer(null, reward_rp, txt_reward_rp);
        gm.info.info_rebirth_count.text = string.Format("{0:N0}", rebirth_count);
    }

    public void Do_Rebirth()
    {
        rebirth_active = true;

        RefreshInfo();
        gm.rm.rp = gm.rm.rp + reward_rp;
        rebirth_count++;
        PlayerPrefs.SetInt(rebirth_count_savename, rebirth_count);
        gm.mm.win_rebirth.SetActive(false);

        // The monster being fought is spawned again as the first monster of stage 1.
        SpawnManager sm = gm.sm;
        Monster mob = gm.player.mob;
        if (sm.keeper.IsActive)
        {
            sm.keeper.Hide();
            mob.Show();
        }
        mob.Reset_State();

        PlayerPrefs.SetInt(sm.currentStage_savename, 1);
        sm.monster_lv = 1;
        sm.spawn_loop = false;
        sm.kill_count = 1;
        sm.Count_World();
        gm.bm.Load_Background();
        sm.mob = mob;
        sm.Refresh();

        rebirth_active = false;
        RefreshInfo();
        gm.Play_SoundEff("Cash");
    }
}
