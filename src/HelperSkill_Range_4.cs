/*
 * The active skill grants the power-up buff, or refreshes its time if it is already running, then
 * plays the helper's attack animation, effect and sound. The passive refreshes recount skill 3's
 * cooldown and the attack power.
 */
using UnityEngine;

public class HelperSkill_Range_4 : HelperSkill
{
    public override void Refresh_Global_Skill()
    {

    }

    public override void Refresh_Grade_5_Skill()
    {
        GameManager.instance.skill_mgr.skill[3].Count_CoolTime();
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
            // A running buff is set back to its full time_origin instead of being activated a
            // second time.
            if (gm.buff_pwup.is_on)
            {
                gm.buff_pwup.time_left = gm.buff_pwup.time_origin;
            }
            else
            {
                gm.buff_pwup.Active();
            }

            gm.range_helper_mgr.ani_helper.SetTrigger("atk_0");
            Play_Skill_Effect();
            Play_Skill_Sound();
        }
        // This sits outside the if, so the cooldown restarts even when the player is stopped and
        // nothing fired.
        Start_Cool_Timer();
    }

    public override void Start_Cool_Timer()
    {
        Reset_Cool_Timer(ref helper.skill_cool);
        Cor_Current_Cool_Timer = Cor_Cool_Timer();
        StartCoroutine(Cor_Current_Cool_Timer);
    }

    public override void Stop_Skill()
    {
        if (Cor_Current_Cool_Timer != null)
        {
            StopCoroutine(Cor_Current_Cool_Timer);
        }
    }

    public override void Refresh_active_Info()
    {
        // No values are passed, so active_skill_info is shown without any placeholders filled.
        helper.helper_mgr.txt_skill_info.text
                = string.Format(active_skill_info);
    }
}
