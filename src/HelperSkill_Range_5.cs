/*
 * The active skill puts the helper into a timed boost. While skill_on is set, Count_Extra_Stat
 * sets attack speed to 0.2 and Count_Extra_Dmg doubles normal and crit damage, and attacks restart
 * so the new speed applies. A chain of one-second real-time coroutines counts
 * active_skill_run_time down. At zero the boost ends, stats are recounted and the cooldown starts.
 * Resume_Skill reapplies the boost and continues the countdown from the time still left.
 */
using Keiwando.BigInteger;
using System.Collections;
using UnityEngine;

public class HelperSkill_Range_5 : HelperSkill
{
    public float active_skill_run_time;
    public GameObject eff_buff_skill;
    public int[] data_active_skill_time;
    IEnumerator Cor_Current_Active;

    public override void Refresh_Global_Skill()
    {
        GameManager.instance.Count_Attack_Power();
    }

    public override void Refresh_Grade_5_Skill()
    {
        GameManager.instance.buff_skill_mgr.skill[1].Count_Run_Time();
    }

    public override void Refresh_Grade_10_Skill()
    {
        GameManager.instance.Count_Attack_Power();
    }

    public override void Do_Active_Skill()
    {
        GameManager gm = GameManager.instance;
        if (gm.player.ps != player_state.stop)
        {
            // Duration in seconds for the grade; for example, 10 gives ten one-second ticks before
            // the boost ends.
            active_skill_run_time = data_active_skill_time[helper.grade];
            // Stopping the old countdown first keeps a re-trigger from running two chains that
            // each decrement the same time.
            if (Cor_Current_Active != null)
            {
                StopCoroutine(Cor_Current_Active);
            }
            Cor_Current_Active = Cor_Active();
            StartCoroutine(Cor_Current_Active);

            skill_on = true;
            // Stats and damage are recounted first, so a re-trigger while boosted doubles only once.
            helper.helper_mgr.Count_Stat(helper);
            helper.helper_mgr.Count_Dmg(helper);
            Play_Skill_Effect();
            eff_buff_skill.SetActive(true);
            Play_Skill_Sound();
            // Restarting the attack loop picks up the changed atk_speed.
            helper.helper_mgr.Stop_Atk();
            helper.helper_mgr.Start_Atk();
        }
        else
        {
            Start_Cool_Timer();
        }
    }

    public override void Resume_Skill()
    {
        skill_on = true;
        // Applies the extras directly to the helper's current values instead of recounting them as
        // Do_Active_Skill does.
        Count_Extra_Stat();
        Count_Extra_Dmg();
        eff_buff_skill.SetActive(true);

        helper.helper_mgr.Stop_Atk();
        helper.helper_mgr.Start_Atk();

        if (Cor_Current_Active != null)
        {
            StopCoroutine(Cor_Current_Active);
        }
        // active_skill_run_time is not reset here, so the countdown continues from whatever was
        // left.
        Cor_Current_Active = Cor_Active();
        StartCoroutine(Cor_Current_Active);
    }

    IEnumerator Cor_Active()
    {
        // A real-time wait, so the boost length ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(1f);
        active_skill_run_time--;

        if (active_skill_run_time > 0)
        {
            Cor_Current_Active = Cor_Active();
            StartCoroutine(Cor_Current_Active);
        }
        else
        {
            // Order matters: Stop_Skill stops the cool timer coroutine, so calling it after
            // Start_Cool_Timer would cancel the new cooldown.
            Stop_Skill();
            Start_Cool_Timer();
        }
    }

    public override void Start_Cool_Timer()
    {
        // Ends any running countdown so it can't later call Stop_Skill and cancel this cooldown.
        if (Cor_Current_Active != null)
        {
            StopCoroutine(Cor_Current_Active);
        }
        Reset_Cool_Timer(ref helper.skill_cool);
        Cor_Current_Cool_Timer = Cor_Cool_Timer();
        StartCoroutine(Cor_Current_Cool_Timer);
    }

    public override void Stop_Skill()
    {
        eff_buff_skill.SetActive(false);
        // Cleared before the recount below, so that recount runs with the skill off.
        skill_on = false;
        if (Cor_Current_Active != null)
        {
            StopCoroutine(Cor_Current_Active);
        }
        if (Cor_Current_Cool_Timer != null)
        {
            StopCoroutine(Cor_Current_Cool_Timer);
        }

        GameManager.instance.melee_helper_mgr.Count_Stat(helper);
        GameManager.instance.melee_helper_mgr.Count_Dmg(helper);
        // The info page is redrawn only while it is open.
        if (helper.helper_mgr.win_info.activeSelf)
        {
            helper.helper_mgr.Refresh_Info_Page();
        }
    }

    public override void Count_Extra_Dmg()
    {
        if (skill_on)
        {
            // Doubles whatever values are current, so it must follow a fresh recount; calling it
            // twice without one would multiply them by four.
            helper.helper_dmg *= 2;
            helper.helper_crit_dmg *= 2;
        }
    }

    public override void Count_Extra_Stat()
    {
        if (skill_on)
        {
            helper.atk_speed = 0.2f;
        }
    }

    public override void Refresh_active_Info()
    {
        helper.helper_mgr.txt_skill_info.text
                = string.Format(active_skill_info, data_active_skill_time[helper.grade]);
    }

    public override void Refresh_global_Info()
    {
        // The total artifact level is recounted first so the text shows a current value.
        GameManager.instance.artifact_mgr.Count_Total_Arti_Lv();
        helper.helper_mgr.txt_skill_info.text
                = string.Format(global_skill_info, helper.global_skill, GameManager.instance.artifact_mgr.total_lv);
    }
}
