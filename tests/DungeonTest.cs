/*
 * Enters each dungeon mode of the loaded scene, fights it with taps, and checks kills, rewards,
 * ticket counts and the way back to the field. Fight taps and steps 0.03 s frames up to 2000
 * times, which is 60 s. It re-reads GameManager.instance after each frame, and tests that run time
 * with Run do the same, so gm always names the current manager once a run has ended and the field
 * is back. Currency maps a mode name to the counter that mode's dungeon pays into.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The resource dungeons and the other modes.</summary>
public class DungeonTest : SceneTest
{
    /// <summary>The player taps the monsters until done (or 60 s have passed).</summary>
    void Fight(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            gm.player.Touch_Attack();
            Engine.Step(0.03f);
            // Without this, a run that ends and brings back the field would leave gm pointing at
            // the old manager.
            gm = GameManager.instance;
        }
    }

    int Currency(string mode)
    {
        switch (mode)
        {
            case "rp": return (int)gm.rm.rp;
            case "jewel": return gm.ultimate_stone;
            case "fire": return gm.pm.fire_element;
            // "food" and any other name fall through to the food material count.
            default: return gm.food_mgr.food_material;
        }
    }

    [Theory]
    [InlineData("rp", SpawnManager.game_type.rp_dungeon, 10, 2)]
    [InlineData("jewel", SpawnManager.game_type.jewel_dungeon, 10, 10)]
    [InlineData("fire", SpawnManager.game_type.pet_dungeon, 20, 10)]
    [InlineData("food", SpawnManager.game_type.food_dungeon, 10, 20)]
    public void ResourceDungeonPaysOnceAndReturns(string mode, SpawnManager.game_type gt, int kills, int reward)
    {
        // The delegates follow the same order as the name array below, so the index of the mode
        // name picks its entry.
        Action[] enter = { gm.rp_dun_mgr.Enter_Rp_Dungeon, gm.jd.Enter_Jewel_Dungeon, () => gm.pet_dun.Enter_Pet_Dungeon(0),
            gm.food_mgr.Enter_Food_Dungeon };
        // For example, "fire" is index 2 in the name array, so the test taps Enter_Pet_Dungeon(0).
        Tap(enter[Array.IndexOf(new[] { "rp", "jewel", "fire", "food" }, mode)]);
        Assert.Equal(gt, gm.sm.gt);
        Assert.True(gm.sm.staticDmgZone);

        Fight(() => gm.dungeon_mgr.win_dungeon_clear.activeSelf);
        Assert.Equal(kills, gm.info.total_mob_kill);
        Assert.Equal(reward, Currency(mode));
        Assert.Equal(1, gm.info.totalDungeonClear);
        Assert.Equal(player_state.idle, gm.player.ps);

        // A second reward check in the same run pays nothing.
        gm.rp_dun_mgr.Reward_Check();
        gm.jd.Get_Reward();
        gm.pet_dun.Get_Reward();
        gm.food_mgr.Get_Clear_Reward();
        Run(3f);
        Assert.Equal(reward, Currency(mode));
        Assert.Equal(gt, gm.sm.gt);

        Tap(gm.dungeon_mgr.Exit_Dungeon);
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Equal(reward, Currency(mode));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void BountyTowerAndRaidFightAndPay()
    {
        // This is saved before Load, so the rebuilt scene starts with the large artifact level.
        PlayerPrefs.SetInt("arti_atkmult_lv", 100000);
        Load();
        Tap(gm.bhm.Enter_Bounty_Hunt);
        Assert.Contains("txt_stage: Bounty Orc Nest", texts);
        Fight(() => gm.dungeon_mgr.win_dungeon_clear.activeSelf);
        Assert.Equal(10, (int)gm.bhm.bp);
        Assert.Equal(1, PlayerPrefs.GetInt("bounty_current_lv"));

        Tap(TowerDungeonManager.instance.Enter_Tower);
        Assert.Contains("txt_stage: 1F", texts);
        Fight(() => gm.dungeon_mgr.win_dungeon_clear.activeSelf);
        Assert.Equal(10, TowerDungeonManager.instance.killCount);
        Assert.Equal(5, gm.ruby);
        Assert.Equal(2, PlayerPrefs.GetInt("tower_floor"));

        Tap(gm.raid.Enter_Raid);
        Assert.True(gm.player.mob.is_boss);
        Fight(() => gm.dungeon_mgr.win_dungeon_clear.activeSelf);
        // The raid pays rp 2, and the clear count of 3 covers bounty, tower and raid.
        Assert.Equal(2, (int)gm.rm.rp);
        Assert.Equal(3, gm.info.totalDungeonClear);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TownAndPvpLoadTheirMonster()
    {
        Tap(gm.dungeon_mgr.Enter_Town);
        Run(0.5f);
        Assert.Equal(SpawnManager.game_type.town, gm.sm.gt);
        // The town monster's full hp is the number held at NUM_K[25].
        Assert.Equal(gm.nc.NUM_K[25].number, gm.player.mob.hp_origin);
        gm.player.Touch_Attack();
        Assert.True(gm.player.mob.hp < gm.player.mob.hp_origin);

        Tap(Find<PvpManager>().Enter_Pvp);
        Assert.Equal(SpawnManager.game_type.pvp, gm.sm.gt);
        Assert.Equal(player_state.idle, gm.player.ps);
        Assert.StartsWith("Lv0 ", gm.player.mob.txt_name.text);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void EachEntrySpendsOneTicketAndNoTicketMeansNoEntry()
    {
        // The shared ticket label starts full at 10 of 10.
        Assert.Equal("10 / 10", gm.rift_mgr.txt_rift_ticket.text);
        Action[] enter = { gm.rp_dun_mgr.Enter_Rp_Dungeon, gm.jd.Enter_Jewel_Dungeon, () => gm.pet_dun.Enter_Pet_Dungeon(1), gm.bhm.Enter_Bounty_Hunt };
        Func<int>[] ticket = { () => gm.rp_dun_mgr.rp_ticket, () => gm.jd.jd_ticket, () => gm.pet_dun.pet_ticket, () => gm.bhm.ticket };
        // These are the full ticket counts for rp, jewel, pet and bounty. For example, jewel's 2
        // means the first entry leaves 1 and the second leaves 0.
        int[] full = { 5, 2, 3, 3 };
        for (int i = 0; i < enter.Length; i++)
        {
            for (int left = full[i] - 1; left >= 0; left--)
            {
                Tap(enter[i]);
                Assert.Equal(left, ticket[i]());
            }
            Tap(gm.dungeon_mgr.Exit_Dungeon);
            // The entry is called directly, not tapped. With 0 tickets it must leave the mode at
            // field and save game type 0.
            enter[i]();
            Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
            Assert.Equal(0, PlayerPrefs.GetInt(gm.gt_savename));
        }

        // 9 of the 10 daily entries are already used, so one entry is left and the label then
        // reads 0 / 10.
        PlayerPrefs.SetInt("food_dungeon_enter_count", 9);
        Load();
        Tap(gm.food_mgr.Enter_Food_Dungeon);
        Assert.Contains("txt_stage: Entries left 0 / 10", texts);
        Tap(gm.dungeon_mgr.Exit_Dungeon);
        gm.food_mgr.Enter_Food_Dungeon();
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TimedOutRunsPayNothingAndBountyKeepsItsDamage()
    {
        Tap(gm.rp_dun_mgr.Enter_Rp_Dungeon);
        // 35 s with no taps lets the rp run time out. It ends on the field with no rp paid.
        Run(35f);
        gm = GameManager.instance;
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Equal(0, (int)gm.rm.rp);

        Tap(gm.bhm.Enter_Bounty_Hunt);
        Run(3f);
        gm.player.Touch_Attack();
        // The hp is compared as a string because it is a BigInteger. It must differ from the start
        // value 1000000 once the tap has landed.
        string hp = gm.player.mob.hp.ToString();
        Assert.NotEqual("1000000", hp);
        Tap(gm.dungeon_mgr.Exit_Dungeon);
        Tap(gm.bhm.Enter_Bounty_Hunt);
        // Leaving and re-entering keeps the monster's damaged hp instead of resetting it.
        Assert.Equal(hp, gm.player.mob.hp.ToString());

        // The bounty run then times out: it pays no bp, but the saved monster hp keeps the damage.
        Run(40f);
        gm = GameManager.instance;
        Assert.Equal(SpawnManager.game_type.field, gm.sm.gt);
        Assert.Equal(0, (int)gm.bhm.bp);
        Assert.NotEqual("1000000", PlayerPrefs.GetString("bounty_mob_hp_0"));
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
