/*
 * Plays rift dungeon runs to their end. Strong_Save raises the attack artifact level so each rift
 * monster dies at a blow and sets the ticket count. Run_Until steps the engine by 0.05 s, up to
 * 3000 steps or 150 s, until its condition holds, and re-reads GameManager.instance after each
 * step so gm is always the current instance.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rift dungeon.</summary>
public class RiftTest : SceneTest
{
    /// <summary>A save whose attack kills a rift monster at a blow.</summary>
    void Strong_Save(int tickets)
    {
        PlayerPrefs.SetInt("arti_atkmult_lv", 100000);
        PlayerPrefs.SetInt("rift_ticket", tickets);
        Load();
    }

    void Run_Until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Engine.Step(0.05f);
            gm = GameManager.instance;
        }
    }

    [Fact]
    public void RunClearsAtFiftyPaysOnceAndGoesOn()
    {
        Strong_Save(10);
        // Entering spends one ticket, 10 to 9, and starts at Rift 1 with the ready banner shown
        // and no kills.
        Tap(gm.rift_mgr.Enter_Rift_Dungeon);
        Assert.Equal(SpawnManager.game_type.rift, gm.sm.gt);
        Assert.Equal(9, gm.rift_mgr.rift_ticket);
        Assert.Contains("txt_stage: Rift 1", texts);
        Run(1f);
        Assert.True(gm.sm.obj_ready.activeSelf);
        Assert.Equal(0, gm.sm.rift_kill_count);

        // Fifty kills clear the stage, with the Rift Master as the last monster. The clear pays 6
        // rfp, saves highest stage 1 and counts one dungeon clear.
        Run_Until(() => gm.rift_mgr.win_rift_clear.activeSelf);
        Assert.Contains("txt_mob_name: Lv1 Rift Master", texts);
        Assert.Equal("50 / 50", gm.sm.txt_killcount.text);
        Assert.Equal(1f, gm.rift_mgr.img_kill_gauge.fillAmount);
        Assert.Equal("+6", gm.rift_mgr.txt_rift_reward.text);
        Assert.Equal(6, gm.rift_mgr.rfp);
        Assert.Equal(1, PlayerPrefs.GetInt("highest_rift_stage"));
        Assert.Equal(1, gm.info.totalDungeonClear);

        // A late kill pays nothing more; the timer was stopped.
        gm.sm.Mob_Dead();
        // Even 3 s after the late kill the run is still in the rift.
        Run(3f);
        Assert.Equal(6, gm.rift_mgr.rfp);
        Assert.Equal(SpawnManager.game_type.rift, gm.sm.gt);

        // Next stage spends another ticket and moves to Rift 2 without adding a clear.
        Tap(gm.rift_mgr.Next_Stage);
        Assert.Equal(2, gm.rift_mgr.rift_stage);
        Assert.Equal(8, gm.rift_mgr.rift_ticket);
        Assert.Contains("txt_stage: Rift 2", texts);
        Assert.Equal(1, gm.info.totalDungeonClear);

        Tap(gm.dungeon_mgr.Exit_Dungeon);
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void RunOutOfTimePaysNothingAndLeaves()
    {
        Tap(gm.rift_mgr.Enter_Rift_Dungeon);
        // Without the strong save the timer runs out, leaving no rfp, no clear and the time label
        // at 0. The spent ticket is not returned.
        Run_Until(() => gm.sm.gt == SpawnManager.game_type.field);
        Assert.Equal(0, gm.rift_mgr.rfp);
        Assert.Equal(9, gm.rift_mgr.rift_ticket);
        Assert.Equal(0, gm.info.totalDungeonClear);
        Assert.Contains("txt_rift_time: 0", texts);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void LoopEntersAgainWhileTicketsLastThenAutoExitLeaves()
    {
        Strong_Save(2);
        // Both switches are toggled, and the loop label then reads ON. Two tickets give two clears
        // and 12 rfp, and with none left the run returns to the field.
        gm.dungeon_mgr.Switch_Dungeon_Loop();
        gm.dungeon_mgr.Switch_Auto_Exit();
        Tap(gm.rift_mgr.Enter_Rift_Dungeon);
        Run_Until(() => gm.sm.gt == SpawnManager.game_type.field);
        Assert.Equal(12, gm.rift_mgr.rfp);
        Assert.Equal(0, gm.rift_mgr.rift_ticket);
        Assert.Equal(2, gm.info.totalDungeonClear);
        Assert.Equal("ON", gm.dungeon_mgr.txt_dungeon_loop.text);

        // No ticket: neither entry nor the next stage does anything.
        Tap(gm.rift_mgr.Next_Stage);
        Tap(gm.rift_mgr.Enter_Rift_Dungeon);
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Equal(1, gm.rift_mgr.rift_stage);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
