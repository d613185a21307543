/*
 * Parses the epic sword sheet once, in the constructor. It builds sword rows keyed by id, a table
 * of perks keyed by perk id, and the sword ids in sheet order. Every perk takes its sword's
 * perk_max_lv as its highest level, so all four perks of one sword share the same cap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The epic sword sheet, read from Resources/epic_sword.csv (a header row, then one sword a row).</summary>
public class EpicSwordDataHolder
{
    public Dictionary<string, EpicSwordInfo> swordInfo = new Dictionary<string, EpicSwordInfo>();
    public Dictionary<string, SwordPerkInfo> swordPerkInfo = new Dictionary<string, SwordPerkInfo>();
    /// <summary>
    /// Keeps the sheet order of the ids, which the dictionaries do not promise.
    /// </summary>
    List<string> sword_ids = new List<string>();

    public EpicSwordDataHolder()
    {
        // Lines are split on newline only. The Trim below also strips the carriage return left by
        // Windows line ends.
        string[] lines = Resources.Load<TextAsset>("epic_sword").text.Split('\n');
        // Starts at index 1 so that the header row is skipped.
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line == string.Empty)
                continue;

            // Columns are read by position: id, rank, four perk ids, perk max level, then the
            // upgrade, level-up and mastery costs.
            string[] cell = line.Split(',');
            EpicSwordInfo info = new EpicSwordInfo();
            info.id = cell[0];
            info.rank = cell[1];
            info.sword_perk_1 = cell[2];
            info.sword_perk_2 = cell[3];
            info.sword_perk_3 = cell[4];
            info.sword_perk_4 = cell[5];
            info.perk_max_lv = int.Parse(cell[6]);
            info.upgrade_cost = int.Parse(cell[7]);
            info.levelup_cost = int.Parse(cell[8]);
            info.mastery_cost = int.Parse(cell[9]);

            // Dictionary.Add throws on a repeated sword id. The perk Add below also throws when a
            // perk id is used by more than one sword.
            swordInfo.Add(info.id, info);
            sword_ids.Add(info.id);

            foreach (string perk in GetPerkIds(info))
            {
                SwordPerkInfo perk_info = new SwordPerkInfo();
                perk_info.id = perk;
                perk_info.max_lv = info.perk_max_lv;
                swordPerkInfo.Add(perk, perk_info);
            }
        }
    }

    public IEnumerable<string> GetTotalSwordIds()
    {
        return sword_ids;
    }

    /// <summary>The sword's perk ids in Perk_Level order.</summary>
    public List<string> GetPerkIds(EpicSwordInfo info)
    {
        return new List<string> { info.sword_perk_1, info.sword_perk_2, info.sword_perk_3, info.sword_perk_4 };
    }
}
