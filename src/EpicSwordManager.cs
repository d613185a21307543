/*
 * Keeps the player's epic swords as a list of EpicSword plus a hon count per sword id, and checks
 * every change against the sheet in DataHolder. Each growth method finds the owned sword, checks
 * its cap, pays through Pay_Hon and then raises one counter. Every change calls Save(false), which
 * rewrites all the keys in PlayerPrefs without flushing them to disk. Awake must run before any
 * other call, since it builds the sheet holder and loads the saved state.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Epic swords: the owned swords (inventory), hon (one currency per sword, owned or not) that pays
/// for a sword's upgrade, level and mastery, perk points (one per mastery level) invested into its
/// perks, the equipped and the selected sword, and the epic sword shards. Saved in PlayerPrefs.
/// </summary>
public class EpicSwordManager : MonoBehaviour
{
    public static EpicSwordManager instance;

    public EpicSwordDataHolder DataHolder;
    public EpicSwordResourcesHolder ResourcesHolder;

    /// <summary>
    /// TryUpgrade stops once a sword's grade reaches this value.
    /// </summary>
    public int max_grade = 5;
    public int level_per_grade = 10; // the level cap is this times (grade + 1)

    /// <summary>
    /// Set only by Select and cleared by ClearInventory. It is never saved, so each run starts with
    /// no selection.
    /// </summary>
    public string CurSelectingSwordId { get; private set; }
    public string equipped_sword_id = string.Empty;
    public int shard;

    /// <summary>
    /// Holds at most one sword per id; AddToInventory enforces this.
    /// </summary>
    List<EpicSword> inventory = new List<EpicSword>();
    /// <summary>
    /// An id with no entry here counts as 0 hon; see GetHon.
    /// </summary>
    Dictionary<string, int> hon = new Dictionary<string, int>();

    public string inventory_savename = "epic_sword_inventory";
    public string hon_savename = "epic_sword_hon";
    public string equipped_savename = "epic_sword_equipped";
    public string shard_savename = "epic_sword_shard";

    void Awake()
    {
        instance = this;
        CurSelectingSwordId = string.Empty;
        DataHolder = new EpicSwordDataHolder();
        ResourcesHolder = new EpicSwordResourcesHolder(this);
        Load();
    }

    public List<string> GetSwordInfoFromSheetData(EpicSwordRankType rank)
    {
        List<string> ids = new List<string>();
        foreach (string id in DataHolder.GetTotalSwordIds())
        {
            // Compares the sheet's rank text with the enum name, so rank S matches only cells that
            // hold exactly S.
            if (DataHolder.swordInfo[id].rank == rank.ToString())
                ids.Add(id);
        }
        return ids;
    }

    public IEnumerable<string> GetTotalAllSwordId()
    {
        return DataHolder.GetTotalSwordIds();
    }

    public EpicSwordInfo GetEpicSwordInfo(string id)
    {
        EpicSwordInfo info;
        // TryGetValue leaves info null for an unknown id, so callers get null instead of an
        // exception.
        DataHolder.swordInfo.TryGetValue(id, out info);
        return info;
    }

    // inventory

    /// <summary>Adds a sword of the sheet that is not owned yet.</summary>
    public void AddToInventory(string id)
    {
        EpicSwordInfo info = GetEpicSwordInfo(id);
        // Refuses ids that are not in the sheet and ids already owned, so the inventory never
        // holds duplicates.
        if (info == null || GetSwordOnInven(id) != null)
        {
            Debug.Log("epic sword not added: " + id);
            return;
        }
        // The second argument is the sheet's perk count, which is always four from GetPerkIds.
        inventory.Add(new EpicSword(id, DataHolder.GetPerkIds(info).Count));
        Save(false);
    }

    /// <summary>
    /// Also drops the equipped and selected ids, since those only name owned swords. Hon and shards
    /// are kept.
    /// </summary>
    public void ClearInventory()
    {
        inventory.Clear();
        equipped_sword_id = string.Empty;
        CurSelectingSwordId = string.Empty;
        Save(false);
    }

    public int GetInventoryCount()
    {
        return inventory.Count;
    }

    /// <summary>The owned sword with this id, or null.</summary>
    public EpicSword GetSwordOnInven(string id)
    {
        // Find returns null when no owned sword has this id.
        return inventory.Find(s => s.Id == id);
    }

    // hon and shards

    public void AddHon(string id, int amount = 1)
    {
        if (GetEpicSwordInfo(id) == null)
        {
            Debug.Log("no epic sword: " + id);
            return;
        }
        // Adds on top of the current count, which starts at 0 for an id that is not in the
        // dictionary yet.
        hon[id] = GetHon(id) + amount;
        Save(false);
    }

    public int GetHon(string id)
    {
        int have;
        // TryGetValue leaves have at 0 when the id has no entry.
        hon.TryGetValue(id, out have);
        return have;
    }

    public void AddShard(int amount)
    {
        shard += amount;
        Save(false);
    }

    // select and equip (owned swords only)

    public void Select(string id)
    {
        // Ignored for swords that are not owned, which leaves the previous selection in place.
        if (GetSwordOnInven(id) != null)
            CurSelectingSwordId = id;
    }

    public void Equip(string id)
    {
        // Equipping works only for owned swords; otherwise the equipped id stays unchanged.
        if (GetSwordOnInven(id) != null)
        {
            equipped_sword_id = id;
            Save(false);
        }
    }

    public void UnEquip()
    {
        equipped_sword_id = string.Empty;
        Save(false);
    }

    // growth, paid in the sword's own hon

    public void TryUpgrade(string id)
    {
        EpicSword sword = GetSwordOnInven(id);
        if (sword == null || sword.grade >= max_grade)
            return;
        // The cost grows with the target grade. With an upgrade_cost of 100, going from grade 2
        // costs 100 × 3 = 300.
        if (Pay_Hon(id, GetEpicSwordInfo(id).upgrade_cost * (sword.grade + 1)))
        {
            sword.grade++;
            Save(false);
        }
    }

    public void TryLevelUp(string id)
    {
        EpicSword sword = GetSwordOnInven(id);
        // The level cap is level_per_grade × (grade + 1). With 10 and grade 1, levels stop at 20.
        if (sword == null || sword.level >= level_per_grade * (sword.grade + 1))
            return;
        // The cost is levelup_cost times the current level. A cost of 5 at level 4 takes 20 hon.
        if (Pay_Hon(id, GetEpicSwordInfo(id).levelup_cost * sword.level))
        {
            sword.level++;
            Save(false);
        }
    }

    /// <summary>Each mastery level gives one perk point; mastery stops when all perks could be full.</summary>
    public void TryMasteryUp(string id)
    {
        EpicSword sword = GetSwordOnInven(id);
        // Mastery stops at the sum of the perks' highest levels, so every point earned can still
        // be spent.
        if (sword == null || sword.mastery >= Max_Mastery(id))
            return;
        // A mastery_cost of 20 at mastery 3 costs 20 × 4 = 80 for the next mastery level.
        if (Pay_Hon(id, GetEpicSwordInfo(id).mastery_cost * (sword.mastery + 1)))
        {
            sword.mastery++;
            Save(false);
        }
    }

    /// <summary>
    /// Checks before subtracting so hon never goes below zero. The caller saves only after a
    /// successful payment.
    /// </summary>
    bool Pay_Hon(string id, int cost)
    {
        if (GetHon(id) < cost)
            return false;
        hon[id] = GetHon(id) - cost;
        return true;
    }

    /// <summary>
    /// Adds up each perk's max_lv. Since every perk of a sword shares perk_max_lv, four perks at 5
    /// give 20.
    /// </summary>
    int Max_Mastery(string id)
    {
        int max = 0;
        foreach (string perk in DataHolder.GetPerkIds(GetEpicSwordInfo(id)))
            max += DataHolder.swordPerkInfo[perk].max_lv;
        return max;
    }

    // perk points

    public string GetPerkPointHave(string id)
    {
        return Perk_Point_Left(id).ToString();
    }

    int Perk_Point_Left(string id)
    {
        EpicSword sword = GetSwordOnInven(id);
        if (sword == null)
            return 0;
        // Mastery levels give the points, and whatever Invested_Perk_Point reports as already
        // spent is taken away. A sword that is not owned has no points.
        return sword.mastery - sword.Invested_Perk_Point();
    }

    /// <summary>Spends one perk point of the sword on the perk at perkIndex, up to the perk's highest level.</summary>
    public void InvestPerkPoint(int perkIndex, string id)
    {
        EpicSword sword = GetSwordOnInven(id);
        // The index checks guard the perk_level array, and nothing happens when no point is left.
        if (sword == null || perkIndex < 0 || perkIndex >= sword.perk_level.Length || Perk_Point_Left(id) <= 0)
            return;
        // Takes the perk id at the same index, since GetPerkIds and perk_level share the same
        // order.
        string perk = DataHolder.GetPerkIds(GetEpicSwordInfo(id))[perkIndex];
        // A perk already at its highest level leaves the point unspent.
        if (sword.perk_level[perkIndex] >= DataHolder.swordPerkInfo[perk].max_lv)
            return;
        sword.perk_level[perkIndex]++;
        Save(false);
    }

    /// <summary>
    /// A text dump for tests: each owned sword, the nonzero hon in sheet order, then the equipped
    /// id, the selected id and the shards.
    /// </summary>
    public string GetStringInfoForTest()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("inventory: " + inventory.Count);
        foreach (EpicSword sword in inventory)
        {
            sb.AppendLine(string.Format("{0} grade {1} lv {2} mastery {3} perk [{4}] perk point {5}",
                sword.Id, sword.grade, sword.level, sword.mastery, string.Join(",", sword.perk_level), GetPerkPointHave(sword.Id)));
        }
        sb.Append("hon:");
        foreach (string id in DataHolder.GetTotalSwordIds())
        {
            if (GetHon(id) > 0)
                sb.Append(string.Format(" {0}={1}", id, GetHon(id)));
        }
        sb.AppendLine();
        sb.AppendLine("equipped: " + equipped_sword_id);
        sb.AppendLine("selected: " + CurSelectingSwordId);
        sb.Append("shard: " + shard);
        return sb.ToString();
    }

    // save: a sword is "id:grade:level:mastery:p1,p2,..." and swords are joined by ';'; hon is "id:amount;..."

    /// <summary>Writes the epic sword state to PlayerPrefs; flush also writes PlayerPrefs to disk now.</summary>
    public void Save(bool flush)
    {
        // Every key is rebuilt from memory each time, so each save is complete on its own. A sword
        // at grade 2, level 15 and mastery 6 with perks 3, 2, 1, 0 is written as
        // id:2:15:6:3,2,1,0.
        List<string> swords = new List<string>();
        foreach (EpicSword sword in inventory)
            swords.Add(string.Format("{0}:{1}:{2}:{3}:{4}", sword.Id, sword.grade, sword.level, sword.mastery, string.Join(",", sword.perk_level)));
        // An empty inventory writes an empty string, which Load reads back as no swords.
        PlayerPrefs.SetString(inventory_savename, string.Join(";", swords));

        List<string> hons = new List<string>();
        foreach (KeyValuePair<string, int> row in hon)
            hons.Add(row.Key + ":" + row.Value);
        PlayerPrefs.SetString(hon_savename, string.Join(";", hons));

        PlayerPrefs.SetString(equipped_savename, equipped_sword_id);
        PlayerPrefs.SetInt(shard_savename, shard);

        if (flush)
            PlayerPrefs.Save();
    }

    void Load()
    {
        // Load rebuilds both collections from scratch. It relies on ids holding none of ';', ':'
        // or ','.
        inventory.Clear();
        hon.Clear();

        string saved_swords = PlayerPrefs.GetString(inventory_savename);
        if (saved_swords != string.Empty)
        {
            foreach (string row in saved_swords.Split(';'))
            {
                string[] cell = row.Split(':');
                // The number of saved perk values sets the sword's perk slots, so the saved row
                // decides the array size.
                string[] perk = cell[4].Split(',');
                EpicSword sword = new EpicSword(cell[0], perk.Length);
                sword.grade = int.Parse(cell[1]);
                sword.level = int.Parse(cell[2]);
                sword.mastery = int.Parse(cell[3]);
                for (int i = 0; i < perk.Length; i++)
                    sword.perk_level[i] = int.Parse(perk[i]);
                inventory.Add(sword);
            }
        }

        string saved_hon = PlayerPrefs.GetString(hon_savename);
        if (saved_hon != string.Empty)
        {
            foreach (string row in saved_hon.Split(';'))
            {
                string[] cell = row.Split(':');
                // If an id appears twice in the saved hon, the last amount wins.
                hon[cell[0]] = int.Parse(cell[1]);
            }
        }

        // A missing key gives an empty equipped id, and the next line gives 0 shards.
        equipped_sword_id = PlayerPrefs.GetString(equipped_savename);
        shard = PlayerPrefs.GetInt(shard_savename);
    }
}
