using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the cash spent on the store (InfoManager.total_cash, saved as "total_cash"), the VIP level
/// it reaches, and the buy counts of the limited packages.
/// </summary>
public class CashManager : MonoBehaviour
{
    public int[] data_vip_cash = { 10, 50, 100, 300, 500 }; // total cash needed for VIP 1, 2, ...
    public int vip_lv;
    public Text txt_vip_lv;
    public string[] package_buy_count_savename = new string[0];

    private GameManager gm { get { return GameManager.instance; } }

    public void AddCash(int cash)
    {
        gm.info.total_cash += cash;
        PlayerPrefs.SetInt("total_cash", gm.info.total_cash);
        Refresh_Vip_Buff();
    }

    /// <summary>The VIP level is the number of thresholds the total cash reaches.</summary>
    public void Refresh_Vip_Buff()
    {
        vip_lv = 0;
        for (int i = 0; i < data_vip_cash.Length; i++)
        {
            if (gm.info.total_cash >= data_vip_cash[i])
                vip_lv = i + 1;
        }
        txt_vip_lv.text = string.Format("VIP {0}", vip_lv);
    }

    public void ResetPackageBuyCount()
    {
        for (int i = 0; i < package_buy_count_savename.Length; i++)
        {
            PlayerPrefs.SetInt(package_buy_count_savename[i], 0);
        }
    }
}
