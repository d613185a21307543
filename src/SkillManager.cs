/*
 * Drives one skill slot, either the deal or the buff skill depending on st. It picks the active
 * Skill from a saved index, fires it in battle, and then counts a cooldown down in a coroutine.
 * Awake localizes names and sets the cooldown polling gap, and for the deal slot it also restores
 * a saved cooldown. Refresh resets the slot to ready with the currently saved skill. Rubies pay
 * for a random skill change or the buff slot unlock, and a saved toggle makes each cast spend 100
 * rfp when enough is held. The ss and cooltime_current fields are shared by Do_Skill, the
 * coroutine and Refresh.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// Ruby price charged in Unlock_Buff_Skill; change_cost, by contrast, is set to 100 in Awake.
    /// </summary>
    int unlock_cost = 200;
    public skill_State ss;
    public skill_type st;
    public float runtime_origin;
    public float runtime;
    public float cooltime_origin;
    public float cooltime_current;
    public int slash_count_origin;
    public int slash_count;
    public Skill current_skill;
    public Skill[] skill;
    public Image img_gauge;
    public Image img_button_icon;
    public Image img_icon;
    public GameObject eff_basic;
    public Text txt_change_cost;

    public Text txt_name;
    public Text txt_info;
    public Text txt_cooltime;

    public int change_cost;

    public string current_skill_savename;
    public string buff_skill_open_savename;
    public string cool_time_savename;
    public string rfp_skill_savename;

    public GameObject obj_locker;
    public GameObject btn_buff_skill;
    public GameObject obj_buff_locker;
    public GameObject obj_rfp;
    public Button btn_rfp;
    public Button btnChangeSkill;

    public string str_cooltime;
    public string str_replace;
    public string str_open_ask;
    public string str_skill;
    public string str_get;
    public Text txt_replace;
    public Text txt_open_ask;

    /// <summary>
    /// Seconds between cooldown updates: Awake sets 0.1 for the deal slot and 5 for the buff slot,
    /// so the buff gauge moves in coarse steps.
    /// </summary>
    private float coolTimeCheckGap;

    private GameManager gm;

    public bool rfp_skill_use;
    private long coolStartTick, coolEndTick;

    public float current_cooltime_origin;
    private long startTick, endTick;
    /// <summary>
    /// Handle of the running cooldown coroutine, kept so the coroutine can stop itself when the
    /// cooldown reaches zero.
    /// </summary>
    IEnumerator CorCurCoolTimer;

    public GameObject win_skill;

    public bool rfp_skill;
    [SerializeField]
    int _rfp_skill_state;
    /// <summary>
    /// Setting this saves the value under rfp_skill_savename and at once updates rfp_skill and the
    /// toggle visuals; Load_Rfp_Skill_State writes the backing field instead, so loading does not
    /// save the value again.
    /// </summary>
    public int rfp_skill_state
    {
        get { return _rfp_skill_state; }
        set
        {
            _rfp_skill_state = value;
            PlayerPrefs.SetInt(rfp_skill_savename, _rfp_skill_state);
            Refresh_Rfp_Skill_State();
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        // Set here, so any inspector value is overwritten before the label shows it.
        change_cost = 100;
        txt_change_cost.text = string.Format("{0}", change_cost);

        // Refresh indexes skill with this key, so on a first run the default 0 must be stored
        // before Refresh is called below.
        if (!PlayerPrefs.HasKey(current_skill_savename))
        {
            PlayerPrefs.SetInt(current_skill_savename, 0);
        }

        Load_Rfp_Skill_State();

        // Names and descriptions are localized by array index, so the order of skill must match
        // the localization tables for the slot's type.
        switch (st)
        {
            case skill_type.deal:
                for (int i = 0; i < skill.Length; i++)
                {
                    gm.Language_Changer(gm.ep.ld_deal_skill_name, i, ref skill[i].skill_name);
                    gm.Language_Changer(gm.ep.ld_deal_skill_info, i, ref skill[i].skill_info);
                }

                coolTimeCheckGap = 0.1f;
                break;
            case skill_type.buff:
                for (int i = 0; i < skill.Length; i++)
                {
                    gm.Language_Changer(gm.ep.ld_buff_skill_name, i, ref skill[i].skill_name);
                    gm.Language_Changer(gm.ep.ld_buff_skill_info, i, ref skill[i].skill_info);
                }

                coolTimeCheckGap = 5.0f;
                break;
        }

        // These strings feed RefreshInfo and the Change_Skill message, so they are loaded before
        // Refresh runs.
        gm.Language_Changer(gm.ep.ld_sword_skill_btn, 0, ref str_cooltime);
        gm.Language_Changer(gm.ep.ld_sword_skill_btn, 1, ref str_replace);
        gm.Language_Changer(gm.ep.ld_sword_skill_btn, 2, ref str_open_ask);
        gm.Language_Changer(gm.ep.ld_sword_skill_btn, 3, ref str_skill);
        gm.Language_Changer(gm.ep.ld_sword_skill_btn, 4, ref str_get);

        txt_replace.text = str_replace;
        txt_open_ask.text = str_open_ask;

        Refresh();
        // Runs after Refresh so that a restored cooldown replaces the ready state Refresh has just
        // set.
        Refresh_Buff_Skill();
    }


    void Start()
    {
        // Start comes after all Awake calls, so this slot has already picked its current skill
        // before the DuelBlade perk's StaticSkillSet runs.
        if(gm.perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0))
        {
            gm.perkSuperMgr.perk_DuelBlade.StaticSkillSet();
        }
    }


    public void Refresh()
    {
        // The saved index is used without a check, so it must lie within 0..skill.Length-1.
        current_skill = skill[PlayerPrefs.GetInt(current_skill_savename)];
        img_button_icon.sprite = Resources.Load<Sprite>("Icon/skill_" + current_skill.skill_icon_path);

        // Selecting a skill always clears any cooldown and hides the gauge, which returns the slot
        // to ready.
        cooltime_current = 0;
        img_gauge.gameObject.SetActive(false);

        ss = skill_State.ready;

        RefreshInfo();
    }

    // 스킬 정보 갱신
    public void RefreshInfo()
    {
        img_icon.sprite = Resources.Load<Sprite>("Icon/skill_" + current_skill.skill_icon_path);
        txt_name.text = current_skill.skill_name;
        txt_info.text = current_skill.skill_info;
        // Shows the skill's base cooldown to one decimal, e.g. 12.5 followed by the localized
        // seconds unit.
        txt_cooltime.text = string.Format(str_cooltime + " {0:N1} {1}", current_skill.cooltime_origin, gm.lm.sec);
    }

    void RefreshSkillEffect()
    {
        switch (st)
        {
            case skill_type.deal:
                Instantiate(current_skill.obj_effect, Player.instace.transform);
                break;
            case skill_type.buff:
                Instantiate(current_skill.obj_effect, Player.instace.img_back.transform.parent);
                break;
        }
    }

    public void Do_Skill()
    {
        // A cast needs both a ready slot and the player in the battle state; otherwise the call
        // does nothing.
        if (ss == skill_State.ready && gm.player.ps == player_state.battle)
        {
            rfp_skill_use = false;

            // With the rfp toggle on, 100 rfp is spent if available and rfp_skill_use records
            // whether it was; with too little rfp the skill still fires.
            if (rfp_skill)
            {
                if (gm.rift_mgr.rfp >= 100)
                {
                    gm.rift_mgr.rfp -= 100;
                    rfp_skill_use = true;
                }
                else
                {
                    rfp_skill_use = false;
                }
            }

            gm.Play_SoundEff(current_skill.skill_sound_path);

            // 말풍선
            if (gm.om.tglSkillBubble.isOn)
            {
                gm.mm.Pop_Chat_Bubble(current_skill.skill_name + "!!");
            }

            runtime = current_skill.runtime_origin;

            // The skill's shared pre-step, its own action and its shared post-step always run in
            // this order.
            current_skill.Default_Behaviour();
            current_skill.Do_Skill();
            current_skill.Default_Behaviour_After();

            // The slot enters run here; it returns to ready only through Refresh or the cooldown
            // coroutine.
            ss = skill_State.run;

            if (current_skill.obj_effect != null)
            {
                current_skill.obj_effect.SetActive(true);
                    
            }

            eff_basic.SetActive(true);

            // Counts this cast toward the lifetime total, the daily skill quest and quest
            // progress; AddSkillUseCount does the same counting without casting.
            gm.info.total_skill++;

            gm.daily_quest.count[(int)daily_quest.skill]++;
            gm.qc.Add_Use_Skill_Count();


            gm.info.info_total_skill.text = string.Format("{0:N0}", gm.info.total_skill);
        }
    }

    public void AddSkillUseCount()
    {
        gm.daily_quest.count[(int)daily_quest.skill]++;

        gm.qc.Add_Use_Skill_Count();


        gm.info.total_skill++;

        // Unlike Do_Skill, this updates the label only while the info window is open.
        if (gm.info.win_info.activeSelf)
        {
            gm.info.info_total_skill.text = string.Format("{0:N0}", gm.info.total_skill);
        }
    }

    public void StopSkill()
    {
        // Clears the runtime on the Skill object itself, not this manager's runtime field.
        current_skill.runtime = 0;
    }

    public void CoolTimer()
    {
        // The caller must already have set cooltime_current; the skill's base cooldown becomes the
        // gauge's denominator.
        current_cooltime_origin = current_skill.cooltime_origin;
        CorCurCoolTimer = Cor_CoolTimer();
        StartCoroutine(CorCurCoolTimer);
        coolStartTick = System.DateTime.Now.Ticks;
    }

    IEnumerator Cor_CoolTimer()
    {
        while (true)
        {
            RefreshCoolTimerGauge();

            startTick = System.DateTime.Now.Ticks;

            yield return new WaitForSecondsRealtime(coolTimeCheckGap);

            endTick = System.DateTime.Now.Ticks;

            // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds. For example, a
            // measured 1,050,000 ticks removes 0.105 s, so the real elapsed time is subtracted
            // rather than the requested gap.
            float gap = (endTick - startTick) / 10000000.0f;

            cooltime_current -= gap;

            // Only the deal slot saves progress on every step, so Refresh_Buff_Skill can resume it
            // after a restart; the buff slot saves only the final zero.
            if (st == skill_type.deal)
            {
                PlayerPrefs.SetFloat(cool_time_savename, cooltime_current);
            }
            RefreshCoolTimerGauge();

            // When time runs out the value is clamped to 0 and saved, the slot becomes ready, and
            // the coroutine stops itself through the stored handle.
            if (cooltime_current <= 0)
            {
                coolEndTick = System.DateTime.Now.Ticks;

                cooltime_current = 0;
                PlayerPrefs.SetFloat(cool_time_savename, cooltime_current);
                ss = skill_State.ready;
                img_gauge.gameObject.SetActive(false);
                StopCoroutine(CorCurCoolTimer);               
            }
        }        
    }

    void RefreshCoolTimerGauge()
    {
        // Fill is remaining time over base cooldown, e.g. 3 s left of 10 s gives 0.3.
        img_gauge.fillAmount = cooltime_current / current_cooltime_origin;
    }

    public void Change_Skill()
    {
        // Changing is blocked only while a skill is running; during a cooldown it is allowed, and
        // Refresh then clears the cooldown.
        if (ss != skill_State.run)
        {
            if (gm.ruby >= change_cost)
            {
                gm.ruby -= change_cost;
                int temp = PlayerPrefs.GetInt(current_skill_savename);
                // Rerolls until the index differs from the current one, so the array needs at
                // least two skills for the loop to end.
                int t = UnityEngine.Random.Range(0, skill.Length);
                while (t == temp)
                {
                    t = UnityEngine.Random.Range(0, skill.Length);
                }
                PlayerPrefs.SetInt(current_skill_savename, t);
                gm.mm.Get_Message(0, "Icon/skill_" + skill[t].skill_icon_path, str_skill + skill[t].skill_name + " " + str_get);
                gm.Play_SoundEff("Skill");
                Refresh();

                if (gm.perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0))
                {
                    gm.perkSuperMgr.perk_DuelBlade.StaticSkillSet();
                }

                // The cloud save is requested only after the ruby spend and the new index are
                // recorded.
                gm.cloud.SaveData();
            }
            else
            {
                Manager.Messaging(gm.lm.not_enough_ruby);
            }
        }
    }


    public void MoveToUnlockWindow()
    {
        // Only in the field game type does this open the sword window on its Tab_SKILL child;
        // otherwise the call does nothing.
        if(gm.sm.gt == SpawnManager.game_type.field)
        {
            gm.mm.win_sword.gameObject.SetActive(true);
            gm.mm.win_sword.GetComponent<Menu>().Open_Menu(gm.mm.win_sword.transform.Find("Tab_SKILL").gameObject);
        }
    }

    public void AskUnlockBuffSkill()
    {
        // Unlock_Buff_Skill is passed as the confirm action, so the charge happens only when the
        // prompt is accepted.
        gm.mm.Open_Buy_Message(buy_message_type.buy, "skill_atkmult", gm.lm.buffSkill, "ruby", 300, Unlock_Buff_Skill);
    }

    public void Unlock_Buff_Skill()
    {
        gm.Close_Buy_Message();

        // After unlock_cost is paid, the flag is saved and Change_Skill runs, which charges
        // change_cost again and rolls a new skill if enough rubies remain.
        if (gm.ruby >= unlock_cost)
        {
            gm.ruby -= unlock_cost;
            PlayerPrefs.SetInt(buff_skill_open_savename, 1);
            Refresh_Buff_Skill();
            Change_Skill();
        }
        else
        {
            Manager.Messaging(gm.lm.not_enough_ruby);
        }
    }

    void Refresh_Buff_Skill()
    {
        // Only the deal slot acts here. The unlock key existing at all, with any value, hides both
        // lockers, and a saved positive cooldown puts the slot back into cool and restarts the
        // timer.
        if (st == skill_type.deal)
        {
            if (PlayerPrefs.HasKey(buff_skill_open_savename))
            {
                obj_locker.SetActive(false);
                obj_buff_locker.SetActive(false);
            }

            if (PlayerPrefs.HasKey(cool_time_savename))
            {
                if (PlayerPrefs.GetFloat(cool_time_savename) > 0)
                {
                    ss = skill_State.cool;
                    cooltime_current = PlayerPrefs.GetFloat(cool_time_savename);
                    img_gauge.gameObject.SetActive(true);
                    CoolTimer();
                }
            }
        }
    }

    // RFP 스킬

    public void Load_Rfp_Skill_State()
    {
        // Passes 0 to Load_Int_v2 and fills the backing field directly, so loading does not save
        // again; the UI refresh is then called by hand.
        gm.Load_Int_v2(ref rfp_skill_savename, ref _rfp_skill_state, 0);
        Refresh_Rfp_Skill_State();
    }

    public void Refresh_Rfp_Skill_State()
    {
        // Only 0 (off, dimmed button) and 1 (on) are handled, so any other stored value leaves the
        // UI unchanged. The message appears only while the skill window is open.
        switch (_rfp_skill_state)
        {
            case 0:
                obj_rfp.SetActive(false);
                rfp_skill = false;
                btn_rfp.image.color = new Color(1, 1, 1, 0.5f);
                if (win_skill.activeSelf)
                {
                    Manager.Messaging("균열기를 사용하지 않습니다");
                }

                break;
            case 1:
                obj_rfp.SetActive(true);
                rfp_skill = true;
                btn_rfp.image.color = new Color(1, 1, 1, 1);
                if (win_skill.activeSelf)
                {
                    Manager.Messaging("균열기를 사용합니다");
                }

                break;
        }
    }

    public void Chance_Rfp_Skill_State()
    {
        // Flips between 0 and 1 through the property, so the new state is saved and the UI
        // refreshed.
        switch (rfp_skill_state)
        {
            case 0:
                rfp_skill_state = 1;
                break;
            case 1:
                rfp_skill_state = 0;
                break;
        }
    }

    public void OpenSkillMenu()
    {
        // Refreshes both slot managers on the GameManager, not only this one, and also the
        // DuelBlade info when that perk is the current one.
        gm.skill_mgr.RefreshInfo();
        gm.buff_skill_mgr.RefreshInfo();

        if (gm.perkSuperMgr.current_perk_mgr == gm.perkSuperMgr.perk_DuelBlade)
        {
            gm.perkSuperMgr.perk_DuelBlade.RefreshSkillInfo();
        }
    }
}
