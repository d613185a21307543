/*
 * Keeps the player's lifetime counters and the profile page that shows them. Labels are localized
 * in Awake, then Load reads the saved counters from PlayerPrefs. The int counters go through
 * properties that clamp them, and several of those properties refresh their text right away. Save
 * runs on pause and on quit. The account name is read five seconds after loading, and each new
 * name is archived under numbered keys that LoadArchivedNickName reads back in order.
 */
using Keiwando.BigInteger;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoManager : MonoBehaviour
{
    /// <summary>
    /// Saved as a decimal string by Save and parsed back into a BigInteger by Load.
    /// </summary>
    public BigInteger total_touch; // 총 터치 횟수

    [SerializeField]
    int _total_mob_kill; // 총 몬스터 잡은 개체수
    [SerializeField]
    int _total_boss_kill; // 총 보스 잡은 개체수
    [SerializeField]
    int _total_skill; // 총 스킬 사용횟수
    [SerializeField]
    int _total_cash; // 총 상품 구매량
    [SerializeField]
    int _total_ad_view; // 총 광고 시청 횟수
    [SerializeField]
    int _total_quest_clear; // 총 퀘스트 클리어 횟수
    [SerializeField]
    int _total_mail; // 총 우편 수량
    [SerializeField]
    int _total_stage; // 총 점프한 스테이지
    [SerializeField]
    int _total_rubyfly; // 총 루비 획득
    [SerializeField]
    int _total_potion; // 총 포션 획득

    public int total_sword_skin;
    public int sword_skin_have;
    public int total_helmet_skin;
    public int helmet_skin_have;
    public int total_costume_skin;
    public int costume_skin_have;
    public int total_back_skin;
    public int back_skin_have;

    /// <summary>
    /// Read through gm.Load_Int_v3 with a default of 0, and written by Save with PlayerPrefs.SetInt
    /// under TOTAL_DUNGEON_CLEAR_SAVENAME.
    /// </summary>
    public int totalDungeonClear;

    public Text name_highest_stage;
    public Text info_highest_stage;
    public Text name_atk_power;
    public Text info_atk_power;
    public Text name_crit_chance;
    public Text info_crit_chance;
    public Text name_crit_dmg;
    public Text info_crit_dmg;
    public Text name_tap_soul;
    public Text info_tap_soul;
    public Text name_rebirth_count;
    public Text info_rebirth_count;
    public Text name_total_touch;
    public Text info_total_touch;
    public Text name_total_mob_kill;
    public Text info_total_mob_kill;
    public Text name_total_boss_kill;
    public Text info_total_boss_kill;
    public Text name_total_skill;
    public Text info_total_skill;
    public Text name_total_ad_view;
    public Text info_total_ad_view;
    public Text name_total_play_time;
    public Text info_total_play_time;
    public Text name_total_quest_clear;
    public Text info_total_quest_clear;
    public Text name_total_mail;
    public Text info_total_mail;
    public Text name_user_name;
    public Text info_user_name;
    public Text name_id;
    public Text info_id;
    public Text name_dash_atk;
    public Text info_dash_atk;
    public Text name_total_stage;
    public Text info_total_stage;
    public Text name_total_rubyfly;
    public Text info_total_rubyfly;
    public Text name_total_potion;
    public Text info_total_potion;
    public Text name_swordsmanship_lv;
    public Text info_swordsmanship_lv;
    public Text name_dash_speed;
    public Text info_dash_speed;

    public Text txt_soulatk_dmg;
    public Text txt_dash_crit_chance;
    public Text txt_sword_skin_have;
    public Text txt_helmet_skin_have;
    public Text txt_costume_skin_have;
    public Text txt_back_skin_have;
    public Text txt_stage_jump_chance;
    public Text[] txt_item_name;
    /// <summary>
    /// Localized labels, one per entry of gm.ep.ld_player_info. Indexes 0 to 19 go to the named
    /// labels and the rest go to txt_item_name.
    /// </summary>
    public string[] str_item_name;

    GameManager gm;
    public GameObject win_info;
    public readonly string TOTAL_DUNGEON_CLEAR_SAVENAME = "total_dungeon_clear";
    /// <summary>
    /// An index is appended to this prefix, giving keys numbered from 0 with no gaps.
    /// </summary>
    public readonly string NICK_NAME_ARCHIVE_SAVENAME = "nick_name_archive_";

    /// <summary>
    /// In-memory copy of the archived names, loaded in Awake and appended to by NickNameArchive.
    /// </summary>
    public List<string> nickNameArchiveList = new List<string>();


    public int total_mob_kill
    {
        get { return _total_mob_kill; }
        set
        {
            // Clamped between 0 and 2,000,000,000, just under int.MaxValue: a negative value
            // becomes 0 and 2,000,000,005 becomes 2,000,000,000.
            _total_mob_kill = Mathf.Clamp(value, 0, 2000000000);
            info_total_mob_kill.text = string.Format("{0:N0}", total_mob_kill);
        }
    }

    public int total_boss_kill
    {
        get { return _total_boss_kill; }
        set
        {
            _total_boss_kill = Mathf.Clamp(value, 0, 2000000000);
            info_total_boss_kill.text = string.Format("{0:N0}", total_boss_kill);
        }
    }

    public int total_skill
    {
        get { return _total_skill; }
        // This setter doesn't refresh any text; the skill count label is updated by Load and
        // Refresh.
        set { _total_skill = Mathf.Clamp(value, 0, 2000000000); }
    }

    public int total_cash
    {
        get { return _total_cash; }
        set { _total_cash = Mathf.Clamp(value, 0, 2000000000); }
    }

    public int total_ad_view
    {
        get { return _total_ad_view; }
        set { _total_ad_view = Mathf.Clamp(value, 0, 2000000000); }
    }

    public int total_quest_clear
    {
        get { return _total_quest_clear; }
        set
        {
            _total_quest_clear = Mathf.Clamp(value, 0, 2000000000);
            // Unlike the other counters, this one is written to PlayerPrefs on every set, and Save
            // does not write it.
            PlayerPrefs.SetInt("total_quest_clear", total_quest_clear);
            info_total_quest_clear.text = string.Format("{0:N0}", total_quest_clear);
        }
    }

    public int total_mail
    {
        get { return _total_mail; }
        set { _total_mail = Mathf.Clamp(value, 0, 2000000000); }
    }

    public int total_stage
    {
        get { return _total_stage; }
        set
        {
            _total_stage = Mathf.Clamp(value, 0, 2000000000);
            info_total_stage.text = string.Format("{0:N0}", total_stage);
        }
    }

    public int total_rubyfly
    {
        get { return _total_rubyfly; }
        set { _total_rubyfly = Mathf.Clamp(value, 0, 2000000000); }
    }

    public int total_potion
    {
        get { return _total_potion; }
        set
        {
            _total_potion = Mathf.Clamp(value, 0, 2000000000);
            info_total_potion.text = string.Format("{0:N0}", total_potion);
        }
    }

    private void Awake()
    {
        gm = GameManager.instance;


        // The array size follows the localization table, so the fixed labels below need at least
        // 20 entries.
        str_item_name = new string[gm.ep.ld_player_info.Count];
        for (int i = 0; i < str_item_name.Length; i++)
        {
            gm.Language_Changer(gm.ep.ld_player_info, i, ref str_item_name[i]);
        }

        name_user_name.text = str_item_name[0];
        name_highest_stage.text = str_item_name[1];
        name_atk_power.text = str_item_name[2];
        name_crit_chance.text = str_item_name[3];
        name_crit_dmg.text = str_item_name[4];
        name_tap_soul.text = str_item_name[5];
        name_rebirth_count.text = str_item_name[6];
        name_dash_atk.text = str_item_name[7];
        name_total_boss_kill.text = str_item_name[8];
        name_total_skill.text = str_item_name[9];
        name_total_ad_view.text = str_item_name[10];
        name_total_play_time.text = str_item_name[11];
        name_total_quest_clear.text = str_item_name[12];
        name_total_mail.text = str_item_name[13];
        name_total_touch.text = str_item_name[14];
        name_total_mob_kill.text = str_item_name[15];
        name_total_stage.text = str_item_name[16];
        name_total_rubyfly.text = str_item_name[17];
        name_total_potion.text = str_item_name[18];
        name_swordsmanship_lv.text = str_item_name[19];
        // The dash speed label comes from gm.lm, not from the table.
        name_dash_speed.text = gm.lm.stat_dash_speed;

        // txt_item_name is indexed with the same i, so it needs as many slots as the table even
        // though slots 0 to 19 go unused.
        for (int i = 20; i < str_item_name.Length; i++)
        {
            txt_item_name[i].text = str_item_name[i];
        }

        name_id.text = "ID";

        // The archive is loaded before Load schedules Get_Name, which compares the account name
        // against it.
        LoadArchivedNickName();
        Load();
    }

    public void Load()
    {
        total_touch = new BigInteger("0");
        if (PlayerPrefs.HasKey("total_touch"))
        {
            total_touch = new BigInteger(PlayerPrefs.GetString("total_touch"));
            info_total_touch.text = string.Format("{0:N0}", total_touch);
        }
        else
        {
            // On first run this stores "0" so the key exists; the touch text is not set on this
            // path.
            PlayerPrefs.SetString("total_touch", "0");
            total_touch = new BigInteger(PlayerPrefs.GetString("total_touch"));
        }

        if (PlayerPrefs.HasKey("total_mob_kill"))
        {
            // The property setter clamps the saved value as it is read.
            total_mob_kill = PlayerPrefs.GetInt("total_mob_kill");
            info_total_mob_kill.text = string.Format("{0:N0}", total_mob_kill);
        }

        if (PlayerPrefs.HasKey("total_boss_kill"))
        {
            total_boss_kill = PlayerPrefs.GetInt("total_boss_kill");
            info_total_boss_kill.text = string.Format("{0:N0}", total_boss_kill);
        }

        if (PlayerPrefs.HasKey("total_skill"))
        {
            total_skill = PlayerPrefs.GetInt("total_skill");
            info_total_skill.text = string.Format("{0:N0}", total_skill);
        }

        if (PlayerPrefs.HasKey("total_cash"))
        {
            total_cash = PlayerPrefs.GetInt("total_cash");
            // The VIP buff is refreshed right after total_cash is read, so this happens only when
            // the key exists.
            gm.cash_mgr.Refresh_Vip_Buff();
        }

        if (PlayerPrefs.HasKey("total_ad_view"))
        {
            total_ad_view = PlayerPrefs.GetInt("total_ad_view");
            // Uses plain {0} here and for the quest count, so these show no thousands separators,
            // unlike most of the counters.
            info_total_ad_view.text = string.Format("{0}", total_ad_view);
        }

        if (PlayerPrefs.HasKey("total_quest_clear"))
        {
            total_quest_clear = PlayerPrefs.GetInt("total_quest_clear");
            info_total_quest_clear.text = string.Format("{0}", total_quest_clear);
        }

        if (PlayerPrefs.HasKey("total_mail"))
        {
            total_mail = PlayerPrefs.GetInt("total_mail");
            info_total_mail.text = string.Format("{0:N0}", total_mail);
        }

        // Invoke calls Get_Name by its string name after 5 seconds, so renaming that method would
        // stop the call without any compile error.
        Invoke("Get_Name", 5);
        info_id.text = PlayerPrefs.GetString("id");

        if (PlayerPrefs.HasKey("total_stage"))
        {
            total_stage = PlayerPrefs.GetInt("total_stage");
            info_total_stage.text = string.Format("{0:N0}", total_stage);
        }

        if (PlayerPrefs.HasKey("total_rubyfly"))
        {
            total_rubyfly = PlayerPrefs.GetInt("total_rubyfly");
            info_total_rubyfly.text = string.Format("{0:N0}", total_rubyfly);
        }

        if (PlayerPrefs.HasKey("total_potion"))
        {
            total_potion = PlayerPrefs.GetInt("total_potion");
            info_total_potion.text = string.Format("{0:N0}", total_potion);
        }

        totalDungeonClear = gm.Load_Int_v3(TOTAL_DUNGEON_CLEAR_SAVENAME, 0);
    }

    void Get_Name()
    {
        // When the social platform is not authenticated, "User" is shown and nothing is archived.
        if (Social.localUser.authenticated)
        {
            info_user_name.text = Social.localUser.userName;
            NickNameArchive(Social.localUser.userName);
        }
        else
        {
            info_user_name.text = "User";
        }
    }

    private void OnApplicationPause()
    {
        Save();
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    public void Save()
    {
        // Concatenating with "" stores the BigInteger's decimal string, which Load parses back.
        PlayerPrefs.SetString("total_touch", total_touch + "");
        PlayerPrefs.SetInt("total_mob_kill", total_mob_kill);
        PlayerPrefs.SetInt("total_boss_kill", total_boss_kill);
        PlayerPrefs.SetInt("total_skill", total_skill);

        PlayerPrefs.SetInt("total_stage", total_stage);
        PlayerPrefs.SetInt("total_rubyfly", total_rubyfly);
        PlayerPrefs.SetInt("total_potion", total_potion);
        PlayerPrefs.SetInt(TOTAL_DUNGEON_CLEAR_SAVENAME, totalDungeonClear);

        // Also stores the mail manager's ad timer under that manager's own save name.
        PlayerPrefs.SetFloat(gm.mail_mgr.ad_timer_savename, gm.mail_mgr.ad_timer);
    }

    public void Refresh()
    {
        info_total_touch.text = string.Format("{0:N0}", total_touch);
        gm.info.info_total_skill.text = string.Format("{0:N0}", gm.info.total_skill);
        // Play time text is refreshed by the dev manager, not here.
        gm.dev_mgr.RefreshPlayTime();
    }

    void LoadArchivedNickName()
    {
        // Keys are read in order from index 0 and reading stops at the first missing index, so a
        // gap hides every later name.
        nickNameArchiveList.Clear();

        int i = 0;

        while (true)
        {
            if (PlayerPrefs.HasKey(NICK_NAME_ARCHIVE_SAVENAME + i))
            {
                nickNameArchiveList.Add(PlayerPrefs.GetString(NICK_NAME_ARCHIVE_SAVENAME + i));
            }
            else
            {
                Debug.LogWarning("아카이브된 닉네임 불러오기 종료. 종료시점: " + i);
                break;
            }

            // The check runs after adding, so at most 32 names (indexes 0 to 31) are read.
            if (i > 30)
            {
                Debug.Log("비정상적인 반복횟수. 불러오기 종료");
                break;
            }

            i++;
        }
    }


    /// <summary>
    /// 닉네임을 아카이브(기록)한다. 만약 최근 불러온 닉네임이 아카이브된 값과 일치한다면 진행하지 않는다.
    /// </summary>
    public void NickNameArchive(string nickName)
    {
        // Counts the entries that differ, up to the first match; the count reaches the list size
        // only when the name isn't in the list.
        int checkCount = 0;

        for(int i = 0; i < nickNameArchiveList.Count; i++)
        {
            if(nickNameArchiveList[i] != nickName)
            {
                checkCount++;
            }
            else
            {
                Debug.LogWarning("아카이브 대조 종료. 종료시점: " + i);
                break;
            }
        }

        // Example: with the list [A, B] and the name C, checkCount is 2, so C is saved under
        // prefix + 2 and appended. The name A breaks at i = 0 with checkCount 0, so nothing is
        // saved. An empty list always saves at index 0.
        if(checkCount == nickNameArchiveList.Count)
        {
            Debug.LogWarning(nickNameArchiveList.Count + "번째 닉네임 아카이브완료: " + nickName);
            // The key index is the list count, which matches the next free key only while the list
            // mirrors the saved keys one to one.
            PlayerPrefs.SetString(NICK_NAME_ARCHIVE_SAVENAME + nickNameArchiveList.Count, nickName);
            nickNameArchiveList.Add(nickName);
        }

        ClearDuplicatedArchivedNickName();
    }


    /// <summary>
    /// 닉네임 아카이브에서 중복된 값을 지운다.
    /// </summary>
    public void ClearDuplicatedArchivedNickName()
    {
        for (int i = 0; i < nickNameArchiveList.Count; i++)
        {
            // Scans backward from the end down to i so that RemoveAt doesn't shift entries still
            // to be checked, and the first occurrence is kept. Example: for [A, B, A, A], i = 0
            // removes indexes 3 and 2, leaving [A, B].
            for (int k = nickNameArchiveList.Count - 1; k > i; k--)
            {
                if (nickNameArchiveList[i] == nickNameArchiveList[k])
                {
                    // Only the in-memory list changes; the saved PlayerPrefs keys stay as they
                    // were.
                    nickNameArchiveList.RemoveAt(k);
                }
            }
        }
    }
}
