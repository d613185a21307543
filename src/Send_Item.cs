/*
 * Fetches items owed to the saved player id and applies them to the game's managers. Get_Item
 * starts Cor_Get_Item unless one is pending, and the coroutine shows the loading icon during the
 * request. If the answer's sendItem value starts with a brace, it is a whole save, written locally
 * through the cloud manager. Otherwise it is a comma list of entries, each an item code followed
 * by its amount, which are matched against data_item_name and applied by a switch. Every
 * successful answer ends with the ban check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using Keiwando.BigInteger;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

public class Send_Item : MonoBehaviour
{
    public string str;

    public string[] array;

    public string[] item_name;
    public string[] item_ea;
    public string[] data_item_name;
    public bool is_on = false;

    private static Dictionary<string, int> bhq;

    /// <summary>
    /// Read on each use instead of cached, so it reflects the current GameManager.instance.
    /// </summary>
    GameManager gm
    {
        get
        {
            return GameManager.instance;
        }
    }

    void Awake()
    {
        // Forces one slot of the code table to "cheat", so entries with that name reach the cheat
        // case whatever the inspector holds there. The array needs at least 30 slots, or Awake
        // throws.
        data_item_name[29] = "cheat";
    }

    public void Get_Item()
    {
        // While a request is pending, further calls do nothing, so repeated taps send a single
        // request.
        if(!is_on)
        {
            StartCoroutine(Cor_Get_Item());
        }
    }
    
    IEnumerator Cor_Get_Item()
    {
        is_on = true;
        gm.daily_check.icon_loading.SetActive(true);

        UnityWebRequest www = UnityWebRequest.Get("https://game-server.example/api/v1/users/" + PlayerPrefs.GetString("id") + "/receive_item?readOnly=n");
        yield return www.Send();

        gm.daily_check.icon_loading.SetActive(false);
        // Cleared once the answer is in, so a bad answer that ends the coroutine allows a retry.
        is_on = false;

        if (www.isNetworkError || www.isHttpError)
        {
            gm.mm.Pop_Message(gm.lm.server_connect_fail);
            yield break;
        }
        else
        {
            JsonData data = JsonMapper.ToObject(www.downloadHandler.text);
            Debug.Log(www.downloadHandler.text);
            str = data["sendItem"].ToString();

            // A leading brace marks a full save in JSON form, which replaces local data instead of
            // adding items; no popup follows on this branch.
            if(str.StartsWith("{"))
            {
                GameManager.instance.cloud.obj_load_window.SetActive(true);
                Debug.LogWarning(str);
                // ruby_check is turned off before the save is written and is not turned back on
                // here.
                gm.ruby_check = false;
                PlayerData d = JsonUtility.FromJson<PlayerData>(str);
                gm.cloud.WriteDataToLocal(d);
            }
            else
            {
                // Example: "ruby50,fire3" gives the entries "ruby50" and "fire3", and the name and
                // amount arrays get one slot per entry.
                array = str.Split(',');
                item_ea = new string[array.Length];
                item_name = new string[array.Length];

                for (int i = 0; i < array.Length; i++)
                {
                    // Codes are found with Contains, and later matches overwrite earlier ones. If
                    // one code contains another, as rp does rpdun_0, the one listed later in
                    // data_item_name wins for an entry that contains both.
                    for (int j = 0; j < data_item_name.Length; j++)
                    {
                        if (array[i].Contains(data_item_name[j]))
                        {
                            item_name[i] = data_item_name[j];
                            // The amount is everything after the first name-length characters, so
                            // "ruby50" yields "50"; this assumes the code starts the entry.
                            item_ea[i] = array[i].Substring(data_item_name[j].Length);
                        }
                    }
                }

                // Entries are applied in list order. An entry that matched no code keeps a null
                // name, which falls to the default case and is only logged.
                for (int i = 0; i < item_name.Length; i++)
                {
                    switch (item_name[i])
                    {
                        default:
                            Debug.Log("item code is wrong");
                            break;
                        case "rp":
                            // The rp and hc amounts are parsed as BigInteger. The int cases use
                            // int.Parse, which throws on text that is not a whole number in int
                            // range. That exception ends the coroutine before the popup and the
                            // ban check.
                            gm.rm.rp += new BigInteger(item_ea[i]);
                            break;
                        case "rfp":
                            gm.rift_mgr.rfp += int.Parse(item_ea[i]);
                            break;
                        case "us":
                            gm.ultimate_stone += int.Parse(item_ea[i]);
                            break;
                        case "fire":
                            gm.pm.fire_element += int.Parse(item_ea[i]);
                            break;
                        case "water":
                            gm.pm.water_element += int.Parse(item_ea[i]);
                            break;
                        case "earth":
                            gm.pm.earth_element += int.Parse(item_ea[i]);
                            break;
                        case "hc":
                            gm.bhm.bp += new BigInteger(item_ea[i]);
                            break;
                        case "sp":
                            gm.stage_point_mgr.stage_point += int.Parse(item_ea[i]);
                            break;
                        case "sp_boost":
                            gm.stage_point_mgr.sp_boost += int.Parse(item_ea[i]);
                            break;
                        case "ruby":
                            gm.ruby += int.Parse(item_ea[i]);
                            break;
                        case "food":
                            gm.food_mgr.food_material += int.Parse(item_ea[i]);
                            break;
                        case "exp":
                            gm.exp += int.Parse(item_ea[i]);
                            break;
                        case "cash":
                            gm.cash_mgr.AddCash(int.Parse(item_ea[i]));
                            break;
                        case "time":
                            gm.dev_mgr.new_playtime += int.Parse(item_ea[i]);
                            break;
                        case "gauntlet":
                            // Codes like this one and the dungeon levels ignore any text after the
                            // name. Gauntlet turns push attack on in memory and in PlayerPrefs,
                            // limits touches to 1 and relabels the button.
                            gm.am.btn_push_atk.SetActive(true);
                            PlayerPrefs.SetInt("push_attack", 1);
                            PlayerPrefs.SetInt("push_atk_state", 1);
                            gm.am.push_atk_on = true;
                            gm.push_attack = true;
                            gm.am.touch_limit = 1;
                            gm.am.txt_push_atk.text = "끄기";
                            break;
                        // Each rpdun_N saves ticket level N, then calls Refresh_Ticket_Max and
                        // refills the tickets to the maximum it leaves behind.
                        case "rpdun_0":
                            gm.rp_dun_mgr.rp_ticket_lv = 0;
                            PlayerPrefs.SetInt(gm.rp_dun_mgr.rp_ticket_lv_savename, gm.rp_dun_mgr.rp_ticket_lv);
                            gm.rp_dun_mgr.Refresh_Ticket_Max();
                            gm.rp_dun_mgr.rp_ticket = gm.rp_dun_mgr.rp_ticket_max;
                            break;
                        case "rpdun_1":
                            gm.rp_dun_mgr.rp_ticket_lv = 1;
                            PlayerPrefs.SetInt(gm.rp_dun_mgr.rp_ticket_lv_savename, gm.rp_dun_mgr.rp_ticket_lv);
                            gm.rp_dun_mgr.Refresh_Ticket_Max();
                            gm.rp_dun_mgr.rp_ticket = gm.rp_dun_mgr.rp_ticket_max;
                            break;
                        case "rpdun_2":
                            gm.rp_dun_mgr.rp_ticket_lv = 2;
                            PlayerPrefs.SetInt(gm.rp_dun_mgr.rp_ticket_lv_savename, gm.rp_dun_mgr.rp_ticket_lv);
                            gm.rp_dun_mgr.Refresh_Ticket_Max();
                            gm.rp_dun_mgr.rp_ticket = gm.rp_dun_mgr.rp_ticket_max;
                            break;
                        case "rpdun_3":
                            gm.rp_dun_mgr.rp_ticket_lv = 3;
                            PlayerPrefs.SetInt(gm.rp_dun_mgr.rp_ticket_lv_savename, gm.rp_dun_mgr.rp_ticket_lv);
                            gm.rp_dun_mgr.Refresh_Ticket_Max();
                            gm.rp_dun_mgr.rp_ticket = gm.rp_dun_mgr.rp_ticket_max;
                            break;
                        case "rpdun_4":
                            gm.rp_dun_mgr.rp_ticket_lv = 4;
                            PlayerPrefs.SetInt(gm.rp_dun_mgr.rp_ticket_lv_savename, gm.rp_dun_mgr.rp_ticket_lv);
                            gm.rp_dun_mgr.Refresh_Ticket_Max();
                            gm.rp_dun_mgr.rp_ticket = gm.rp_dun_mgr.rp_ticket_max;
                            break;
                        // gemdun_N sets level N with a maximum of twice the level, so gemdun_3
                        // fills the tickets to 6.
                        case "gemdun_1":
                            gm.jd.jd_ticket_lv = 1;
                            PlayerPrefs.SetInt(gm.jd.jd_ticket_lv_savename, gm.jd.jd_ticket_lv);
                            gm.jd.jd_ticket_max = gm.jd.jd_ticket_lv * 2;
                            gm.jd.jd_ticket = gm.jd.jd_ticket_max;
                            gm.jd.Refresh_Jewel_Package();
                            break;
                        case "gemdun_2":
                            gm.jd.jd_ticket_lv = 2;
                            PlayerPrefs.SetInt(gm.jd.jd_ticket_lv_savename, gm.jd.jd_ticket_lv);
                            gm.jd.jd_ticket_max = gm.jd.jd_ticket_lv * 2;
                            gm.jd.jd_ticket = gm.jd.jd_ticket_max;
                            gm.jd.Refresh_Jewel_Package();
                            break;
                        case "gemdun_3":
                            gm.jd.jd_ticket_lv = 3;
                            PlayerPrefs.SetInt(gm.jd.jd_ticket_lv_savename, gm.jd.jd_ticket_lv);
                            gm.jd.jd_ticket_max = gm.jd.jd_ticket_lv * 2;
                            gm.jd.jd_ticket = gm.jd.jd_ticket_max;
                            gm.jd.Refresh_Jewel_Package();
                            break;
                        case "gemdun_4":
                            gm.jd.jd_ticket_lv = 4;
                            PlayerPrefs.SetInt(gm.jd.jd_ticket_lv_savename, gm.jd.jd_ticket_lv);
                            gm.jd.jd_ticket_max = gm.jd.jd_ticket_lv * 2;
                            gm.jd.jd_ticket = gm.jd.jd_ticket_max;
                            gm.jd.Refresh_Jewel_Package();
                            break;
                        case "gemdun_5":
                            gm.jd.jd_ticket_lv = 5;
                            PlayerPrefs.SetInt(gm.jd.jd_ticket_lv_savename, gm.jd.jd_ticket_lv);
                            gm.jd.jd_ticket_max = gm.jd.jd_ticket_lv * 2;
                            gm.jd.jd_ticket = gm.jd.jd_ticket_max;
                            gm.jd.Refresh_Jewel_Package();
                            break;
                        // petdun_N fills tickets to default_ticket_ea plus data_extra_ticket at
                        // index N, so that array needs at least N+1 entries.
                        case "petdun_0":
                            gm.pet_dun.pet_ticket_lv = 0;
                            PlayerPrefs.SetInt(gm.pet_dun.pet_ticket_lv_savename, gm.pet_dun.pet_ticket_lv);
                            gm.pet_dun.pet_ticket = gm.pet_dun.default_ticket_ea + gm.pet_dun.data_extra_ticket[gm.pet_dun.pet_ticket_lv];
                            gm.pet_dun.Refresh_Pet_Package();
                            break;
                        case "petdun_1":
                            gm.pet_dun.pet_ticket_lv = 1;
                            PlayerPrefs.SetInt(gm.pet_dun.pet_ticket_lv_savename, gm.pet_dun.pet_ticket_lv);
                            gm.pet_dun.pet_ticket = gm.pet_dun.default_ticket_ea + gm.pet_dun.data_extra_ticket[gm.pet_dun.pet_ticket_lv];
                            gm.pet_dun.Refresh_Pet_Package();
                            break;
                        case "petdun_2":
                            gm.pet_dun.pet_ticket_lv = 2;
                            PlayerPrefs.SetInt(gm.pet_dun.pet_ticket_lv_savename, gm.pet_dun.pet_ticket_lv);
                            gm.pet_dun.pet_ticket = gm.pet_dun.default_ticket_ea + gm.pet_dun.data_extra_ticket[gm.pet_dun.pet_ticket_lv];
                            gm.pet_dun.Refresh_Pet_Package();
                            break;
                        case "petdun_3":
                            gm.pet_dun.pet_ticket_lv = 3;
                            PlayerPrefs.SetInt(gm.pet_dun.pet_ticket_lv_savename, gm.pet_dun.pet_ticket_lv);
                            gm.pet_dun.pet_ticket = gm.pet_dun.default_ticket_ea + gm.pet_dun.data_extra_ticket[gm.pet_dun.pet_ticket_lv];
                            gm.pet_dun.Refresh_Pet_Package();
                            break;
                        case "bless":
                            gm.dr.daily_reward_count += int.Parse(item_ea[i]);
                            break;
                        case "resetpackage":
                            gm.cash_mgr.ResetPackageBuyCount();
                            break;
                        case "hon":
                            // The amount goes to AddHon as raw text, and Save(true) is called
                            // right after.
                            EpicSwordManager.instance.AddHon(item_ea[i]);
                            EpicSwordManager.instance.Save(true);
                            break;
                        case "hunterpack":
                            // The amount sets ticket level, maximum and current tickets at once,
                            // so "hunterpack3" gives 3 of 3 tickets.
                            gm.bhm.ticket_lv = int.Parse(item_ea[i]);
                            PlayerPrefs.SetInt(gm.bhm.ticket_lv_savename, gm.bhm.ticket_lv);
                            gm.bhm.max_ticket = gm.bhm.ticket_lv;
                            gm.bhm.ticket = gm.bhm.max_ticket;
                            gm.bhm.Refresh_Bounty_Package();
                            break;
                        case "cheat":
                            gm.cheat.gameObject.SetActive(true);
                            break;
                        // An explicit empty case keeps this code out of the default log.
                        case "data_overwrite":
                            break;
                    }
                }

                // An empty sendItem splits into a single empty entry, which selects the
                // nothing-to-restore popup. Otherwise the completion popup shows, even when some
                // entries matched no code.
                if (array[0] == string.Empty)
                {
                    gm.mm.Pop_Message("복구 받을 아이템이 없습니다");
                }
                else
                {
                    gm.mm.Pop_Message("복구 아이템 수령이 완료되었습니다");
                }
            }
        }
        // Reached after either branch of a successful answer, but not after a failed request,
        // which leaves the coroutine early.
        gm.server.Ban_Check();
    }
}
