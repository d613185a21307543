/*
 * Builds the UI strings from one CSV file. Each row's English and Korean text goes to
 * GameManager.LanguageChanger_v2, and the row's key decides where the result goes: indexed keys
 * fill named_mob_name, and every other key is written by reflection into the public field that has
 * that name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI strings of the current language. Awake fills each string field from the row of
/// language_ui.csv (key,eng,kor) whose key is the field's name; named_mob_name from the rows
/// named_mob_name_0, named_mob_name_1, ...
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public string already_receieved;
    public string boss;
    public string buffSkill;
    public string cave_of_essence;
    public string elemental_rift;
    public string essense_ticket;
    public string lv_dmg;
    public string nest;
    public string not_enough_metarial;
    public string not_enough_ruby;
    public string npc_bot_checker_rebirth;
    public string npc_bot_checker_ruby_fly;
    public string remain_enter_count;
    public string reward;
    public string rift;
    public string rift_keeper;
    public string rift_master;
    public string rift_ticket;
    public string sand_watch_1;
    public string sand_watch_2;
    public string sec;
    public string server_connect_fail;
    public string skin_back_info;
    public string skin_costume_info;
    public string skin_helmet_info;
    public string stage;
    public string stat_dash_speed;
    public string summon;
    public string ticket_full;
    public string training;
    public string ulti_stone_mine;
    public string unsummon;

    public string[] named_mob_name;

    private readonly string named_mob_name_key = "named_mob_name_";

    void Awake()
    {
        GameManager gm = GameManager.instance;

        var rows = CSVReader.Read_Text("language_ui");
        var texts = new List<Language_Data>();
        var named = new List<string>();
        for (int i = 0; i < rows.Count; i++)
        {
            // texts grows by one row on each pass, so index i always points at the row just added.
            texts.Add(new Language_Data { eng = rows[i]["eng"], kor = rows[i]["kor"] });
            string text = gm.LanguageChanger_v2(texts, i);
            string key = rows[i]["key"];

            if (key.StartsWith(named_mob_name_key))
            {
                // The suffix must parse as an int, or int.Parse throws; named_mob_name_3 gives 3.
                int num = int.Parse(key.Substring(named_mob_name_key.Length));
                // Pads with empty strings so keys can arrive in any order: key 2 arriving first
                // gives ["", "", text], and numbers that never appear stay empty.
                while (named.Count <= num)
                {
                    named.Add("");
                }
                named[num] = text;
            }
            else
            {
                // Every other key must match a public instance field exactly, or GetField returns
                // null and SetValue throws.
                GetType().GetField(key).SetValue(this, text);
            }
        }
        named_mob_name = named.ToArray();
    }
}
