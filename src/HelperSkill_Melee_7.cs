/*
 * Runs a melee helper's timed active skill. Do_Active_Skill starts a once-per-second countdown
 * unless the player is stopped, in which case it goes straight to cooldown. Each tick updates the
 * instant-stat icon, and at zero the skill stops and the cooldown starts. Every change of skill_on
 * is followed by a perk_shadow attack-damage recount, and Resume_Skill continues from the
 * remaining seconds.
 */
using System.Collections;
using UnityEngine;
public class HelperSkill_Melee_7 : HelperSkill
{
    public float activeSkillRunTimeCur;
    public GameObject effActiveSkill;
    public int[] data_active_skill_mult;
    public float[] data_active_skill_time;
    IEnumerator CorActiveSkillCur;
    GameManager gm
    {
        get
        {
            return GameManager.instance;
        }
    }

    public override void Refresh_Global_Skill()
    {
        GameManager.instance.st_soulatk_mult.Refresh();
    }

    public override void Refresh_Grade_5_Skill()
    {
        gm.perkSuperMgr.perk_shadow.CountPerk1ActiveCutline();
    }

    public override void Refresh_Grade_10_Skill()
    {
        gm.perkSuperMgr.perk_shadow.CountAttackDamage();
    }

    public override void Do_Active_Skill()
    {
        if(gm.player.ps != player_state.stop)
        {
            // The duration is indexed by helper grade, so the grade must be in range for
            // data_active_skill_time.
            activeSkillRunTimeCur = data_active_skill_time[helper.grade];
            // Stopping the old countdown keeps a retrigger from running two coroutines that
            // decrement the same counter.
            if (CorActiveSkillCur != null)
            {
                StopCoroutine(CorActiveSkillCur);
            }
            CorActiveSkillCur = CorActiveSkill();
            StartCoroutine(CorActiveSkillCur);
            skill_on = true;
            gm.perkSuperMgr.perk_shadow.CountAttackDamage();
            Play_Skill_Effect();
            Play_Skill_Sound();
            effActiveSkill.SetActive(true);
        }
        else
        {
            Start_Cool_Timer();
        }
    }
    IEnumerator CorActiveSkill()
    {
        while (true)
        {
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.helper_m7_active, true, activeSkillRunTimeCur);
            // A realtime wait keeps the countdown going when Time.timeScale is scaled or zero.
            yield return new WaitForSecondsRealtime(1);
            // With 3 seconds, the icon shows 3, 2 and 1, and after the third decrement it shows 0
            // and the skill ends.
            activeSkillRunTimeCur--;
            if (activeSkillRunTimeCur <= 0)
            {
                gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.helper_m7_active, true, activeSkillRunTimeCur);
                Stop_Skill();
                Start_Cool_Timer();
                StopCoroutine(CorActiveSkillCur);
                yield break;
            }
        }
    }
    public override void Start_Cool_Timer()
    {
        if (CorActiveSkillCur != null)
        {
            StopCoroutine(CorActiveSkillCur);
        }
        Reset_Cool_Timer(ref helper.skill_cool);
        Cor_Current_Cool_Timer = Cor_Cool_Timer();
        StartCoroutine(Cor_Current_Cool_Timer);
    }

    public override void Stop_Skill()
    {
        effActiveSkill.SetActive(false);
        skill_on = false;
        // The recount runs after skill_on is cleared, so anything reading it sees the skill as
        // off.
        gm.perkSuperMgr.perk_shadow.CountAttackDamage();
        if (CorActiveSkillCur != null)
        {
            StopCoroutine(CorActiveSkillCur);
        }
        if (Cor_Current_Cool_Timer != null)
        {
            StopCoroutine(Cor_Current_Cool_Timer);
        }
        gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.helper_m7_active, false, 0f);
    }

    public override void Resume_Skill()
    {
        // activeSkillRunTimeCur is not reset here, so the countdown resumes from the seconds left.
        skill_on = true;
        gm.perkSuperMgr.perk_shadow.CountAttackDamage();
        effActiveSkill.SetActive(true);
        if (CorActiveSkillCur != null)
        {
            StopCoroutine(CorActiveSkillCur);
        }
        CorActiveSkillCur = CorActiveSkill();
        StartCoroutine(CorActiveSkillCur);
    }

    public override void Refresh_active_Info()
    {
        helper.helper_mgr.txt_skill_info.text = string.Format(active_skill_info, data_active_skill_time[helper.grade], data_active_skill_mult[helper.grade]);
    }

    public override void Refresh_Perk_1_Info()
    {
        // Unlike the active info, these values are fixed and do not depend on grade.
        helper.helper_mgr.txt_skill_info.text = string.Format(perk_1_info, 10, 200);
    }
}
