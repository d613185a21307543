/*
 * Handles one upgrade row that raises a skin category's stats in exchange for rfp.
 * SkinUpgradeManager fills in gm, the save key and texts, then calls Setting, which loads the
 * level and computes the cost and bonus. LvUp spends rfp and saves the new level, and through
 * Count_Stat it makes the matching SkinManager reapply its stats with the new total_amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkinUpgrade : MonoBehaviour
{
    public Skin_Type st;

    public int num;
    public int lv;
    public int max_lv;
    public int cost;
    public float increase_amount;
    public int increase_percent;

    public float total_amount;
    public int total_percent;

    public Text txt_name, txt_info, txt_cost;

    public GameObject obj_locker;

    public string lv_savename;

    public string str_name, str_info;

    public UnityEngine.Events.UnityAction action_stat_count;

    public GameManager gm;

    public int[] data_increase_percent;
    public void Setting()
    {
        // The cap is fixed at 200 here.
        max_lv = 200;

        if (!PlayerPrefs.HasKey(lv_savename))
        {
            PlayerPrefs.SetInt(lv_savename, 0);
        }
        lv = PlayerPrefs.GetInt(lv_savename);

        Count_Cost();
        Count_Total_Percent();
        Refresh();
    }

    public void Count_Cost()
    {
        // Cost grows by 50 per level, so level 10 costs 5000 + 500 = 5,500; at the cap the label
        // reads MAX LV instead.
        cost = 5000 + (lv * 50);
        txt_cost.text = string.Format("{0:N0}", cost);

        if(lv >= max_lv)
        {
            txt_cost.text = "MAX LV";
        }
    }

    void Refresh()
    {
        txt_name.text = string.Format("Lv{0} " + str_name, lv);
        txt_info.text = string.Format(str_info + " {0:N0}%", total_percent);
    }

    public void Count_Stat()
    {
        Count_Total_Percent();

        switch (st)
        {
            case Skin_Type.helmet:
                gm.skin_helmet.Insert_Skin_Stat();
                gm.skin_helmet.Count_Stat();
                break;
            case Skin_Type.costume:
                gm.skin_costume.Insert_Skin_Stat();
                gm.skin_costume.Count_Stat();
                break;
            case Skin_Type.back:
                gm.skin_back.Insert_Skin_Stat();
                gm.skin_back.Count_Stat();
                break;
            case Skin_Type.sword:
                gm.skm.Refresh();
                break;
        }
    }

    public void LvUp()
    {
        if (lv < max_lv && gm.rift_mgr.rfp >= cost)
        {
            gm.rift_mgr.rfp -= cost;
            lv++;
            PlayerPrefs.SetInt(lv_savename, lv);
            Count_Cost();
            Count_Stat();
            Refresh();

            gm.Play_SoundEff("Cash");
            gm.cloud.SaveData();
        }
    }

    public void Count_Total_Percent()
    {
        total_percent = 0;

        // Bonus is tiered: levels 1 to 100 earn data_increase_percent[0] each, 101 to 200 earn
        // [1], and levels beyond 200 earn [2]. For example, level 150 with [0]=2 and [1]=3 gives
        // 200 + 150 = 350%, so total_amount is 3.5.
        if (lv > 200)
        {
            total_percent += 100 * data_increase_percent[0];
            total_percent += 100 * data_increase_percent[1];
            total_percent += (lv - 200) * data_increase_percent[2];
        }
        else if (lv > 100)
        {
            total_percent += 100 * data_increase_percent[0];
            total_percent += (lv - 100) * data_increase_percent[1];
        }
        else if (lv > 0)
        {
            total_percent += lv * data_increase_percent[0];
        }

        total_amount = total_percent * 0.01f;
    }
}
