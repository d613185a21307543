using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the helper skills: the active skill cooldown, the skill page buttons and default bodies.
/// </summary>
public class HelperSkill : MonoBehaviour
{
    public Helper helper;
    public helper_skill_type skill_type;

    public bool skill_on;
    public float cooltime; // 남은 쿨타임

    // 언어 데이터에서 채워지는 설명 (format 문자열)
    public string active_skill_info;
    public string global_skill_info;
    public string perk_1_info;
    public string perk_2_info;

    public IEnumerator Cor_Current_Cool_Timer;

    public void Reset_Cool_Timer(ref float skill_cool)
    {
        cooltime = skill_cool;
        Refresh_Cool_Gauge();
    }

    /// <summary>
    /// Continues the cooldown from the time left, without refilling it.
    /// </summary>
    public void Resume_Cool_Timer()
    {
        if (Cor_Current_Cool_Timer != null)
        {
            StopCoroutine(Cor_Current_Cool_Timer);
        }
        Cor_Current_Cool_Timer = Cor_Cool_Timer();
        StartCoroutine(Cor_Current_Cool_Timer);
    }

    /// <summary>
    /// Counts cooltime down in scaled time, only while the player is in battle, then fires the
    /// active skill.
    /// </summary>
    public IEnumerator Cor_Cool_Timer()
    {
        while (cooltime > 0)
        {
            Refresh_Cool_Gauge();
            yield return null;
            if (GameManager.instance.player.ps == player_state.battle)
            {
                cooltime -= Time.deltaTime;
            }
        }
        cooltime = 0;
        Refresh_Cool_Gauge();

        Do_Active_Skill();
    }

    void Refresh_Cool_Gauge()
    {
        // Fill is the cooldown left over the full cooldown; empty means ready.
        helper.helper_mgr.gauge_skill_cool.fillAmount = cooltime / helper.skill_cool;
    }

    public void Play_Skill_Effect()
    {
        helper.helper_mgr.Play_Skill_Effect_Base();
    }

    public void Play_Skill_Sound()
    {
        helper.helper_mgr.skill_audio.Play();
    }

    #region Skill page

    public void Select_Skill_Active()
    {
        HelperManager mgr = helper.helper_mgr;
        Select_Skill(0, mgr.data_active_skill_name[helper.num], mgr.str_active_skill);
        Refresh_active_Info();
    }

    public void Select_Skill_Global()
    {
        HelperManager mgr = helper.helper_mgr;
        Select_Skill(1, mgr.data_global_skill_name[helper.num], mgr.str_passive);
        Refresh_global_Info();
    }

    public void Select_Skill_Perk_1()
    {
        HelperManager mgr = helper.helper_mgr;
        Select_Skill(2, mgr.data_perk_1_name[helper.num], mgr.str_perk_1);
        Refresh_Perk_1_Info();
    }

    public void Select_Skill_Perk_2()
    {
        HelperManager mgr = helper.helper_mgr;
        Select_Skill(3, mgr.data_perk_2_name[helper.num], mgr.str_perk_2);
        Refresh_Perk_2_Info();
    }

    void Select_Skill(int button, string skill_name, string skill_type_name)
    {
        HelperManager mgr = helper.helper_mgr;
        mgr.txt_skill_name.text = skill_name;
        mgr.txt_skill_type.text = skill_type_name;
        // The check mark sits on the selected skill button.
        mgr.obj_check_mark.transform.position = mgr.btn_skill[button].transform.position;
    }

    #endregion

    #region Overridden by the skills

    public virtual void Refresh_Global_Skill() { }
    public virtual void Refresh_Grade_5_Skill() { }
    public virtual void Refresh_Grade_10_Skill() { }
    public virtual void Do_Active_Skill() { }
    public virtual void DoActiveSkillManually() { }
    public virtual void Start_Cool_Timer() { }
    public virtual void Stop_Skill() { }
    public virtual void Resume_Skill() { }
    public virtual void Count_Extra_Dmg() { }
    public virtual void Count_Extra_Stat() { }

    public virtual void Refresh_active_Info()
    {
        helper.helper_mgr.txt_skill_info.text = active_skill_info;
    }

    public virtual void Refresh_global_Info()
    {
        helper.helper_mgr.txt_skill_info.text = string.Format(global_skill_info, helper.global_skill);
    }

    public virtual void Refresh_Perk_1_Info()
    {
        helper.helper_mgr.txt_skill_info.text = perk_1_info;
    }

    public virtual void Refresh_Perk_2_Info()
    {
        helper.helper_mgr.txt_skill_info.text = perk_2_info;
    }

    #endregion
}
