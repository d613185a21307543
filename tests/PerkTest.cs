/*
 * Drives perk sets through the real boss loop: Kill_Boss summons a field boss and taps until the
 * kill counter rises, and each kill adds exp to the equipped set and to the global set. Saved
 * writes a set's level, its exp and the equipped index to PlayerPrefs, then reloads, so a test can
 * start a set just below a level. Index 0 is no set, 1 is DuelBlade, 2 is Shadow and 3 is
 * SoulCrit, as the Select_Perk calls and the current_perk saves show. Each test then checks that
 * sub-perks turn on by level and are torn down when set 0 is selected.
 */
using UnityEngine;
using Xunit;

/// <summary>Field boss kills give the equipped perk set exp and levels; each set shows its effects.</summary>
public class PerkTest : SceneTest
{
    PerkSuperManager psm { get { return gm.perkSuperMgr; } }

    /// <summary>Calls the boss and hits until it dies, as the player does.</summary>
    void Kill_Boss()
    {
        // Remembered so the loop below can tell the moment this boss dies.
        int kills = gm.info.total_boss_kill;
        gm.sm.Make_Boss();
        // The loop stops as soon as the kill total moves. It is capped at 600 taps with 0.05 s
        // runs, about 30 s of play, and the assert fails the test if the boss is still alive after
        // that.
        for (int i = 0; i < 600 && gm.info.total_boss_kill == kills; i++)
        {
            gm.player.Touch_Attack();
            Run(0.05f);
        }
        Assert.Equal(kills + 1, gm.info.total_boss_kill);
    }

    /// <summary>
    /// The three keys take effect only through the Load at the end, so 'current_perk' decides which
    /// set is equipped after the reload.
    /// </summary>
    void Saved(string set, int lv, int exp, int current)
    {
        PlayerPrefs.SetInt("perk_lv_" + set, lv);
        PlayerPrefs.SetInt("perk_exp_" + set, exp);
        PlayerPrefs.SetInt("current_perk", current);
        Load();
    }

    [Fact]
    public void DuelBladeLevelsFromBossKillsAndPutsTheRiftBladeInTheBuffSlot()
    {
        string buff_name = gm.buff_skill_mgr.txt_name.text;
        psm.Select_Perk(1);
        Assert.Contains("txt_current_perk_count: 0 / 6", texts);
        Perk_DuelBlade duel = psm.perk_DuelBlade;
        Assert.False(duel.objRiftBlade.activeSelf);

        // Three kills from zero exp reach level 1, the same requirement the level-up test shows
        // with exp 2 plus one kill.
        for (int i = 0; i < 3; i++) Kill_Boss();
        Assert.Contains("txt_current_perk_lv: Lv 1", texts);
        Assert.True(duel.objRiftBlade.activeSelf);
        // At level 1 the Rift Blade takes over the buff skill slot, and the change-skill button is
        // hidden so the blade cannot be swapped out.
        Assert.Equal("Rift Blade", gm.buff_skill_mgr.txt_name.text);
        Assert.False(gm.buff_skill_mgr.btnChangeSkill.gameObject.activeSelf);

        Run(1f);
        Monster mob = gm.player.mob;
        var hp = mob.hp;
        // The expected damage is the mean of skill 1's and skill 4's SkillDmg. The expected hp
        // counts a single hit: after the first call the blade is in cool, and stack_cur ends at 1.
        var dmg = (gm.skill_mgr.skill[1].SkillDmg() + gm.skill_mgr.skill[4].SkillDmg()) / 2;
        duel.ActiveRiftBlade();
        duel.ActiveRiftBlade();
        // Compared as strings; the expected hp floors at 0 when the hit is larger than what is
        // left.
        Assert.Equal((hp > dmg ? hp - dmg : 0).ToString(), mob.hp.ToString());
        Assert.Equal(1, duel.stack_cur);
        Assert.Equal("1", duel.txtStack.text);
        Assert.Equal(skill_State.cool, duel.riftBladeState);

        // Unequipping must hide the blade and its stack, reset the stack to 0 and give the slot
        // back the buff skill read at the top of the test.
        psm.Select_Perk(0);
        Assert.False(duel.objRiftBlade.activeSelf);
        Assert.False(duel.objStack.activeSelf);
        Assert.Equal(0, duel.stack_cur);
        Assert.Equal(buff_name, gm.buff_skill_mgr.txt_name.text);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void LevelUpKeepsTheRunningCooldownsAndCounters()
    {
        // DuelBlade is saved with exp 2, so the next kill levels it up while the cooldown started
        // by Do_Skill is still running.
        Saved("DuelBlade", 0, 2, 1);
        Run(1f);
        gm.skill_mgr.Do_Skill();
        Kill_Boss();
        Assert.Equal(1, psm.perk_DuelBlade.lv);
        // The level-up must not set that running skill back to ready.
        Assert.NotEqual(skill_State.ready, gm.skill_mgr.ss);

        Saved("Shadow", 2, 7, 2);
        // A counter raised by hand before the level-up must keep its value, not fall back to zero.
        psm.perk_shadow.perk1_ActiveCountCur = 5;
        Kill_Boss();
        Assert.Equal(3, psm.perk_shadow.lv);
        Assert.True(psm.perk_shadow.perk1_ActiveCountCur >= 5);
    }

    [Fact]
    public void ShadowAttacksOnItsDelayFromLevelOne()
    {
        psm.Select_Perk(2);
        Perk_Shadow shadow = psm.perk_shadow;
        for (int i = 0; i < 3; i++) Kill_Boss();
        Assert.Equal(1, shadow.lv);
        // At level 1 the shadow attacks every 2 s, so the 2.1 s run covers at least one attack.
        // Its damage equals the unbuffed soul attack damage, shown either plain or as a crit.
        Assert.Equal(2f, shadow.atkDelay);

        // Cleared so that the damage label found below can only come from this run.
        texts.Clear();
        Run(2.1f);
        Assert.Equal(gm.no_buffed_soulatk_dmg, shadow.attack_dmg);
        Assert.Contains(texts, t => t == "txt_dmg: " + shadow.attack_dmg || t == "txt_dmg: " + shadow.critDmg);

        psm.Select_Perk(0);
        // Unequipping hides the shadow monster and drops the live shadow reference.
        Assert.False(shadow.anim_shadow_monster.gameObject.activeSelf);
        Assert.Null(shadow.shadow_cur);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void SoulCritSetsTheCritChanceAndChargesBladesFromLevelFour()
    {
        // Level 3 with exp 11 is one kill short of level 4.
        Saved("SoulCrit", 3, 11, 3);
        Perk_SoulCrit soulcrit = psm.perk_soulcrit;
        // Equipping the set alone sets the soul attack crit chance to 10, and Select_Perk(0) below
        // sets it back to 0.
        Assert.Equal(10f, gm.soulatk_crit_chance);
        Assert.True(soulcrit.anim_perk_3_skillCharge.gameObject.activeSelf);
        // Below level 4 a soul crit charges no blade.
        soulcrit.Check_When_Soul_Crit();
        Assert.Equal(0, soulcrit.explosion_num);

        Kill_Boss();
        Assert.Equal(4, soulcrit.lv);
        // Five crits at level 4 leave only 3 charges, the count the set then reports as charged.
        for (int i = 0; i < 5; i++) soulcrit.Check_When_Soul_Crit();
        Assert.Equal(3, soulcrit.explosion_num);
        Assert.True(soulcrit.Is_explosion_charged);

        psm.Select_Perk(0);
        Assert.Equal(0f, gm.soulatk_crit_chance);
        Assert.Equal(0, soulcrit.explosion_num);
        Assert.False(soulcrit.anim_perk_3_skillCharge.gameObject.activeSelf);
    }

    [Fact]
    public void LevelUpAtTheRequirementOncePerKillAndSaved()
    {
        Saved("DuelBlade", 0, 1, 1);
        PerkManager duel = psm.perk_DuelBlade;
        Kill_Boss();
        // Exp 1 plus one kill is 2, still under the requirement. The same kill adds 1 to the
        // global set, and both values are already in PlayerPrefs.
        Assert.Equal(0, duel.lv);
        Assert.Equal(2, PlayerPrefs.GetInt("perk_exp_DuelBlade"));
        Assert.Equal(1, PlayerPrefs.GetInt("perk_exp_Global"));
        Kill_Boss();
        // The third point levels the set up, exp restarts at 0, and the new level is saved.
        Assert.Equal(1, duel.lv);
        Assert.Equal(0, duel.exp);
        Assert.Equal(1, PlayerPrefs.GetInt("perk_lv_DuelBlade"));

        // Exp far past two requirements still gives one level, and the rest is dropped.
        Saved("DuelBlade", 1, 40, 1);
        Kill_Boss();
        Assert.Equal(2, psm.perk_DuelBlade.lv);
        Assert.Equal(0, psm.perk_DuelBlade.exp);

        // With no set equipped only the global set gains.
        psm.Select_Perk(0);
        Kill_Boss();
        Assert.Equal(0, psm.perk_DuelBlade.exp);

        // The reload proves three things were saved: the empty set choice, DuelBlade level 2, and
        // 4 global points from the four kills in this test.
        Load();
        Assert.Same(psm.perk_empty, psm.current_perk_mgr);
        Assert.Equal(2, psm.perk_DuelBlade.lv);
        Assert.Equal(4, psm.perk_global.exp);
    }

    [Fact]
    public void SubPerkWorksOnlyFromItsLevelInTheEquippedSet()
    {
        // This level is saved for a set that is not equipped, so its perks still report inactive.
        PlayerPrefs.SetInt("perk_lv_DuelBlade", 5);
        Saved("Shadow", 2, 7, 2);
        Perk_Shadow shadow = psm.perk_shadow;
        // IsPerkActive takes the set and a sub-perk index. At Shadow level 2 index 1 is on and
        // index 2 is off. After the kill to level 3, index 2 and objPerk2 turn on, while objPerk3
        // stays off.
        Assert.False(psm.IsPerkActive(EPerkType.DuelBlade, 0));
        Assert.True(psm.IsPerkActive(EPerkType.Shadow, 1));
        Assert.False(psm.IsPerkActive(EPerkType.Shadow, 2));
        Assert.False(shadow.objPerk2.activeSelf);

        Kill_Boss();
        Assert.Equal(3, shadow.lv);
        Assert.True(psm.IsPerkActive(EPerkType.Shadow, 2));
        Assert.True(shadow.objPerk2.activeSelf);
        Assert.False(shadow.objPerk3.activeSelf);
    }

    [Fact]
    public void FullSoulGaugeTurnsTheTapIntoASoulAttackAndASoulCritChargesABlade()
    {
        // SoulCrit is equipped at level 4 with exp 0, and mob hp is raised to 100 soul attacks so
        // that none of the taps below kills it.
        Saved("SoulCrit", 4, 0, 3);
        Perk_SoulCrit soulcrit = psm.perk_soulcrit;
        SoulAttack soul = SoulAttack.instace;
        Run(1f);
        Monster mob = gm.player.mob;
        mob.hp = gm.soulatk_dmg * 100;
        // Ten plain taps fill the gauge to 100%, 10% per tap, as the 10.0% check at the end shows.
        for (int i = 0; i < 10; i++) gm.player.Touch_Attack();
        Assert.True(soul.is_ready);
        Assert.Contains("txt_percent: 100.0%", texts);

        // Perk 1: the 10th soul attack is a perfect crit, soul attack damage times base_soul_crit_mult.
        soulcrit.soul_attack_num_cur = 9;
        var hp = mob.hp;
        gm.player.Touch_Attack();
        // The full gauge turns this tap into a soul attack that deals soulatk_dmg times
        // base_soul_crit_mult, charges one blade and empties the gauge.
        Assert.Equal((hp - gm.soulatk_dmg * soulcrit.base_soul_crit_mult).ToString(), mob.hp.ToString());
        Assert.Equal(1, soulcrit.explosion_num);
        Assert.False(soul.is_ready);
        Assert.Equal("0.0%", soul.txt_percent.text);

        // The next tap is a plain attack again and refills the gauge.
        gm.player.Touch_Attack();
        Assert.Equal("10.0%", soul.txt_percent.text);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
