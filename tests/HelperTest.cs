/*
 * Tests the scene's range and melee helpers: unlocking with pieces, equipping, levelling with
 * stage points and exp, upgrading with pieces and exp, the level cap, and their skills in battle.
 * Drew scans the shown texts for a damage label of at least a given size. Until_Fired steps frames
 * until the skill cooldown jumps up again, which is how the tests see that the skill has just
 * fired. Saves are written to PlayerPrefs before Load so the rebuilt scene reads them, and h is
 * fetched again after each Load.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

/// <summary>Helpers are unlocked with pieces, equipped, levelled, upgraded and fight with their skill.</summary>
public class HelperTest : SceneTest
{
    HelperManager range => gm.range_helper_mgr;

    bool Drew(BigInteger at_least)
    {
        // The BigInteger goes through its decimal string to become a long, and long.Parse throws
        // if the value is outside long's range.
        long min = long.Parse(at_least.ToString());
        // Substring(9) skips the 9 characters of "txt_dmg: ". A label that isn't a number is
        // passed over.
        return texts.Exists(t => t.StartsWith("txt_dmg: ") && long.TryParse(t.Substring(9), out long v) && v >= min);
    }

    /// <summary>Runs frames until the skill fires (its cooldown is filled again).</summary>
    static void Until_Fired(Helper h, float dt = 0.05f)
    {
        float last = h.skill.cooltime;
        // Stops on the first frame whose cooldown is higher than the frame before, i.e. the refill
        // after firing, or after 10000 steps.
        for (int i = 0; i < 10000 && h.skill.cooltime <= last; i++)
        {
            last = h.skill.cooltime;
            Engine.Step(dt);
        }
    }

    [Fact]
    public void HelperIsUnlockedEquippedLevelledUpgradedAndFights()
    {
        Manager.GetItemMessage(Resourse_Type.range_helper, 30, 3);
        Manager.GetItemMessage(Resourse_Type.stage_point, 100, 0);
        Manager.GetItemMessage(Resourse_Type.exp, 1000, 0);
        Helper h = range.helper[3];

        range.Open_Info(3);
        gm.atk_origin = 100; // every attack percent shows in the label
        BigInteger atk = gm.atk;
        range.Equip_Helper(); // locked: unlocks for 10 pieces
        // With 30 pieces, the unlock takes 10 and leaves grade 1, level 1 and 20 pieces.
        Assert.Equal((1, 1, 20), (h.grade, h.lv, h.piece));
        Assert.True(gm.atk > atk, "the unlock raises attack at once");
        Assert.Equal("Range Helper 3", gm.helper_box_mgr.txt_unlock_helper_name.text);
        Assert.Equal("20 / 20", h.txt_piece.text);
        range.Equip_Helper();
        Assert.Same(h, range.current_helper);
        Assert.Equal(gm.lm.unsummon, h.txt_equip.text);

        atk = gm.atk;
        range.LvUp_Helper(); // lv 1 -> 2: 7 stage points, 100 exp
        // 100 stage points minus 7 leaves 93, and 1000 exp minus 100 leaves 900.
        Assert.Equal((2, 93, 900), (h.lv, gm.stage_point_mgr.stage_point, gm.exp));
        Assert.True(gm.atk > atk, "the level-up raises attack at once");
        atk = gm.atk;
        range.Upgrade_Helper(); // grade 1 -> 2: 20 pieces, 100 exp
        // The upgrade takes all 20 pieces and another 100 exp, leaving 800.
        Assert.Equal((2, 0, 800), (h.grade, h.piece, gm.exp));
        Assert.True(gm.atk > atk, "the upgrade raises attack at once");
        Assert.Equal(BigIntStringfier.Abridge(gm.atk), gm.info.info_atk_power.text);
        gm.atk_origin = 5;
        gm.Count_Attack_Power();
        // At grade 2 the level cap is 2 x 10 = 20.
        Assert.Equal("20", range.txt_current_max_lv.text);
        Assert.Equal(h.data_skill_cool[2], h.skill_cool);

        texts.Clear();
        bool helper_hit = false;
        // Steps until the cooldown is almost over, checking the damage color to see the helper's
        // plain attacks.
        for (int i = 0; i < 10000 && h.skill.cooltime > 0.5f; i++)
        {
            Engine.Step(0.05f);
            helper_hit |= gm.txt_dmg.color == range.color_helper_dmg;
        }
        Assert.True(helper_hit, "the helper attacks");
        Assert.False(Drew(h.helper_crit_dmg * 3), "no skill before its cooldown");
        gm.player.mob.hp = gm.sm.mob.hp = h.helper_crit_dmg * 100; // no kill, so no dash, while the arrows fly
        Until_Fired(h);
        Run(0.5f);
        Assert.True(Drew(h.helper_crit_dmg * 3), "the arrows hit for 300-500% of crit damage");
        Assert.True(h.skill.cooltime > h.skill_cool - 1f, "the cooldown starts again");
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void UnlockAndUpgradeCostsAndTheLevelCap()
    {
        Helper h = range.helper[4];
        h.piece = 9;
        range.Open_Info(4);
        range.Equip_Helper();
        // 9 pieces are one short of the 10 needed to unlock, so the grade stays 0 and no helper is
        // equipped.
        Assert.Equal((0, 9), (h.grade, h.piece));
        Assert.Contains("txt_pop_message: " + gm.lm.not_enough_metarial, texts);
        Assert.Equal(0, range.current_helper_num);

        // A save: grade 1, level 10 (its cap), with pieces, stage points and exp.
        PlayerPrefs.SetInt("range_helper_grade_4", 1);
        PlayerPrefs.SetInt("range_helper_lv_4", 10);
        PlayerPrefs.SetInt("range_helper_piece_4", 19);
        PlayerPrefs.SetInt("stage_point", 1000);
        PlayerPrefs.SetInt("exp", 99);
        Load();
        h = range.helper[4];
        range.Open_Info(4);
        range.Upgrade_Helper(); // too few pieces: nothing is spent
        Assert.Equal((1, 19, 99), (h.grade, h.piece, gm.exp));
        h.piece = 20;
        texts.Clear();
        range.Upgrade_Helper(); // too little exp
        Assert.Equal((1, 20, 99), (h.grade, h.piece, gm.exp));
        Assert.Contains("txt_pop_message: " + gm.lm.not_enough_metarial, texts);

        gm.exp = 100000;
        range.LvUp_Helper(); // the cap is grade x 10
        // Level 10 is the cap at grade 1, so nothing changes and the 1000 stage points stay.
        Assert.Equal((10, 1000), (h.lv, gm.stage_point_mgr.stage_point));
        Assert.Contains("txt_pop_message: 등급을 더 올려야 합니다", texts);
        range.Upgrade_Helper();
        range.LvUp_Helper();
        // The upgrade to grade 2 raises the cap to 20, so the level-up can now reach 11.
        Assert.Equal((2, 11), (h.grade, h.lv));

        h.piece = 10000; // grades 3..10 cost 30, 40, ... 100 pieces; grade 10 is the top
        for (int i = 0; i < 12; i++) range.Upgrade_Helper();
        // Grades 3 to 10 take 30+40+...+100 = 520 pieces, so 9480 of 10000 are left. The last four
        // presses, past grade 10, do nothing.
        Assert.Equal((10, 9480), (h.grade, h.piece));
        Assert.Equal("9480 / 0", range.txt_piece.text);
    }

    [Fact]
    public void SkillCountsDownOnlyInBattleAndKeepsOneCooldown()
    {
        PlayerPrefs.SetInt("range_helper_grade_3", 1);
        PlayerPrefs.SetInt("range_helper_lv_3", 1);
        PlayerPrefs.SetInt("current_helper_range", 3);
        Load();
        Helper h = range.helper[3];
        // Waits up to 100 frames until the player has met a monster and is fighting, not dashing.
        for (int i = 0; i < 100 && !(gm.player.encount && gm.player.ps == player_state.battle); i++) Engine.Step(0.02f); // not in a dash
        float cool = h.skill.cooltime;
        gm.player.ps = player_state.idle;
        Run(5f);
        // In idle the cooldown doesn't move over 5 s.
        Assert.Equal(cool, h.skill.cooltime);

        gm.player.ps = player_state.battle;
        Until_Fired(h, 0.02f);
        // Tapping a locked helper as the arrows fly re-equips the same helper.
        range.Open_Info(1);
        range.Equip_Helper();
        int fired = 0;
        float last = h.skill.cooltime;
        // Over 2.5 cooldowns the skill fires twice, and each firing shows as a jump of more than 1
        // s. One extra jump would mean the re-equip had started a second cooldown.
        for (float t = 0; t < h.skill_cool * 2.5f; t += 0.05f)
        {
            Engine.Step(0.05f);
            if (h.skill.cooltime > last + 1f) fired++;
            last = h.skill.cooltime;
        }
        Assert.Equal(2, fired);
    }

    [Fact]
    public void MeleeSevenBoostEndsWithItsIconOff()
    {
        PlayerPrefs.SetInt("melee_helper_grade_7", 1);
        PlayerPrefs.SetInt("melee_helper_lv_7", 1);
        PlayerPrefs.SetInt("current_helper_melee", 7);
        Load();
        Helper h = gm.melee_helper_mgr.helper[7];
        h.skill.Do_Active_Skill();
        // Steps until the boost ends, then gives 2 s more for the icon to be turned off.
        for (int i = 0; i < 2000 && h.skill.skill_on; i++) Engine.Step(0.05f);
        Run(2f);
        InstantStat icon = System.Array.Find(gm.instant_stat_mgr.icons, x => x.type == EInstantStatType.helper_m7_active);
        Assert.Equal((false, ""), (icon.gameObject.activeSelf, icon.txt_left_time.text));
    }

    [Fact]
    public void BoostedHelperInfoIsRestoredWhenItsSkillEnds()
    {
        PlayerPrefs.SetInt("range_helper_grade_5", 1);
        PlayerPrefs.SetInt("range_helper_lv_5", 1);
        PlayerPrefs.SetInt("current_helper_range", 5);
        Load();
        Helper h = range.helper[5];
        // Waits until the skill first turns on by itself, which doubles the helper's damage.
        for (int i = 0; i < 10000 && !h.skill.skill_on; i++) Engine.Step(0.05f);
        BigInteger boosted = h.helper_dmg;
        h.skill.Do_Active_Skill(); // fired again while boosted: still double, not quadruple
        Assert.Equal(boosted, h.helper_dmg);
        range.Open_Info(5);
        // While boosted the info shows a 0.2 s attack speed. Once the skill is over after 7 s, it
        // shows the grade-1 speed again, with one decimal.
        Assert.Equal("0.2s", range.txt_atk_speed.text);
        Run(7f);
        Assert.Equal(string.Format("{0:N1}s", h.data_atk_speed[1]), range.txt_atk_speed.text);
    }
}
