/*
 * Exercises the damage skill (gm.skill_mgr) and the attack buff skill (gm.buff_skill_mgr) through
 * their ready, run and cool states, stepping simulated time and reading the UI text captured in
 * texts. Cooldowns, unlocks and the rfp flag are written to PlayerPrefs, so several checks reload
 * the scene to confirm they survive. Rerolls and unlocks spend ruby, and each is checked against
 * an exact balance.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

/// <summary>The deal and buff sword skills fire, cool down, reroll and unlock; rfp mode spends rfp.</summary>
public class SkillTest : SceneTest
{
    SkillManager deal => gm.skill_mgr;
    SkillManager buff => gm.buff_skill_mgr;

    void Until_Cool(SkillManager mgr)
    {
        // Steps at most 2000 × 0.05 = 100 simulated seconds, so a skill that never cools ends the
        // loop instead of hanging the test.
        for (int i = 0; i < 2000 && mgr.ss != skill_State.cool; i++) Engine.Step(0.05f);
    }

    [Fact]
    public void SwordSkillsFireCoolDownRerollUnlockAndSpendRfp()
    {
        // Running for a second first gives the player a target in battle, which Do_Skill needs, as
        // the idle check in the next test shows.
        Run(1f);
        // Cleared so the damage and counter texts found below come from this single use.
        texts.Clear();
        BigInteger dmg = deal.current_skill.SkillDmg();
        deal.Do_Skill();
        Assert.Equal(skill_State.run, deal.ss);
        Assert.Contains("txt_dmg: " + BigIntStringfier.Abridge(dmg), texts);
        Assert.Contains("info_total_skill: 1", texts);
        Until_Cool(deal); // the cooldown starts when the run ends
        Run(0.2f);
        // A 30 second cooldown: after 0.2 s of cooling, both the live value and the saved value
        // are still above 29.5.
        Assert.True(deal.cooltime_current > 29.5f && PlayerPrefs.GetFloat(deal.cool_time_savename) > 29.5f);
        Load(); // the saved cooldown goes on after a restart
        Assert.Equal(skill_State.cool, deal.ss);
        Assert.True(deal.cooltime_current > 29f);

        Run(1f);
        buff.Do_Skill(); // Power Up: +100% attack while it runs
        Assert.Equal(gm.no_buffed_atk * 2, gm.atk);
        Until_Cool(buff);
        Assert.Equal(gm.no_buffed_atk, gm.atk);
        // The buff skill cools for 120 seconds, checked within half a second.
        Assert.Equal(120f, buff.cooltime_current, 0.5f);

        gm.ruby = 300;
        texts.Clear();
        Assert.True(deal.obj_locker.activeSelf && deal.obj_buff_locker.activeSelf);
        deal.AskUnlockBuffSkill();
        // 300 ruby covers the 200 unlock plus one 100 reroll, leaving exactly 0.
        gm.mm.Confirm_Buy_Message(); // 200 to unlock, then a reroll for 100
        Assert.False(deal.obj_locker.activeSelf || deal.obj_buff_locker.activeSelf);
        Assert.Equal(0, gm.ruby);
        Assert.Equal(skill_State.ready, deal.ss);
        Run(0.1f);
        Assert.Contains("txt_message: New skill: " + deal.current_skill.skill_name + " acquired!", texts);
        Load();
        Assert.False(deal.obj_locker.activeSelf);

        // Turns rfp mode on; from 150 rfp, one use costs 100 and doubles the damage.
        deal.Chance_Rfp_Skill_State();
        Load(); // rfp mode is saved
        Assert.True(deal.rfp_skill);
        gm.rift_mgr.rfp = 150;
        Run(1f);
        texts.Clear();
        // Damage is read before Do_Skill so that the doubled value can be compared exactly.
        dmg = deal.current_skill.SkillDmg();
        deal.Do_Skill();
        Assert.Equal(50, gm.rift_mgr.rfp);
        Assert.Contains("txt_dmg: " + BigIntStringfier.Abridge(dmg * 2), texts);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void SkillFiresOnlyWhenReadyAndInBattle()
    {
        Run(1f);
        gm.player.ps = player_state.idle;
        deal.Do_Skill();
        // With an idle player nothing fires, and total_skill stays 0.
        Assert.Equal((skill_State.ready, 0), (deal.ss, gm.info.total_skill));

        gm.player.ps = player_state.battle;
        deal.Do_Skill();
        // The second call lands while the skill runs and is ignored, so total_skill stays 1.
        deal.Do_Skill(); // running
        Assert.Equal((skill_State.run, 1), (deal.ss, gm.info.total_skill));
        Until_Cool(deal);
        deal.Do_Skill(); // cooling down
        Assert.Equal((skill_State.cool, 1), (deal.ss, gm.info.total_skill));

        gm.rift_mgr.rfp = 99; // rfp mode with too little rfp: fires unboosted
        buff.Chance_Rfp_Skill_State();
        buff.Do_Skill();
        // With too little rfp the buff still runs unboosted: rfp stays 99 and rfp_skill_use is
        // false.
        Assert.Equal((99, false), (gm.rift_mgr.rfp, buff.rfp_skill_use));
    }

    [Fact]
    public void RerollCostsRubyAndNeverRepeatsTheSkill()
    {
        Run(1f);
        gm.ruby = 3000;
        // 30 rerolls at 100 ruby spend exactly 3000; each must pick a different skill and save its
        // index.
        for (int i = 0; i < 30; i++)
        {
            Skill before = deal.current_skill;
            deal.Change_Skill();
            Assert.NotSame(before, deal.current_skill);
            // The saved index must map back to this same skill object.
            Assert.Same(deal.skill[PlayerPrefs.GetInt(deal.current_skill_savename)], deal.current_skill);
        }
        Assert.Equal(0, gm.ruby);

        Skill kept = deal.current_skill;
        deal.Change_Skill();
        Assert.Same(kept, deal.current_skill);
        Assert.Contains("txt_pop_message: " + gm.lm.not_enough_ruby, texts);

        gm.ruby = 100;
        deal.Do_Skill();
        // The run state blocks the reroll even with 100 ruby, so nothing is spent.
        deal.Change_Skill(); // not while the skill runs
        Assert.Equal((100, kept), (gm.ruby, deal.current_skill));
    }
}
