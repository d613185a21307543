/*
 * Starts the main scene, runs it for a second, and checks the field battle. A tap lowers the
 * monster's hp, and a kill at hp 1 moves the player on to a new monster. The skill only fires once
 * the player is fighting again, and the kill counter goes from 1 / 10 to 2 / 10.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

/// <summary>The main scene starts and the field battle runs.</summary>
public class FieldBattleTest : SceneTest
{
    [Fact]
    public void SceneStartsAndTheBattleKillsAndCounts()
    {
        Run(1f);
        Assert.True(Engine.ExceptionCount == 0, string.Join("\n", logs));
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Contains(texts, t => t.StartsWith("txt_stage: "));
        Assert.Contains("txt_killcount: 1 / 10", texts);

        Monster first = gm.player.mob;
        BigInteger hp = first.hp;
        gm.player.Touch_Attack();
        Assert.True(first.hp < hp);
        Assert.Equal(1, gm.info.total_touch);

        first.hp = 1;
        gm.player.Touch_Attack(); // the kill: the player dashes to the next monster, out of battle
        Engine.Step(0.02f);
        gm.skill_mgr.Do_Skill();
        // Just after the kill the player is dashing, out of battle, so the skill stays ready and
        // total_skill is not counted.
        Assert.Equal(skill_State.ready, gm.skill_mgr.ss);
        Run(1f);
        Assert.NotSame(first, gm.player.mob);
        gm.skill_mgr.Do_Skill();
        Assert.Equal(1, gm.info.total_skill);
        Run(1f);
        Assert.Contains("txt_killcount: 2 / 10", texts);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
