/*
 * A helper skill whose automatic trigger only empties the cooldown gauge, while the real cast
 * starts from DoActiveSkillManually. After a 0.1 second delay, that cast plays the atk_3
 * animation, effect and sound and restarts the cooldown. It deals no damage, and its grade
 * refreshes are empty.
 */
using UnityEngine;
using Keiwando.BigInteger;

public class HelperSkill_Range_7 : HelperSkill
{


	public int[] data_active_skill_mult;
 

	// Global skill ========================================================
	private GameManager gm { get { return GameManager.instance; } }

	//======================================================================
	public override void Refresh_Global_Skill()
	{
	} 

	// Grade 5 skill ======================================================= 
	public override void Refresh_Grade_5_Skill()
	{
	}


	//======================================================================
	// Grade 10 skill ======================================================= 
	public override void Refresh_Grade_10_Skill()
	{
	}


	//======================================================================
	public override void Do_Active_Skill()
	{ 		
		// Clearing the gauge and returning keeps the automatic path from casting anything.
		helper.helper_mgr.gauge_skill_cool.fillAmount = 0;

		return;

	}

	public override void DoActiveSkillManually(){
		// Invoke finds the method by its string name, so renaming ActiveSkillBehaviour breaks the
		// call without a compile error.
		Invoke ("ActiveSkillBehaviour", 0.1f);

	}


	void ActiveSkillBehaviour(){
		// Uses the animator on gm.range_helper_mgr, not helper.helper_mgr as the description
		// update does.
		gm.range_helper_mgr.ani_helper.SetTrigger ("atk_3");	// helper FX effect current active skill grade
		Play_Skill_Effect ();
		Play_Skill_Sound ();


		Start_Cool_Timer ();
	}



	//======================================================================
	public override void Start_Cool_Timer()
	{
		Reset_Cool_Timer (ref helper.skill_cool );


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
