/*
 * Builds every data table when it is constructed. Language and dialog rows are placed by
 * reflection into the public list fields named in each row. Skin, sword skin and bounty rows are
 * appended in file order. Monster and rp tables are built from rule files read as exact fractions.
 * Each loader sets its rule dictionary before building its per-stage rows, because those rows get
 * this parser and their stage, and Monster_Value and Rp_Acc read the rules. All rule arithmetic
 * uses BigInteger, so the values grow with the stage without overflowing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;

/// <summary>
/// Holds the game's data tables. The constructor loads every table from Resources.
/// </summary>
public class ExcelParser
{
    #region Language
    /// <summary>
    /// The list column of language.csv is matched against these field names by reflection, so
    /// renaming a field stops its rows from loading.
    /// </summary>
    public List<Language_Data> ld_global_info = new List<Language_Data>();
    public List<Language_Data> ld_epicSword = new List<Language_Data>();
    public List<Language_Data> ld_map_field_name = new List<Language_Data>();
    public List<Language_Data> ld_mob_name = new List<Language_Data>();
    public List<Language_Data> ld_player_info = new List<Language_Data>();
    public List<Language_Data> ld_contract = new List<Language_Data>();
    public List<Language_Data> ld_contract_list = new List<Language_Data>();
    public List<Language_Data> ld_sword_skill_btn = new List<Language_Data>();
    public List<Language_Data> ld_deal_skill_name = new List<Language_Data>();
    public List<Language_Data> ld_deal_skill_info = new List<Language_Data>();
    public List<Language_Data> ld_buff_skill_name = new List<Language_Data>();
    public List<Language_Data> ld_buff_skill_info = new List<Language_Data>();
    public List<Language_Data> ld_helper = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_class = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_skill_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_skill_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_passive_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_passive_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_perk_1_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_perk_1_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_perk_2_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_melee_perk_2_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_class = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_skill_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_skill_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_passive_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_passive_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_perk_1_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_perk_1_info = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_perk_2_name = new List<Language_Data>();
    public List<Language_Data> ld_helper_range_perk_2_info = new List<Language_Data>();
    public List<Language_Data> ld_helmet_skin_name = new List<Language_Data>();
    public List<Language_Data> ld_costume_skin_name = new List<Language_Data>();
    public List<Language_Data> ld_back_skin_name = new List<Language_Data>();
    public List<Language_Data> ld_rift_shop_name = new List<Language_Data>();
    public List<Language_Data> ld_rift_shop_info = new List<Language_Data>();
    public List<Language_Data> ld_shop_usable_info = new List<Language_Data>();
    public List<Language_Data> ld_keeperAppearDialog = new List<Language_Data>();
    public List<Language_Data> ld_keeperRepeatDialog = new List<Language_Data>();
    #endregion

    #region Dialog
    /// <summary>
    /// As with the language lists, each of these names must equal a list value in dialog.csv.
    /// </summary>
    public List<Data_Dialog> dialog_arti_belt = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_book = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_heart = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_eye = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_debuff = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_horn = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_soul = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_watch = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_phone = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_sword = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_stage_skip = new List<Data_Dialog>();
    public List<Data_Dialog> dialog_arti_atkmult_3 = new List<Data_Dialog>();
    #endregion

    /// <summary>
    /// One entry per stage, built in order from stage 0, so the index is the stage number.
    /// </summary>
    public List<Data_ZipMonster> list_zip_data_monster = new List<Data_ZipMonster>();
    /// <summary>
    /// Also one entry per stage from 0, indexed by stage like the monster list.
    /// </summary>
    public List<Data_Rp> data_rp = new List<Data_Rp>();
    public List<Data_Skin> data_skin = new List<Data_Skin>();
    public List<Data_SwordSkin> data_sword_skin = new List<Data_SwordSkin>();
    public List<Data_Bounty> data_bounty = new List<Data_Bounty>();

    /// <summary>
    /// Rule values as fractions: [0] numerator, [1] denominator (1.08 is 27/25).
    /// </summary>
    Dictionary<string, BigInteger[]> monster_rule = new Dictionary<string, BigInteger[]>();
    /// <summary>
    /// The same fraction form as monster_rule, read from the rp_rule file.
    /// </summary>
    Dictionary<string, BigInteger[]> rp_rule = new Dictionary<string, BigInteger[]>();

    /// <summary>
    /// Any missing file, unknown column or unparsable number throws out of the constructor, and no
    /// parser is made.
    /// </summary>
    public ExcelParser()
    {
        Load_Language();
        Load_Dialog();
        Load_Monster();
        Load_Rp();
        Load_Skin();
        Load_Sword_Skin();
        Load_Bounty();
    }

    /// <summary>
    /// language.csv: list,index,eng,kor. Each row goes to the ld_ field named in "list" at its index;
    /// an index no row names holds empty text.
    /// </summary>
    void Load_Language()
    {
        foreach (var row in CSVReader.Read_Text("language"))
        {
            // GetField finds only public instance fields. A name that matches none returns null,
            // and GetValue then throws.
            var list = (List<Language_Data>)GetType().GetField(row["list"]).GetValue(this);
            int index = int.Parse(row["index"]);
            // Rows may come in any order, and the list is padded with blanks up to the index.
            // Index 3 on an empty list adds four blank rows and then replaces row 3. A repeated
            // index keeps the last row.
            while (list.Count <= index)
            {
                list.Add(new Language_Data { eng = "", kor = "" });
            }
            list[index] = new Language_Data { eng = row["eng"], kor = row["kor"] };
        }
    }

    /// <summary>
    /// dialog.csv: list,index,speaker,eng,kor. Each row is one line of the dialog_ field named in "list".
    /// </summary>
    void Load_Dialog()
    {
        foreach (var row in CSVReader.Read_Text("dialog"))
        {
            // Rows are placed the same way as in Load_Language, with the speaker text added.
            var list = (List<Data_Dialog>)GetType().GetField(row["list"]).GetValue(this);
            int index = int.Parse(row["index"]);
            while (list.Count <= index)
            {
                list.Add(new Data_Dialog { speaker = "", eng = "", kor = "" });
            }
            list[index] = new Data_Dialog { speaker = row["speaker"], eng = row["eng"], kor = row["kor"] };
        }
    }

    /// <summary>
    /// monster_rule.csv: key,value. One row per stage 0..max_stage; the row's numbers are worked out
    /// from the rule when read (see Monster_Value).
    /// </summary>
    void Load_Monster()
    {
        monster_rule = Load_Rule("monster_rule");
        // An integer value such as 120 is stored as 120/1, so its numerator is the whole value.
        int max_stage = (int)monster_rule["max_stage"][0];
        // The bound is inclusive: a max_stage of 120 gives 121 rows, for stages 0 through 120.
        for (int lv = 0; lv <= max_stage; lv++)
        {
            list_zip_data_monster.Add(new Data_ZipMonster(this, lv));
        }
    }

    void Load_Rp()
    {
        rp_rule = Load_Rule("rp_rule");
        // Read the same way as the monster max_stage, as the numerator of a whole value.
        int max_stage = (int)rp_rule["max_stage"][0];
        for (int lv = 0; lv <= max_stage; lv++)
        {
            data_rp.Add(new Data_Rp(this, lv));
        }
    }

    void Load_Skin()
    {
        foreach (var row in CSVReader.Read_Text("skin"))
        {
            // Cost types are parsed by enum member name, which is case-sensitive, so a cell must
            // hold one of soul, rp, ms, rfp or ruby. Costs stay as text.
            data_skin.Add(new Data_Skin
            {
                helmet_stat = int.Parse(row["helmet_stat"]),
                helmet_cost_type = (Cost_Type)Enum.Parse(typeof(Cost_Type), row["helmet_cost_type"]),
                helmet_cost = row["helmet_cost"],
                costume_stat = int.Parse(row["costume_stat"]),
                costume_cost_type = (Cost_Type)Enum.Parse(typeof(Cost_Type), row["costume_cost_type"]),
                costume_cost = row["costume_cost"],
                back_stat = int.Parse(row["back_stat"]),
                back_cost_type = (Cost_Type)Enum.Parse(typeof(Cost_Type), row["back_cost_type"]),
                back_cost = row["back_cost"],
                effect_cost_type = (Cost_Type)Enum.Parse(typeof(Cost_Type), row["effect_cost_type"]),
                effect_cost = row["effect_cost"],
                effect_name = row["effect_name"]
            });
        }
    }

    void Load_Sword_Skin()
    {
        foreach (var row in CSVReader.Read_Text("sword_skin"))
        {
            // One row per line of sword_skin.csv, in file order, with both sizes parsed as int.
            data_sword_skin.Add(new Data_SwordSkin
            {
                evol_skin_size = int.Parse(row["evol_skin_size"]),
                rift_skin_size = int.Parse(row["rift_skin_size"])
            });
        }
    }

    void Load_Bounty()
    {
        foreach (var row in CSVReader.Read_Text("bounty"))
        {
            // Kept as text; no number parsing happens here.
            data_bounty.Add(new Data_Bounty { bounty_mob_hp = row["bounty_mob_hp"] });
        }
    }

    Dictionary<string, BigInteger[]> Load_Rule(string file)
    {
        var rule = new Dictionary<string, BigInteger[]>();
        foreach (var row in CSVReader.Read_Text(file))
        {
            // A repeated key keeps the last value.
            rule[row["key"]] = Parse_Fraction(row["value"]);
        }
        return rule;
    }

    /// <summary>
    /// "1.08" gives 27/25, "20" gives 20/1.
    /// </summary>
    static BigInteger[] Parse_Fraction(string text)
    {
        // Only a dot is taken as the decimal mark, whatever the culture.
        string[] parts = text.Split('.');
        // The digits before and after the dot are joined, so "1.08" becomes 108.
        BigInteger num = BigInteger.Parse(parts[0] + (parts.Length > 1 ? parts[1] : ""), CultureInfo.InvariantCulture);
        // The denominator is 10 raised to the number of decimals, which is 100 for "1.08".
        BigInteger den = BigInteger.Pow(10, parts.Length > 1 ? parts[1].Length : 0);
        // Reducing by the gcd turns 108/100 into 27/25.
        BigInteger gcd = BigInteger.GreatestCommonDivisor(num, den);
        return new BigInteger[] { num / gcd, den / gcd };
    }

    /// <summary>
    /// The stage's monster hp is hp_base * hp_growth^lv (rounded down); a column's value is that hp
    /// times the column's own rule value (hp 1, hp_boss 5, drop_soul 0.2, ...), as decimal text.
    /// </summary>
    public string Monster_Value(int lv, string column)
    {
        BigInteger[] hp_base = monster_rule["hp_base"];
        BigInteger[] growth = monster_rule["hp_growth"];
        // A column that is missing from the rule file throws KeyNotFoundException.
        BigInteger[] mult = monster_rule[column];

        // Divides once at the end so only the final result is floored. An hp_base of 20 and an
        // hp_growth of 1.08 at lv 2 give 20 × 729 / 625 = 23.328, floored to 23.
        BigInteger hp = hp_base[0] * BigInteger.Pow(growth[0], lv) / (hp_base[1] * BigInteger.Pow(growth[1], lv));
        // The hp is floored before the multiplier is applied. From 23, hp_boss 5 gives 115 and
        // drop_soul 0.2 gives 23 / 5 = 4.
        return (hp * mult[0] / mult[1]).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Rp earned over stages 0..lv: rp_base * (1 + g + g^2 + ... + g^lv) with g = rp_growth, rounded down.
    /// </summary>
    public string Rp_Acc(int lv)
    {
        BigInteger[] rp_base = rp_rule["rp_base"];
        BigInteger a = rp_rule["rp_growth"][0];
        BigInteger b = rp_rule["rp_growth"][1];

        // g = a/b: the sum is (a^(lv+1) - b^(lv+1)) / ((a - b) * b^lv).
        BigInteger sum_num = BigInteger.Pow(a, lv + 1) - BigInteger.Pow(b, lv + 1);
        BigInteger sum_den = (a - b) * BigInteger.Pow(b, lv);
        // A single division keeps the sum exact until the end. An rp_base of 10 and an rp_growth
        // of 1.5 (3/2) at lv 2 give sum_num 27 − 8 = 19 and sum_den 1 × 4 = 4, so 10 × 19 / 4 =
        // 47.5 is returned as 47.
        return (rp_base[0] * sum_num / (rp_base[1] * sum_den)).ToString(CultureInfo.InvariantCulture);
    }
}
