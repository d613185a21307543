using UnityEngine;

/// <summary>
/// An artifact of the stage milestones. lockname marks it as granted once; its level is saved
/// under savename. Its effect is lv x amount (a percent, seconds or a chance, by artifact).
/// </summary>
public class Artifact : MonoBehaviour
{
    public string savename;
    public string lockname;
    public int lv;
    public int amount;

    public int total
    {
        get { return lv * amount; }
    }

    private GameManager gm
    {
        get { return GameManager.instance; }
    }

    public void Setting(string arti_name, int amount_per_lv)
    {
        savename = arti_name + "_lv";
        lockname = arti_name + "_lock";
        amount = amount_per_lv;
        lv = PlayerPrefs.GetInt(savename);
    }

    /// <summary>
    /// Grants the artifact the first time (the milestone code may already have marked it) and takes
    /// its saved level; calling it again changes nothing.
    /// </summary>
    public void Get_Arti()
    {
        if (!PlayerPrefs.HasKey(lockname))
        {
            PlayerPrefs.SetInt(lockname, 1);
            PlayerPrefs.SetInt(savename, 1);
        }
        lv = PlayerPrefs.GetInt(savename);

        gm.artifact_mgr.Count_Total_Arti_Lv();
        if (gm.first_count)
        {
            gm.Refresh_Stats();
        }
    }
}
