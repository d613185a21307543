/*
 * Fires a helper's active skill as a chain of timed hits. The number of hits comes from the
 * helper's grade. Each hit waits a short delay, rolls a damage percentage, draws the damage and
 * replays one arrow effect, then schedules the next hit. The chain ends by starting the cooldown,
 * or stops early if the range helper slot no longer holds this helper. The passive refresh methods
 * only ask GameManager systems to recount crit multiplier, execute perk and critical damage.
 */
using Keiwando.BigInteger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelperSkill_Range_3 : HelperSkill
{
    /// <summary>
    /// Holds the last rolled hit damage; Count_Dmg only overwrites it during battle.
    /// </summary>
    BigInteger skill_dmg;
    public GameObject[] eff_arrow;
    public int[] active_skill_atk_repeat; // 레벨당 횟수
    /// <summary>
    /// Counts down from the grade's repeat count to zero. It also picks which eff_arrow entry
    /// plays, so eff_arrow needs at least that many entries.
    /// </summary>
    int active_skill_count; // 실제 발사횟수
    /// <summary>
    /// Handle of the hit coroutine now waiting, kept so Stop_Skill can cancel the chain; each hit
    /// replaces it with the next one.
    /// </summary>
    IEnumerator Cor_Current_Active;

    public int active_skill_min_dmg;
    public int active_skill_max_dmg;


    public override void Refresh_Global_Skill()
    {
        GameManager.instance.st_crit_mult.Refresh();
    }

    public override void Refresh_Grade_5_Skill()
    {
        GameManager.instance.perkSuperMgr.perk_execute.Disable_Execute();
        GameManager.instance.perkSuperMgr.perk_execute.Check_Execute();
    }

    public override void Refresh_Grade_10_Skill()
    {
        GameManager.instance.Count_Critical_Damage_Atk();
        GameManager.instance.Count_Critical_Damage_Dash();
    }

    public override void Do_Active_Skill()
    {
        GameManager gm = GameManager.instance;
        // While the player is stopped, no hits fire and only the cooldown restarts.
        if (gm.player.ps != player_state.stop)
        {
            active_skill_count = active_skill_atk_repeat[helper.grade];
            GameManager.instance.range_helper_mgr.ani_helper.SetTrigger("skill");
            // The cooldown value is reset here, but its timer coroutine starts only after the last
            // hit.
            Reset_Cool_Timer(ref helper.skill_cool);
            Cor_Current_Active = Cor_Active();
            StartCoroutine(Cor_Current_Active);
            Play_Skill_Effect();
            Play_Skill_Sound();
        }
        else
        {
            Start_Cool_Timer();
        }
    }

    public override void Stop_Skill()
    {
        if (Cor_Current_Active != null)
        {
            StopCoroutine(Cor_Current_Active);
        }
        if (Cor_Current_Cool_Timer != null)
        {
            StopCoroutine(Cor_Current_Cool_Timer);
        }
    }

    public override void Start_Cool_Timer()
    {
        Reset_Cool_Timer(ref helper.skill_cool);
        Cor_Current_Cool_Timer = Cor_Cool_Timer();
        StartCoroutine(Cor_Current_Cool_Timer);
    }

    IEnumerator Cor_Active()
    {
        // The delay between hits is 0.1 seconds scaled by GameManager.time_mult.
        yield return new WaitForSeconds(0.1f * GameManager.instance.time_mult);
        // If another helper took the range slot mid-chain, the remaining hits are dropped and both
        // coroutines are stopped.
        if (GameManager.instance.range_helper_mgr.current_helper == helper)
        {
            Count_Dmg();
            Do_Dmg();
            // Turning the object off and then on restarts the arrow effect even if it is still
            // playing; arrows play from the last index down to 0.
            eff_arrow[active_skill_count - 1].SetActive(false);
            eff_arrow[active_skill_count - 1].SetActive(true);
            active_skill_count--;
            if (active_skill_count > 0)
            {
                Cor_Current_Active = Cor_Active();
                StartCoroutine(Cor_Current_Active);
            }
            else
            {
                Start_Cool_Timer();
            }
        }
        else
        {
            Stop_Skill();
        }
    }

    void Count_Dmg()
    {
        GameManager gm = GameManager.instance;
        // Outside battle, skill_dmg keeps its last value, and Do_Dmg draws nothing either.
        if (gm.player.ps == player_state.battle)
        {
            skill_dmg = new BigInteger("0");
            // Integer Random.Range excludes its max, hence the +1: a min of 150 and a max of 300
            // give a whole number from 15 to 30.
            int percent = Random.Range(active_skill_min_dmg / 10, (active_skill_max_dmg / 10) + 1);
            // The rolled value and 10 are passed to Percent_Counter together with the helper's
            // crit damage, and the result is then read from percent_answer.
            gm.nc.Percent_Counter(helper.helper_crit_dmg, 10, percent);
            skill_dmg = gm.nc.percent_answer;
        }
    }

    void Do_Dmg()
    {
        GameManager gm = GameManager.instance;
        if (gm.player.ps == player_state.battle)
        {
            gm.Draw_Damage(skill_dmg, true, gm.clr_helper);
        }
    }

    public override void Refresh_active_Info()
    {
        // The placeholders are filled in order with min damage, max damage and the hit count for
        // the current grade.
        helper.helper_mgr.txt_skill_info.text
                = string.Format(active_skill_info, active_skill_min_dmg, active_skill_max_dmg, active_skill_atk_repeat[helper.grade]);
    }
}
