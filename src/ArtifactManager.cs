/*
 * Adds the levels of the fourteen artifacts on GameManager into total_lv. The total changes only
 * when Count_Total_Arti_Lv is called, so it can lag behind level changes until then.
 */
using UnityEngine;

public class ArtifactManager : MonoBehaviour
{
    public int total_lv;

    /// <summary>
    /// This reads GameManager.instance on every access, so it always follows the instance that is
    /// current at the time.
    /// </summary>
    private GameManager gm
    {
        get { return GameManager.instance; }
    }

    public void Count_Total_Arti_Lv()
    {
        total_lv = gm.arti_slavepower.lv + gm.arti_swordsmanship.lv + gm.arti_atkmult.lv
            + gm.arti_understagepowerup.lv + gm.arti_debuff.lv + gm.arti_atkmult_2.lv
            + gm.arti_soulmult.lv + gm.arti_bosstime.lv + gm.arti_rpmult.lv + gm.arti_rpatk.lv
            + gm.arti_stage_skip.lv + gm.arti_atkmult_3.lv + gm.arti_stage_jump.lv + gm.arti_rpmult_2.lv;
    }
}
