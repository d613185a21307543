/*
 * Runs one skin category (helmet, costume, back or effect, chosen by st). It builds the grid of
 * Skin entries, shows details of the selected one, and handles buying and equipping. Ownership of
 * each skin and the equipped index are kept in PlayerPrefs under keys built from skin_savename and
 * current_skin_savename. Start reads GameManager data and the upgrade totals that
 * SkinUpgradeManager prepares in Awake, loads the equipped skin, and then runs Setting, Equip and
 * Count_Stat in that order. Stats come from the skin table scaled by the matching upgrade, and
 * Count_Stat sums the owned ones for the GameManager's totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    public int select_skin;

    public int total_skin_stat;

    /// <summary>
    /// Writing the property refreshes the detail panel; Start writes this backing field instead
    /// because Refresh needs now_skin and Setting to be done first.
    /// </summary>
    int _current_skin;
    public int current_skin
    {
        get { return _current_skin; }
        set
        {
            _current_skin = value;
            Refresh();
        }
    }

    /// <summary>
    /// Divisor for the summed stat in Count_Stat; Start sets 1 for helmet, costume and back, while
    /// the effect type keeps 10 but its sum is never divided.
    /// </summary>
    public int skin_stat_amount;
    public int skin_stat_repeat;

    public GameObject obj_check;
    public GameObject obj_equip;
    public GameObject obj_buy;
    public GameObject obj_base;

    public Image img_skin;
    public Image img_skin_cost_type;
    public Image img_outline;

    public Text txt_name;
    public Text txt_cost;
    public Text txt_stat;

    public Skin now_skin;
    public Skin[] skin;

    public Image imgCheckMark;

    GameManager gm;

    public Skin_Type st;

    /// <summary>
    /// Cost type and cost string of the skin in the detail panel. Refresh fills them and Check_Cost
    /// reads them, so Buy pays whatever Refresh last showed.
    /// </summary>
    Cost_Type select_cost_type;
    string select_cost;

    public string skin_savename;
    public string current_skin_savename;
    public string sprite_route;

    public int skin_count;

    public Color[] data_hand_color;

    public string str_skin_name;

    void Start()
    {
        gm = GameManager.instance;
        skin_stat_amount = 10;

        switch (st)
        {
            case Skin_Type.helmet:
                skin_stat_amount = 1;
                // Each type also publishes its skin count for the info window's owned/total
                // labels.
                gm.info.total_helmet_skin = skin.Length;
                break;
            case Skin_Type.costume:
                skin_stat_amount = 1;
                gm.info.total_costume_skin = skin.Length;
                break;
            case Skin_Type.back:
                skin_stat_amount = 1;
                gm.info.total_back_skin = skin.Length;
                break;
        }



        // On first launch skin 0 is equipped and marked owned, so every category starts with one
        // usable skin.
        if (!PlayerPrefs.HasKey(current_skin_savename))
        {
            _current_skin = 0;
            PlayerPrefs.SetInt(current_skin_savename, current_skin);
            PlayerPrefs.SetInt(skin_savename + 0, 1);
        }

        // The saved index picks now_skin without a check, so it must stay within the skin array.
        _current_skin = PlayerPrefs.GetInt(current_skin_savename);
        select_skin = current_skin;
        now_skin = skin[current_skin];

        Setting();
        Equip();
        Count_Stat();
    }

    void Setting()
    {
        RectTransform rt = obj_base.GetComponent<RectTransform>();
        // Rows of five plus one extra row: 12 skins give 12/5+1 = 3 rows and a height of 270, and
        // 10 skins also give 3 rows.
        int line = (skin.Length / 5) + 1;
        int height = line * 90;
        rt.sizeDelta = new Vector2(450, height);
        rt.localPosition = new Vector3(rt.localPosition.x, -1000, 0);
        for (int i = 0; i < skin.Length; i++)
        {
            skin[i].num = i;
            skin[i].have_savename = skin_savename + i;
            // Each entry's icon, save key and ownership come from its array index; a missing key
            // reads as 0, so such skins start unowned and are drawn black.
            skin[i].img_icon.sprite = Resources.Load<Sprite>(sprite_route + i);
            skin[i].have = PlayerPrefs.GetInt(skin[i].have_savename);
            if (skin[i].have == 0) skin[i].img_icon.color = Color.black;
        }

        Insert_Skin_Stat();
    }

    public void Insert_Skin_Stat()
    {
        for (int i = 0; i < skin.Length; i++)
        {
            switch (st)
            {
                case Skin_Type.helmet:
                    skin[i].stat = gm.ep.data_skin[i].helmet_stat;
                    // The upgrade bonus is added as a fraction and truncated to int, e.g. base 20
                    // with total_amount 0.5 becomes 30. skin_upgrade slots 0, 1 and 2 are read for
                    // helmet, costume and back.
                    skin[i].stat += (int)(skin[i].stat * gm.skinUpgrade_mgr.skin_upgrade[0].total_amount);
                    break;
                case Skin_Type.costume:
                    skin[i].stat = gm.ep.data_skin[i].costume_stat;
                    skin[i].stat += (int)(skin[i].stat * gm.skinUpgrade_mgr.skin_upgrade[1].total_amount);
                    break;
                case Skin_Type.back:
                    skin[i].stat = gm.ep.data_skin[i].back_stat;
                    skin[i].stat += (int)(skin[i].stat * gm.skinUpgrade_mgr.skin_upgrade[2].total_amount);
                    break;
            }
        }

        // Refresh keeps the panel's stat line in step with the new values.
        Refresh();
    }

    public void Refresh()
    {
        MoveCheckMark(now_skin);

        obj_equip.SetActive(false);
        obj_buy.SetActive(false);
        txt_stat.gameObject.SetActive(false);

        // An unowned skin shows only the buy button; an owned one shows the equip button and the
        // stat line.
        if (now_skin.have == 0)
        {
            obj_buy.SetActive(true);
        }
        else
        {
            obj_equip.SetActive(true);
            txt_stat.gameObject.SetActive(true);
        }

        img_skin.sprite = now_skin.img_icon.sprite;
        // The outline sprite is found by the skin number plus an _outline suffix under the same
        // route.
        img_outline.sprite = Resources.Load<Sprite>(sprite_route + now_skin.num + "_outline");

        switch (st)
        {
            case Skin_Type.helmet:
                gm.Language_Changer(gm.ep.ld_helmet_skin_name, now_skin.num, ref str_skin_name);
                txt_stat.text = string.Format(gm.lm.skin_helmet_info + " +{0}%", now_skin.stat);
                select_cost_type = gm.ep.data_skin[now_skin.num].helmet_cost_type;
                select_cost = gm.ep.data_skin[now_skin.num].helmet_cost;
                break;
            case Skin_Type.costume:
                gm.Language_Changer(gm.ep.ld_costume_skin_name, now_skin.num, ref str_skin_name);
                txt_stat.text = string.Format(gm.lm.skin_costume_info + " +{0}%", now_skin.stat);
                select_cost_type = gm.ep.data_skin[now_skin.num].costume_cost_type;
                select_cost = gm.ep.data_skin[now_skin.num].costume_cost;
                break;
            case Skin_Type.back:
                gm.Language_Changer(gm.ep.ld_back_skin_name, now_skin.num, ref str_skin_name);
                txt_stat.text = string.Format(gm.lm.skin_back_info + " +{0}%", now_skin.stat);
                select_cost_type = gm.ep.data_skin[now_skin.num].back_cost_type;
                select_cost = gm.ep.data_skin[now_skin.num].back_cost;
                break;
            case Skin_Type.effect:
                // The effect type takes its name straight from the table instead of the
                // localization lookup.
                str_skin_name = gm.ep.data_skin[now_skin.num].effect_name;
                txt_stat.text = string.Format("보유시 고정 공격력 증가 +{0:N0}", now_skin.stat);
                select_cost_type = gm.ep.data_skin[now_skin.num].effect_cost_type;
                select_cost = gm.ep.data_skin[now_skin.num].effect_cost;
                break;
        }

        txt_name.text = str_skin_name;

        Draw_Cost_By_Type();
    }

    public void Count_Stat()
    {
        skin_stat_repeat = 0;
        skin_have = 0;
        for (int i = 0; i < skin.Length; i++)
        {
            if (skin[i].have == 1)
            {
                // Example: owning skins with stats 5 and 10 gives 15, which is divided by
                // skin_stat_amount 1 for helmet, costume and back.
                skin_stat_repeat += skin[i].stat;
                skin_have++;
            }
        }

        switch (st)
        {
            case Skin_Type.helmet:
                skin_stat_repeat /= skin_stat_amount;
                // Each type then triggers the GameManager total it feeds: attack power for helmet
                // and effect, and soul gain for costume; back only updates its label.
                gm.Count_Attack_Power();
                gm.info.txt_helmet_skin_have.text = string.Format("{0} / {1}", skin_have, gm.info.total_helmet_skin);
                break;
            case Skin_Type.costume:
                skin_stat_repeat /= skin_stat_amount;
                gm.Count_Get_Soul();
                gm.info.txt_costume_skin_have.text = string.Format("{0} / {1}", skin_have, gm.info.total_costume_skin);
                break;
            case Skin_Type.back:
                skin_stat_repeat /= skin_stat_amount;
                gm.info.txt_back_skin_have.text = string.Format("{0} / {1}", skin_have, gm.info.total_back_skin);
                break;
            case Skin_Type.effect:
                gm.Count_Attack_Power();
                break;
        }
    }

    public void Buy()
    {
        // Check_Cost deducts the price and raises is_cost_enough only when the price is
        // affordable; otherwise nothing changes and no message is shown.
        Check_Cost();

        if (is_cost_enough)
        {
            now_skin.have = 1;
            PlayerPrefs.SetInt(now_skin.have_savename, now_skin.have);
            Refresh();
            Count_Stat();
            now_skin.img_icon.color = Color.white;

            // Reset here because Check_Cost only ever sets the flag to true.
            is_cost_enough = false;

            gm.cloud.SaveData();
        }
    }

    public void Equip_Change()
    {
        // The property setter refreshes the panel before the index is saved and Equip applies the
        // visuals.
        current_skin = now_skin.num;
        PlayerPrefs.SetInt(current_skin_savename, now_skin.num);

        Equip();
    }

    public void Equip()
    {
        // The effect type has no case, so equipping it changes no player visuals.
        switch (st)
        {
            case Skin_Type.helmet:
                gm.player.img_helmet.sprite = Resources.Load<Sprite>(sprite_route + current_skin);
                break;
            case Skin_Type.costume:
                gm.p_ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Player/costume_" + current_skin);
                // data_hand_color is indexed by costume number, so it needs one colour per
                // costume.
                gm.player.img_hand.color = data_hand_color[current_skin];
                break;
            case Skin_Type.back:
                gm.player.img_back.sprite = Resources.Load<Sprite>(sprite_route + current_skin);
                break;
        }
    }

    void Draw_Cost_By_Type()
    {
        // Soul and rp costs are parsed as BigInteger and formatted by gm.nc.Changer; ms, rfp and
        // ruby use int.Parse, which throws if the cost string is not a plain int.
        switch (select_cost_type)
        {
            case Cost_Type.soul:
                img_skin_cost_type.sprite = Resources.Load<Sprite>("Icon/soul");
                gm.nc.Changer(null, new Keiwando.BigInteger.BigInteger(select_cost), txt_cost);
                break;
            case Cost_Type.rp:
                img_skin_cost_type.sprite = Resources.Load<Sprite>("Icon/rp");
                gm.nc.Changer(null, new Keiwando.BigInteger.BigInteger(select_cost), txt_cost);
                break;
            case Cost_Type.ms:
                img_skin_cost_type.sprite = Resources.Load<Sprite>("Icon/ms");
                txt_cost.text = string.Format("{0:N0}", int.Parse(select_cost));
                break;
            case Cost_Type.rfp:
                img_skin_cost_type.sprite = Resources.Load<Sprite>("Icon/rfp");
                txt_cost.text = string.Format("{0:N0}", int.Parse(select_cost));
                break;
            case Cost_Type.ruby:
                img_skin_cost_type.sprite = Resources.Load<Sprite>("Icon/ruby");
                txt_cost.text = string.Format("{0:N0}", int.Parse(select_cost));
                break;
        }
    }

    bool is_cost_enough;
    void Check_Cost()
    {
        // Uses the same split as Draw_Cost_By_Type; the currency is deducted in the same branch
        // that finds it sufficient.
        switch (select_cost_type)
        {
            case Cost_Type.soul:
                if (gm.soul >= new Keiwando.BigInteger.BigInteger(select_cost))
                {
                    gm.soul -= new Keiwando.BigInteger.BigInteger(select_cost);
                    is_cost_enough = true;
                }
                break;
            case Cost_Type.rp:
                if (gm.rm.rp >= new Keiwando.BigInteger.BigInteger(select_cost))
                {
                    gm.rm.rp -= new Keiwando.BigInteger.BigInteger(select_cost);
                    is_cost_enough = true;
                }
                break;
            case Cost_Type.ms:
                if (gm.rm.ms >= int.Parse(select_cost))
                {
                    gm.rm.ms -= int.Parse(select_cost);
                    is_cost_enough = true;
                }
                break;
            case Cost_Type.rfp:
                if (gm.rift_mgr.rfp >= int.Parse(select_cost))
                {
                    gm.rift_mgr.rfp -= int.Parse(select_cost);
                    is_cost_enough = true;
                }
                break;
            case Cost_Type.ruby:
                if (gm.ruby >= int.Parse(select_cost))
                {
                    gm.ruby -= int.Parse(select_cost);
                    is_cost_enough = true;
                }
                break;
        }
    }

    int skin_have;

    void MoveCheckMark(Skin targetSkin)
    {
        // A null target leaves the check mark where it was.
        if(targetSkin != null)
        {
            imgCheckMark.transform.localPosition = targetSkin.transform.localPosition;
        }
    }

    public void SelectNowSkin()
    {
        MoveCheckMark(now_skin);
        obj_base.GetComponent<ContentSizeFitter>().enabled = false;
        obj_base.GetComponent<GridLayoutGroup>().enabled = false;
    }
}
