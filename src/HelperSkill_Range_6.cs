/*
 * A helper's active skill that, when cast, deals burst damage scaled from the helper's critical
 * damage during battle and then restarts its cooldown. Its global refresh asks GameManager to
 * recompute the critical multiplier, and its grade 10 refresh recomputes critical damage for
 * attacks and dashes. Damage and effects are skipped only while the player is stopped, but the
 * cooldown restarts on every cast.
 */
using UnityEngine;
using Keiwando.BigInteger;

public class HelperSkill_Range_6 : HelperSkill
{

    public readonly float PERK_1_EXTRA_TIME = 10f;
    public readonly int  PERK1_EXTRA_CHEARGE = 10;


	/// <summary>
	/// Indexed by helper.grade, so it needs an entry for every grade the helper can reach; the same
	/// value drives both the damage and the skill description.
	/// </summary>
	public int[] data_active_skill_mult;

	public GameObject effExplosion;			// Active Skill :  Special Blow Explosion effect



	private BigInteger skill_dmg = new BigInteger("0");


	// Global skill ========================================================
	private GameManager gm { get { return GameManager.instance; } }

	//======================================================================
	public override void Refresh_Global_Skill()
	{
		gm.st_crit_mult.Refresh ();
	} 

	// Grade 5 skill ======================================================= 
	public override void Refresh_Grade_5_Skill()
	{ 
	}


	//======================================================================
	// Grade 10 skill ======================================================= 
	public override void Refresh_Grade_10_Skill()
	{
		gm.Count_Critical_Damage_Atk ();
		gm.Count_Critical_Damage_Dash ();
	}


	//======================================================================
	public override void Do_Active_Skill()
	{ 		
		if(gm.player.ps !=  player_state.stop)		
		{
			// Damage lands only in battle; outside it the animation, effect and sound still play.
			// Example: with crit damage 500 and a multiplier of 3 at the current grade, 1500 is
			// drawn.
			if (gm.player.ps == player_state.battle) {

				//------------------------------------------------------------------------------------

				skill_dmg = helper.helper_crit_dmg * data_active_skill_mult [helper.grade];
					
				//------------------------------------------------------------------------------------
				gm.Draw_Damage(skill_dmg, true, gm.clr_helper);


			}


				helper.helper_mgr.ani_helper.SetTrigger ("atk_1");	// helper FX effect current active skill grade
				Play_Skill_Effect ();
				Play_Skill_Sound ();
	

		} 	

		// Runs even when the player is stopped, so a cast in that state still spends the cooldown.
		Start_Cool_Timer ();
	}



	//======================================================================
	public override void Start_Cool_Timer()
	{
		Reset_Cool_Timer (ref helper.skill_cool );


		// The coroutine is kept in Cor_Current_Cool_Timer so Stop_Skill can halt the countdown
		// later.
		Cor_Current_Cool_Timer = Cor_Cool_Timer ();
		StartCoroutine (Cor_Current_Cool_Timer);
	}



	public override void Stop_Skill()
	{ 
		if (Cor_Current_Cool_Timer != null) 
		{
			StopCoroutine (Cor_Current_Cool_Timer);
		}
	} 

 

	//======================================================================
	public override void Refresh_active_Info()
	{
		helper.helper_mgr.txt_skill_info.text = string.Format   (active_skill_info, data_active_skill_mult [helper.grade]);	// Active Skill Description
	} 

}
