/*
 * Drives the fixed array of Quest slots. On Awake it localises names, gives each slot its
 * PlayerPrefs keys, rolls a first set of quests when the tutorial key is missing, then loads each
 * slot and calls its Setting. Refresh sorts the slots into per-type lists, and the Add_*_Count
 * methods walk those lists to increment goal, so Refresh must run whenever a slot's qt changes.
 * Get_New_Quest spends one refresh count to reroll distinct types and rewards for every slot.
 * Refresh_Alert_State shows obj_alert while any uncleared slot has reached its goal.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Keiwando.BigInteger;
using UnityEngine.Events;

public class QuestControl : MonoBehaviour
{
    public GameObject win_quest;
    public Quest[] quest;

    public GameObject obj_alert;

    public Text txt_refresh_count;
    public int refresh_count_max;
    [SerializeField]
    private int _refresh_count;

    /// <summary>
    /// Scratch array holding the types picked for each slot during Get_New_Quest; it must be at
    /// least as long as quest.
    /// </summary>
    public int[] quest_types;
    public int[] count;

    /// <summary>
    /// Indexed by quest type value, so each array needs an entry for every type in use; data_reward
    /// is indexed by reward type value instead.
    /// </summary>
    public string[] data_name;
    public int[] data_goal;
    public int[] data_reward;

    private const string quest_tutorial_savename = "new_quest_tutorial";
    private const string quest_clear_state_savename = "new_quest_clear_";
    private const string quest_type_savename = "new_quest_type_";
    private const string quest_goal_savename = "new_quest_goal_";
    private const string reward_type_savename = "new_quest_reward_type_";
    private const string reward_type_num_savename = "new_quest_reward_type_num_";
    /// <summary>
    /// The per-slot key prefixes get the slot index appended, so slot 2's progress is saved under
    /// new_quest_goal_2.
    /// </summary>
    public string refresh_count_savename = "new_quest_refresh_count";

    /// <summary>
    /// Localised label placed in front of the refresh counter text.
    /// </summary>
    private string refresh_quest;

    /// <summary>
    /// Per-type lists rebuilt by Refresh; a slot appears in exactly one list, chosen by its qt.
    /// </summary>
    public List<Quest> quest_count_atk = new List<Quest>();
    public List<Quest> quest_mob_kill = new List<Quest>();
    public List<Quest> quest_boss_kill = new List<Quest>();
    public List<Quest> quest_clear_stage = new List<Quest>();
    public List<Quest> quest_use_skill = new List<Quest>();
    public List<Quest> quest_got_mail = new List<Quest>();
    public List<Quest> quest_play_time = new List<Quest>();
    public List<Quest> quest_dungeon = new List<Quest>();
    public List<Quest> quest_small_mob = new List<Quest>();
    public List<Quest> quest_medium_mob = new List<Quest>();
    public List<Quest> quest_big_mob = new List<Quest>();

    public List<int> quest_type_list = new List<int>();
    private GameManager gm;
    public BigInteger current_reward_rp;

    /// <summary>
    /// The setter clamps before saving, so 12 with a maximum of 10 stores 10 and -1 stores 0, then
    /// persists the value and redraws the label.
    /// </summary>
    public int refresh_count
    {
        get { return _refresh_count; }
        set
        {
            _refresh_count = Mathf.Clamp(value, 0, refresh_count_max);
            PlayerPrefs.SetInt(refresh_count_savename, _refresh_count);
            txt_refresh_count.text = string.Format("{2} <color=#FFB300FF>{0}/{1}</color>", refresh_count, refresh_count_max, refresh_quest);
        }
    }

    private void Awake()
    {
        gm = GameManager.instance;
        current_reward_rp = new BigInteger("0");
        Setting();
    }

    private void Setting()
    {
        for (int i = 0; i < data_name.Length; i++)
        {
            // Names are localised in place, so Quest.Setting, which reads data_name, must run
            // after this.
            gm.Language_Changer(gm.ep.ld_contract_list, i, ref data_name[i]);
        }

        gm.Language_Changer(gm.ep.ld_contract, 0, ref refresh_quest);

        // This hard-coded maximum replaces any inspector value, and it must be set before the load
        // and label below use it.
        refresh_count_max = 10;
        gm.Load_Int_v2(ref refresh_count_savename, ref _refresh_count, refresh_count_max);
        // Writes the label directly instead of going through the property, so the loaded value is
        // neither clamped nor saved again here.
        txt_refresh_count.text = string.Format("{2} <color=#FFB300FF>{0}/{1}</color>", refresh_count, refresh_count_max, refresh_quest);

        for (int i = 0; i < quest.Length; i++)
        {
            Quest _quest = quest[i];
            // Keys must be assigned before the tutorial roll and the load loop, since both read
            // and write through them.
            _quest.clear_state_savename = quest_clear_state_savename + i;
            _quest.type_savename = quest_type_savename + i;
            _quest.goal_savename = quest_goal_savename + i;
            _quest.reward_savename = reward_type_savename + i;
            _quest.reward_num_savename = reward_type_num_savename + i;
        }

        // The marker key is written only after the first roll, so this branch runs once per save.
        if (!PlayerPrefs.HasKey(quest_tutorial_savename))
        {
            // 처음 퀘스트 시작했을 때.
            Get_New_Quest();
            PlayerPrefs.SetInt(quest_tutorial_savename, 1);
        }

        for (int i = 0; i < quest.Length; i++)
        {
            Quest _quest = quest[i];
            _quest.qt = ((Quest_Type)PlayerPrefs.GetInt(_quest.type_savename));

            _quest.rt = (Reward_Type)PlayerPrefs.GetInt(_quest.reward_savename);
            _quest.reward_type_num = PlayerPrefs.GetInt(_quest.reward_num_savename);

            // goal_origin must be set before goal, because the goal setter compares against it.
            _quest.goal_origin = data_goal[(int)_quest.qt];
            // clear_state is still unloaded here, so the goal setter checks the slot's previous
            // flag; loading clear_state next then corrects the visible state.
            _quest.goal = PlayerPrefs.GetInt(_quest.goal_savename);

            _quest.clear_state = Convert.ToBoolean(PlayerPrefs.GetInt(_quest.clear_state_savename));
            _quest.Setting();
        }

        Refresh();
    }

    public void Open_Window()
    {
        // Exp-reward slots show current_reward_rp, so it is recomputed each time the window opens,
        // and only those slots are redrawn.
        Count_Reward_Rp();

        for (int i = 0; i < quest.Length; i++)
        {
            Quest _quest = quest[i];
            if (_quest.rt == Reward_Type.exp)
                _quest.Setting();
        }
    }

    public void Refresh()
    {
        // The lists are cleared first, so a slot whose type changed does not stay in its old list
        // and keep counting.
        quest_count_atk.Clear();
        quest_mob_kill.Clear();
        quest_boss_kill.Clear();
        quest_clear_stage.Clear();
        quest_use_skill.Clear();
        quest_got_mail.Clear();
        quest_play_time.Clear();
        quest_dungeon.Clear();
        quest_small_mob.Clear();
        quest_medium_mob.Clear();
        quest_big_mob.Clear();

        // 퀘스트 타입에 따른 리스트 초기화.
        for (int i = 0; i < quest.Length; i++)
        {
            Quest _quest = quest[i];
            switch(_quest.qt)
            {
                case Quest_Type.count_atk:
                    quest_count_atk.Add(_quest);
                    break;

                case Quest_Type.kill_mob:
                    quest_mob_kill.Add(_quest);
                    break;

                case Quest_Type.kill_boss:
                    quest_boss_kill.Add(_quest);
                    break;

                case Quest_Type.clear_stage:
                    quest_clear_stage.Add(_quest);
                    break;

                case Quest_Type.use_skill:
                    quest_use_skill.Add(_quest);
                    break;

                case Quest_Type.got_mail:
                    quest_got_mail.Add(_quest);
                    break;

                case Quest_Type.play_time:
                    quest_play_time.Add(_quest);
                    break;

                case Quest_Type.dungeon:
                    quest_dungeon.Add(_quest);
                    break;

                case Quest_Type.small_mob:
                    quest_small_mob.Add(_quest);
                    break;

                case Quest_Type.medium_mob:
                    quest_medium_mob.Add(_quest);
                    break;

                // Types without a case are left out of every list, so no counter method advances
                // them.
                case Quest_Type.big_mob:
                    quest_big_mob.Add(_quest);
                    break;
            }
        }

        Refresh_Alert_State();
    }

    public void Ask_Get_New_Quest()
    {
        if(refresh_count > 0)
        {
            // Only asks for confirmation; Get_New_Quest is passed as the callback and checks the
            // count again itself.
            gm.mm.Open_Buy_Message(buy_message_type.use, "Btn_1x1_Quest", refresh_quest, "check_mark_green", 0, Get_New_Quest);
        }
    }

    public void Get_New_Quest()
    {
        if (refresh_count > 0)
        {
            // The count is spent before rolling, and the property setter saves the new value
            // straight away.
            refresh_count--;

            #region 무작위 타입 설정.
            quest_type_list.Clear();

            // Builds the candidate list 0 to data_name.Length - 1 so each type can be drawn only
            // once.
            for (int i = 0; i < data_name.Length; i++)
            {
                quest_type_list.Add(i);
            }

            for (int i = 0; i < quest.Length; i++)
            {
                // The range starts at 1, so the item at index 0, type 0, is never drawn. Example:
                // five types and three slots give a list of 0 to 4 and a first draw from indices 1
                // to 4. The list must keep at least two items for every draw, so data_name.Length
                // must exceed quest.Length.
                int rnd = UnityEngine.Random.Range(1, quest_type_list.Count);
                quest_types[i] = quest_type_list[rnd];
                // Removing the drawn entry keeps the types distinct across slots.
                quest_type_list.RemoveAt(rnd);
            }
            #endregion

            #region 무작위 퀘스트 지정.
            for (int i = 0; i < quest.Length; i++)
            {
                Quest _quest = quest[i];
                _quest.qt = ((Quest_Type)quest_types[i]);
                PlayerPrefs.SetInt(_quest.type_savename, ((int)_quest.qt));

                // 지급 보상
                _quest.rt = ((Reward_Type)UnityEngine.Random.Range(1, data_reward.Length));
                if(i > 0)
                {
                    // Rerolls until this slot's reward differs from the previous slot's; the loop
                    // can only end when at least two reward types are available, meaning
                    // data_reward.Length of at least 3.
                    while(_quest.rt == quest[i - 1].rt)
                    {
                        _quest.rt = ((Reward_Type)UnityEngine.Random.Range(1, data_reward.Length));
                    }
                }
                PlayerPrefs.SetInt(_quest.reward_savename, ((int)_quest.rt));

                switch (_quest.rt)
                {
                    default:
                        _quest.reward_type_num = 0;
                        break;

                    case Reward_Type.melee_helper_piece:
                        // Helper index 0 is excluded here as well; the drawn index selects the
                        // icon and the reward.
                        _quest.reward_type_num = UnityEngine.Random.Range(1, gm.melee_helper_mgr.helper.Length);
                        break;

                    case Reward_Type.range_helper_piece:
                        _quest.reward_type_num = UnityEngine.Random.Range(1, gm.range_helper_mgr.helper.Length);
                        break;

                    case Reward_Type.elemental:
                        // Gives 0, 1 or 2, matching the three element cases in Quest.Setting and
                        // Get_Reward.
                        _quest.reward_type_num = UnityEngine.Random.Range(0, 3);
                        break;
                }

                PlayerPrefs.SetInt(_quest.reward_num_savename, _quest.reward_type_num);

                _quest.goal_origin = data_goal[((int)_quest.qt)];
                // Resetting goal while the slot may still be cleared saves 0 without touching the
                // UI; clearing the flag next shows the body again.
                _quest.goal = 0;

                _quest.clear_state = false;
                PlayerPrefs.SetInt(_quest.clear_state_savename, 0);

                // The clear_state setter does not hide the reward button, so it is hidden
                // explicitly here.
                _quest.btn_reward.SetActive(false);

                _quest.Setting();
                gm.Play_SoundEff("shop_bell");
            }
            #endregion

            // The lists must be rebuilt after the types change, or the counters would advance the
            // old assignments.
            Refresh();

            gm.Close_Buy_Message();

            // During the first roll from Setting the marker key is not written yet, so the cloud
            // save is skipped then.
            if (PlayerPrefs.HasKey(quest_tutorial_savename))
            {
                gm.cloud.SaveData();
            }
        }
    }

    public void Refresh_Alert_State()
    {
        // Starts hidden and turns on at the first uncleared slot whose goal is reached.
        obj_alert.SetActive(false);
        for (int i = 0; i < quest.Length; i++)
        {
            Quest _quest = quest[i];
            if (_quest.clear_state == false && _quest.goal >= _quest.goal_origin)
            {
                obj_alert.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Each goal increment goes through the Quest setter, which saves the count and can reveal the
    /// reward button.
    /// </summary>
    public void Add_Count_Atk_Count()
    {
        if(quest_count_atk.Count > 0)
        {
            for (int i = 0; i < quest_count_atk.Count; i++)
            {
                quest_count_atk[i].goal++;
            }
        }
    }

    public void Add_Mob_Kill_Count()
    {
        if (quest_mob_kill.Count > 0)
        {
            for (int i = 0; i < quest_mob_kill.Count; i++)
            {
                quest_mob_kill[i].goal++;
            }
        }
    }

    public void Add_Boss_Kill_Count()
    {
        for (int i = 0; i < quest_boss_kill.Count; i++)
        {
            quest_boss_kill[i].goal++;
        }
    }

    public void Add_Clear_Stage_Count()
    {
        for (int i = 0; i < quest_clear_stage.Count; i++)
        {
            quest_clear_stage[i].goal++;
        }
    }

    public void Add_Use_Skill_Count()
    {
        for (int i = 0; i < quest_use_skill.Count; i++)
        {
            quest_use_skill[i].goal++;
        }
    }

    public void Add_Got_Mail_Count()
    {
        for (int i = 0; i < quest_got_mail.Count; i++)
        {
            quest_got_mail[i].goal++;
        }
    }

    /// <summary>
    /// Each call adds one; how often it is called sets the time unit this quest counts in.
    /// </summary>
    public void Add_Play_Time_Count()
    {
        for (int i = 0; i < quest_play_time.Count; i++)
        {
            quest_play_time[i].goal++;
        }
    }

    public void Add_Dungeon_Count()
    {
        for (int i = 0; i < quest_dungeon.Count; i++)
        {
            quest_dungeon[i].goal++;
        }
    }

    public void Add_Small_Mob_Count()
    {
        if (quest_small_mob.Count > 0)
        {
            for (int i = 0; i < quest_small_mob.Count; i++)
            {
                quest_small_mob[i].goal++;
            }
        }
    }

    public void Add_Medium_Mob_Count()
    {
        if (quest_medium_mob.Count > 0)
        {
            for (int i = 0; i < quest_medium_mob.Count; i++)
            {
                quest_medium_mob[i].goal++;
            }
        }
    }

    public void Add_Big_Mob_Count()
    {
        if (quest_big_mob.Count > 0)
        {
            for (int i = 0; i < quest_big_mob.Count; i++)
            {
                quest_big_mob[i].goal++;
            }
        }
    }

    public void Count_Reward_Rp()
    {
        // Takes the rp_acc entry for gm.sm.highest_lv and divides it by 5 with integer division,
        // so 1003 becomes 200.
        gm.Count_Rp_Reward(new BigInteger(gm.ep.data_rp[gm.sm.highest_lv].rp_acc) / 5);
        // Reads gm.result_rp straight after the call, so this relies on Count_Rp_Reward having
        // stored its result there.
        current_reward_rp = gm.result_rp;
    }
}
