/*
 * Plays the field stages. Kill lets the player reach the current monster and taps it down,
 * Load_Stage seeds a save through PlayerPrefs and reloads, and Last reads the newest captured text
 * for one UI object. Ten kills per stage bring a boss whose death advances monster_lv, and also
 * highest_lv when the new stage is higher. The tests follow that loop across world changes,
 * artifact milestones, training after a boss timeout, and ranker keepers built from a rank list
 * served from files. Each test ends by checking that the engine logged no exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Field stage progression (bosses, stages, worlds, milestones, training, ranker keeper).</summary>
public class StageTest : SceneTest
{
    /// <summary>The player reaches the next monster and taps it to death (one tap if strong).</summary>
    void Kill(bool strong = false)
    {
        // 0.3 s lets the player reach the next monster, so player.mob is the right target.
        Run(0.3f);
        Monster m = gm.player.mob;
        // Setting hp to 1 makes one tap enough at any stage.
        if (strong) m.hp = 1;
        // At most 1000 taps, so a monster that cannot be killed fails the assert below instead of
        // looping.
        for (int i = 0; i < 1000 && !m.god; i++) gm.player.Touch_Attack();
        // god serves as the death flag here; the message shows the player state to explain a
        // stall.
        Assert.True(m.god, "the monster did not die: " + gm.player.ps);
    }

    /// <summary>Loads a returning player's save: this stage, its record, and the boss next.</summary>
    void Load_Stage(int stage, int highest)
    {
        PlayerPrefs.SetInt("monster_lv", stage);
        PlayerPrefs.SetInt("highest_lv", highest);
        // A kill_count of 10 makes the next monster the boss.
        PlayerPrefs.SetInt("kill_count", 10);
        // Cleared before Load so Last sees only texts written since this load.
        texts.Clear();
        Load();
        Run(0.3f);
    }

    string Last(string obj)
    {
        // Texts are recorded as "object: value"; FindLast returns null when the object never
        // wrote, which is how the tests assert that no dialog appeared.
        return texts.FindLast(t => t.StartsWith(obj + ": "));
    }

    [Fact]
    public void TenKillsBringTheBossWhoseDeathRaisesTheStage()
    {
        Run(0.5f);
        // A fresh stage starts the count at 1 (as shown after the boss below), so nine kills take
        // it to 10 / 10 and the next monster is the boss.
        for (int i = 2; i <= 10; i++)
        {
            Assert.False(gm.player.mob.is_boss);
            Kill();
            Assert.Equal("txt_killcount: " + i + " / 10", Last("txt_killcount"));
        }
        Run(0.3f);
        Assert.True(gm.player.mob.is_boss);
        // The boss name still carries the level of stage 0.
        Assert.StartsWith("txt_mob_name: Lv0 Boss ", Last("txt_mob_name"));

        Kill();
        Assert.Equal(1, gm.sm.monster_lv);
        Assert.Equal(1, PlayerPrefs.GetInt("monster_lv"));
        Assert.Equal(1, PlayerPrefs.GetInt("highest_lv"));
        Assert.Equal("txt_stage: Stage 1 Grassland", Last("txt_stage"));
        Assert.Equal("info_highest_stage: 1", Last("info_highest_stage"));
        Assert.Equal("txt_killcount: 1 / 10", Last("txt_killcount"));
        Run(0.3f);
        Assert.False(gm.player.mob.is_boss);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void WorldChangesEvery10StagesThenEvery100AndReplayKeepsTheRecord()
    {
        // Worlds change on entering 11 (every 10 stages below 1000) and on entering 1001 and 1101,
        // but not 1011 (every 100 from 1000 up).
        foreach (var (stage, change) in new[] { (10, true), (15, false), (1000, true), (1010, false), (1100, true) })
        {
            Load_Stage(stage, 2000);
            int world = gm.sm.world;
            // Keeps the world name that follows the number, so the no-change case can check that
            // it carries over to the next stage.
            string name = Last("txt_stage").Substring(("txt_stage: Stage " + stage).Length);
            Kill(true);
            // 1.5 s of running comes before the saved stage and the world flags are read.
            Run(1.5f);

            Assert.Equal(stage + 1, PlayerPrefs.GetInt("monster_lv"));
            // highest_lv 2000 is above every stage here, so replaying an earlier stage keeps the
            // record.
            Assert.Equal(2000, PlayerPrefs.GetInt("highest_lv"));
            Assert.Equal(change, gm.sm.change_world);
            Assert.Equal(gm.sm.world.ToString(), gm.bm.current_world);
            if (!change)
            {
                Assert.Equal(world, gm.sm.world);
                Assert.Equal("txt_stage: Stage " + (stage + 1) + name, Last("txt_stage"));
            }
        }
        // A player at their record: beating 10 raises highest_lv to 11 and enters world 1.
        Load_Stage(10, 10);
        Kill(true);
        Run(1.5f);
        Assert.Equal("txt_stage: Stage 11 Forest", Last("txt_stage"));
        Assert.Equal("1", gm.bm.current_world);
        Assert.Equal(11, PlayerPrefs.GetInt("highest_lv"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void MilestoneGrantsItsArtifactOnceWithItsDialog()
    {
        // Beating stage 50 is the milestone: it gives level 1 of the artifact and a two-line
        // dialog.
        Load_Stage(50, 50);
        Kill(true);
        Assert.Equal(1, gm.arti_slavepower.lv);
        Assert.True(gm.dm.win_dialog.activeSelf);
        Assert.Equal("txt_dialog: " + gm.ep.dialog_arti_belt[0].eng, Last("txt_dialog"));
        gm.dm.Next_Dialog();
        Assert.Equal("txt_dialog: " + gm.ep.dialog_arti_belt[1].eng, Last("txt_dialog"));
        gm.dm.Next_Dialog();
        Assert.False(gm.dm.win_dialog.activeSelf);

        // A later upgrade is kept when the stage is set to 51 again on load.
        PlayerPrefs.SetInt(gm.arti_slavepower.savename, 3);
        texts.Clear();
        // Loading at stage 51 must neither grant the artifact again nor overwrite level 3.
        Load();
        Assert.Equal(51, gm.sm.monster_lv);
        Assert.Equal(3, gm.arti_slavepower.lv);
        // Null means nothing wrote dialog text after the reload.
        Assert.Null(Last("txt_dialog"));

        // 901 has no guard of its own: the artifact grants itself once and feeds the jump chance.
        Load_Stage(900, 900);
        Kill(true);
        Assert.Equal(1, gm.arti_stage_jump.lv);
        // Level 1 of the jump artifact gives a 10 percent stage jump chance.
        Assert.Equal(10f, gm.stage_jump_chance);
        PlayerPrefs.SetInt(gm.arti_stage_jump.savename, 2);
        Load();
        Assert.Equal(2, gm.arti_stage_jump.lv);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void BossTimeoutStartsTrainingUntilTheBossIsCalled()
    {
        Load_Stage(3, 3);
        // 31 simulated seconds at the boss let its timer run out, which starts the training loop.
        Run(31f);
        Assert.True(gm.sm.spawn_loop);
        Assert.True(gm.sm.btn_call_boss.activeSelf);
        Assert.Equal("txt_killcount: Training", Last("txt_killcount"));
        Kill();
        // Training kills neither move the count nor raise the stage.
        Kill();
        Assert.Equal("txt_killcount: Training", Last("txt_killcount"));
        Assert.Equal(3, PlayerPrefs.GetInt("monster_lv"));
        Run(0.3f);
        Assert.False(gm.player.mob.is_boss);

        texts.Clear();
        // spawn_loop is saved, so training resumes after a reload.
        Load();
        Assert.True(gm.sm.spawn_loop);
        Assert.Equal("txt_killcount: Training", Last("txt_killcount"));

        Run(0.3f);
        // Calling the boss clears the saved loop flag and hides the button.
        gm.sm.Make_Boss();
        Assert.False(gm.sm.btn_call_boss.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("spawn_loop"));
        // One tap and 0.3 s bring the boss in with the count at 10 / 10, still on stage 3.
        gm.player.Touch_Attack();
        Run(0.3f);
        Assert.True(gm.player.mob.is_boss);
        Assert.Equal("txt_killcount: 10 / 10", Last("txt_killcount"));
        Assert.Equal(3, PlayerPrefs.GetInt("monster_lv"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    static void Serve_Rank(string json)
    {
        // Writes the rank reply as a file under a server folder in Temp and points GAME_SERVER_DIR
        // at it, so the rank request reads this JSON.
        string server = Path.Combine(Temp, "server");
        Directory.CreateDirectory(Path.Combine(server, "game-server.example", "api"));
        File.WriteAllText(Path.Combine(server, "game-server.example", "api", "rank"), json);
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
    }

    [Fact]
    public void RankerKeeperReplacesTheBossOfItsStage()
    {
        // Two rankers, with scores 5 (rank 2) and 900 (rank 1); my_rank is 40.
        Serve_Rank("{\"my_rank\": 40, \"rankers\": [" +
            "{\"rank_num\": 1, \"rank_score\": 900, \"ranker_name\": \"Ayla\", \"rankger_costume\": \"5/3/2/1/7\"}," +
            "{\"rank_num\": 2, \"rank_score\": 5, \"ranker_name\": \"Borin\", \"rankger_costume\": \"3/2/1/0/4\"}]}");

        // Stage 4's boss asks for the list; no ranker holds 4.
        Load_Stage(4, 4);
        Assert.False(gm.sm.keeper.IsActive);
        Assert.False(gm.sm.Window_Chat_Monster.activeSelf);
        // Killing the boss of stage 4 downloads the list even though no keeper is used at 4.
        Kill(true);
        Assert.True(gm.rank_mgr.IsDownloadedRankData);
        // Nine more kills reach the boss of stage 5, and that stage matches the rank 2 ranker's
        // score of 5.
        for (int i = 0; i < 9; i++) Kill(true);
        Run(0.3f);

        Assert.True(gm.sm.keeper.IsActive);
        Assert.Equal("Borin", gm.sm.keeper.NickName);
        Assert.Equal("txt_mob_name: Lv5 Ranker Borin", Last("txt_mob_name"));
        // The keeper hides the monster sprite with alpha 0 and opens the chat window; killing it
        // restores alpha 1 and records stage 6.
        Assert.Equal(0f, gm.player.mob.img.color.a);
        Assert.True(gm.sm.Window_Chat_Monster.activeSelf);

        Kill(true);
        Assert.False(gm.sm.keeper.IsActive);
        Assert.Equal(1f, gm.player.mob.img.color.a);
        Assert.Equal(6, PlayerPrefs.GetInt("highest_lv"));

        // Stage 6's boss is a monster: the next ranker's score (900) is not this stage.
        for (int i = 0; i < 9; i++) Kill(true);
        Run(0.3f);
        Assert.True(gm.player.mob.is_boss);
        Assert.False(gm.sm.keeper.IsActive);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void EmptyRankListMakesNoKeeper()
    {
        // From stage 1000, outside the top 100, a keeper would be picked from the list.
        Serve_Rank("{\"my_rank\": 500, \"rankers\": []}");
        // An empty list leaves IsDownloadedRankData false, so the boss at 1001 stays a monster.
        Load_Stage(1000, 1000);
        Kill(true);
        Assert.False(gm.rank_mgr.IsDownloadedRankData);
        for (int i = 0; i < 9; i++) Kill(true);
        Run(0.3f);
        Assert.True(gm.player.mob.is_boss);
        Assert.False(gm.sm.keeper.IsActive);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
