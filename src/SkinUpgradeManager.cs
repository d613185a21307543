/*
 * In Awake, wires up every SkinUpgrade with the GameManager, its index, a save key of the prefix
 * plus its st name, and texts localized by index, then calls its Setting. This runs in Awake, so
 * the totals are ready before SkinManager's Start reads them.
 */
using UnityEngine;

using LitJson;

public class SkinUpgradeManager : MonoBehaviour
{
    GameManager gm;

    public string skin_upgrade_lv_savename;

    public SkinUpgrade[] skin_upgrade;

    void Awake()
    {
        gm = GameManager.instance;

        skin_upgrade_lv_savename = "skin_upgrade_lv_";

        Setting();
    }

    void Setting()
    {
        for (int i = 0; i < skin_upgrade.Length; i++)
        {
            skin_upgrade[i].gm = gm;
            skin_upgrade[i].num = i;
            skin_upgrade[i].lv_savename = skin_upgrade_lv_savename + skin_upgrade[i].st;
            gm.Language_Changer(gm.ep.ld_rift_shop_name, i, ref skin_upgrade[i].str_name);
            gm.Language_Changer(gm.ep.ld_rift_shop_info, i, ref skin_upgrade[i].str_info);

            skin_upgrade[i].Setting();
        }
    }
}
