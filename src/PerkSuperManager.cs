using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the perk sets: the equipped one (current_perk_mgr) and the global one that is always on.
/// Field boss kills give both exp. Sub-perk unlock levels and amounts come from perk_data, the exp
/// tables from perk_exp.
/// </summary>
public class PerkSuperManager : MonoBehaviour
{
    public Perk_Empty perk_empty;
    public Perk_DuelBlade perk_DuelBlade;
    public Perk_Shadow perk_shadow;
    public Perk_SoulCrit perk_soulcrit;
    public PerkManager perk_global;
    public Perk_Execute perk_execute;

    // Sets in the order of Select_Perk's index.
    public PerkManager[] perk_mgr;
    public PerkManager current_perk_mgr;
    public string current_perk_savename = "current_perk";

    public int[] data_perk_exp_require;
    public int[] data_global_perk_exp_require;
    public int exp_per_boss = 1;

    public GameObject win_perk;
    public Image img_current_perk_mgr_exp_gauge;
    public Image img_global_perk_mgr_exp_gauge;
    public Text txt_current_perk_lv;
    public Text txt_current_perk_count;

    private GameManager gm;
    private int current_perk_num;

    void Awake()
    {
        gm = GameManager.instance;

        Load_Exp_Data();

        perk_mgr = new PerkManager[] { perk_empty, perk_DuelBlade, perk_shadow, perk_soulcrit };
        perk_empty.type = EPerkType.None;
        perk_DuelBlade.type = EPerkType.DuelBlade;
        perk_shadow.type = EPerkType.Shadow;
        perk_soulcrit.type = EPerkType.SoulCrit;
        perk_global.type = EPerkType.Global;
        perk_empty.perkSuperMgr = this;
        perk_execute.perkSuperMgr = this;
        perk_empty.perk = new Perk[0];

        List<string[]> perk_data = Load_Perk_Data();
        Load_Perk_Mgr(perk_DuelBlade, perk_data, data_perk_exp_require.Length);
        Load_Perk_Mgr(perk_shadow, perk_data, data_perk_exp_require.Length);
        Load_Perk_Mgr(perk_soulcrit, perk_data, data_perk_exp_require.Length);
        Load_Perk_Mgr(perk_global, perk_data, data_global_perk_exp_require.Length);

        gm.Load_Int_v2(ref current_perk_savename, ref current_perk_num, 0);
        current_perk_mgr = perk_mgr[current_perk_num];

        Refresh_Perk_Info_Window();
    }

    void Start()
    {
        // The saved set takes effect once every component is awake.
        current_perk_mgr.Equip_Perk();
    }

    void Load_Exp_Data()
    {
        string[] lines = Resources.Load<TextAsset>("perk_exp").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        // Row 0 is the header: lv, perk_exp, global_perk_exp. Row n is the exp needed past level n-1.
        data_perk_exp_require = new int[lines.Length - 1];
        data_global_perk_exp_require = new int[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cell = lines[i].Split(',');
            data_perk_exp_require[i - 1] = int.Parse(cell[1]);
            data_global_perk_exp_require[i - 1] = int.Parse(cell[2]);
        }
    }

    List<string[]> Load_Perk_Data()
    {
        string[] lines = Resources.Load<TextAsset>("perk_data").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        // Header: type, index, unlock_lv, amount.
        List<string[]> rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            rows.Add(lines[i].Split(','));
        }
        return rows;
    }

    /// <summary>
    /// Builds the set's sub-perks from its rows and loads its saved level and exp.
    /// </summary>
    void Load_Perk_Mgr(PerkManager mgr, List<string[]> perk_data, int lv_max)
    {
        mgr.perkSuperMgr = this;
        mgr.lv_max = lv_max;

        int count = 0;
        foreach (string[] row in perk_data)
        {
            if (row[0] == mgr.type.ToString())
            {
                count = Mathf.Max(count, int.Parse(row[1]) + 1);
            }
        }
        mgr.perk = new Perk[count];
        foreach (string[] row in perk_data)
        {
            if (row[0] == mgr.type.ToString())
            {
                Perk p = new Perk();
                p.unlock_lv = int.Parse(row[2]);
                p.amount = row[3];
                mgr.perk[int.Parse(row[1])] = p;
            }
        }

        mgr.lv_savename = "perk_lv_" + mgr.type;
        mgr.exp_savename = "perk_exp_" + mgr.type;
        gm.Load_Int_v2(ref mgr.lv_savename, ref mgr.lv, 0);
        gm.Load_Int_v2(ref mgr.exp_savename, ref mgr._exp, 0);

        Count_Perk_Lv(mgr);
    }

    /// <summary>
    /// A sub-perk gains a level with every set level from its unlock level on.
    /// </summary>
    void Count_Perk_Lv(PerkManager mgr)
    {
        foreach (Perk p in mgr.perk)
        {
            if (p != null)
            {
                p.lv = Mathf.Max(0, mgr.lv - p.unlock_lv + 1);
            }
        }
        mgr.Count_Amount_2();
    }

    PerkManager Get_Perk_Mgr(EPerkType type)
    {
        switch (type)
        {
            case EPerkType.DuelBlade:
                return perk_DuelBlade;
            case EPerkType.Shadow:
                return perk_shadow;
            case EPerkType.SoulCrit:
                return perk_soulcrit;
            case EPerkType.Global:
                return perk_global;
            default:
                return perk_empty;
        }
    }

    /// <summary>
    /// A sub-perk works when its set has reached its unlock level and, except for the global set,
    /// the set is the equipped one.
    /// </summary>
    public bool IsPerkActive(EPerkType type, int index)
    {
        PerkManager mgr = Get_Perk_Mgr(type);
        if (type != EPerkType.Global && mgr != current_perk_mgr)
        {
            return false;
        }
        return mgr.lv >= mgr.perk[index].unlock_lv;
    }

    public T GetAmount<T>(EPerkType type, int index)
    {
        return (T)Convert.ChangeType(Get_Perk_Mgr(type).perk[index].amount, typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each field boss kill: exp to the equipped set and to the global set, saved, then the level
    /// check.
    /// </summary>
    public void Add_exp()
    {
        if (current_perk_mgr.type != EPerkType.None)
        {
            Add_Exp_To(current_perk_mgr);
        }
        Add_Exp_To(perk_global);
    }

    void Add_Exp_To(PerkManager mgr)
    {
        int lv_before = mgr.lv;

        mgr.exp += exp_per_boss;
        mgr.SaveExp();
        mgr.Check_LvUp();

        if (mgr.lv != lv_before)
        {
            Count_Perk_Lv(mgr);
            // The equipped set is put on again without taking it off, so its newly reached sub-perks
            // apply and running cooldowns, stacks and counters stay. The summoned shadow takes its
            // newly reached sub-perks here.
            if (mgr == current_perk_mgr)
            {
                mgr.Equip_Perk();
                if (mgr == perk_shadow)
                {
                    perk_shadow.Active_Perk_2();
                    perk_shadow.Active_Perk_3();
                    perk_shadow.CountAtkDelay();
                }
            }
        }
    }

    /// <summary>
    /// Equips set number num (0 none, 1 duel blade, 2 shadow, 3 soul crit). The old set is taken
    /// off after the switch, so its sub-perks already read as inactive.
    /// </summary>
    public void Select_Perk(int num)
    {
        if (perk_mgr[num] == current_perk_mgr)
        {
            return;
        }

        PerkManager old_mgr = current_perk_mgr;
        current_perk_num = num;
        current_perk_mgr = perk_mgr[num];
        PlayerPrefs.SetInt(current_perk_savename, current_perk_num);

        old_mgr.Off_Perk();
        current_perk_mgr.Equip_Perk();

        Refresh_Perk_Info_Window();
    }

    public void Refresh_Info_Window_Exp()
    {
        if (current_perk_mgr.type == EPerkType.None)
        {
            img_current_perk_mgr_exp_gauge.fillAmount = 0;
        }
        else
        {
            current_perk_mgr.Refresh_List_Exp();
        }
        perk_global.Refresh_List_Exp();
    }

    /// <summary>
    /// The equipped set's level and how many of its sub-perks work.
    /// </summary>
    public void Refresh_Current_Perk_List()
    {
        int active = 0;
        int total = 0;
        for (int i = 0; i < current_perk_mgr.perk.Length; i++)
        {
            if (current_perk_mgr.perk[i] != null)
            {
                total++;
                if (IsPerkActive(current_perk_mgr.type, i))
                {
                    active++;
                }
            }
        }

        txt_current_perk_lv.text = string.Format("Lv {0}", current_perk_mgr.lv);
        txt_current_perk_count.text = string.Format("{0} / {1}", active, total);
    }

    public void Refresh_Perk_Info_Window()
    {
        foreach (PerkManager mgr in perk_mgr)
        {
            mgr.Refresh_List_Info();
            mgr.Refresh_List_Exp();
        }
        perk_global.Refresh_List_Info();

        Refresh_Info_Window_Exp();
        Refresh_Current_Perk_List();
    }
}
