using UnityEngine;
using Keiwando.BigInteger;

public class CloudManager : MonoBehaviour
{
    public GameObject obj_load_window;

    private GameManager gm { get { return GameManager.instance; } }

    /// <summary>Writes every saved value to disk now.</summary>
    public void SaveData()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Overwrites the local save with d: each currency goes to its owner (which saves it), the stage
    /// and highest stage go to SpawnManager's keys, then the main scene reloads from the new save.
    /// </summary>
    public void WriteDataToLocal(PlayerData d)
    {
        gm.ruby = d.ruby;
        gm.soul = new BigInteger(d.soul);
        gm.rm.rp = new BigInteger(d.rp);
        gm.rm.ms = d.ms;
        gm.rift_mgr.rfp = d.rfp;
        gm.ultimate_stone = d.ultimate_stone;
        gm.pm.fire_element = d.fire_element;
        gm.pm.water_element = d.water_element;
        gm.pm.earth_element = d.earth_element;
        gm.exp = d.exp;
        gm.stage_point_mgr.stage_point = d.stage_point;
        gm.food_mgr.food_material = d.food_material;
        gm.bhm.bp = new BigInteger(d.bp);

        PlayerPrefs.SetInt(gm.sm.currentStage_savename, d.monster_lv);
        PlayerPrefs.SetInt(gm.sm.highestStage_savename, d.highest_lv);

        SaveData();
        gm.GoToMain();
    }
}
