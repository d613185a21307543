/*
 * Covers several smaller systems, each test starting from a loaded scene. The info panel's
 * counters and nickname archive must keep their values when the rift dungeon is entered. The daily
 * event must honour its date window and pay its rewards, and the ruby fly must follow its
 * countdown, pay out and open the bot check. The soul gauge, stage unlocks, hit effects and camera
 * shakes are checked last. Most checks read labels from texts as "name: text" strings, so a test
 * clears texts when it needs only what a later step wrote.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The player info labels, counters and nickname archive, kept across a mode entry.</summary>
public class PlayerInfoTest : SceneTest
{
    [Fact]
    public void LabelsCountersAndNicknamesLoadAndSave()
    {
        // This label is already set before any run.
        Assert.Contains("name_total_touch: Total taps", texts);
        // 5.5 s of play shows as 0:00:05 after Refresh, in whole seconds only.
        Run(5.5f);
        Assert.Contains("info_user_name: User", texts);
        gm.player.Touch_Attack();
        gm.player.Touch_Attack();
        gm.cash_mgr.AddCash(60);
        gm.mail_mgr.Get_Mail();
        gm.info.NickNameArchive("Bob");
        gm.info.NickNameArchive("Ann");
        // Archiving a name that is already kept neither adds it again nor moves it, so the list
        // stays Bob, Ann.
        gm.info.NickNameArchive("Bob");
        gm.info.Refresh();
        Assert.Contains("info_total_play_time: 0:00:05", texts);
        texts.Clear();

        // texts was cleared above, so the labels checked below must have been rewritten by the
        // rift entry, still with the kept values.
        Tap(gm.rift_mgr.Enter_Rift_Dungeon);
        Assert.Equal(SpawnManager.game_type.rift, gm.sm.gt);
        Assert.Contains("info_total_touch: 2", texts);
        Assert.Contains("info_total_mail: 1", texts);
        // 60 cash through AddCash gives VIP level 2. Get_Mail set ad_timer to at most 1800, and up
        // to ten seconds of it have run since.
        Assert.Equal(2, gm.cash_mgr.vip_lv);
        Assert.InRange(gm.mail_mgr.ad_timer, 1790f, 1800f);
        Assert.Equal(new[] { "Bob", "Ann" }, gm.info.nickNameArchiveList);
        Run(2f);
        gm.info.Refresh();
        // Play time keeps counting across the mode change, from 5 to 7 s.
        Assert.Contains("info_total_play_time: 0:00:07", texts);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}

/// <summary>The daily event's button, day slots and rewards inside its window.</summary>
public class DailyEventTest : SceneTest
{
    /// <summary>
    /// Checks a date given as MM/dd/yyyy, claims that day's reward and reports whether the event
    /// button shows.
    /// </summary>
    bool Check(string day)
    {
        DailyEvent.instance.CheckDailyEvent(day);
        DailyEvent.instance.GetDailyEventReward();
        return gm.om.btn_event.activeSelf;
    }

    [Fact]
    public void EventDayShowsTheButtonAndSlotsAndPays()
    {
        // 07/03/2019 is day 7 of a 9-day window and shows seven slots. Its reward pays 1000 ruby,
        // 150000 exp and 100 epic sword shards.
        Assert.True(Check("07/03/2019"));
        Assert.Equal(7, DailyEvent.instance.dailyEventSlots.Count);
        Assert.Contains("Day: 7/9", texts);
        Assert.Equal(new[] { 1000, 150000, 100 }, new[] { gm.ruby, gm.exp, EpicSwordManager.instance.shard });
    }

    [Fact]
    public void DailyCheckStartsTheEventWithTodaysDate()
    {
        Assert.False(gm.om.btn_event.activeSelf); // today is outside the event's days
        SceneManager.LoadScene("Main");
        // The event's date entry at index 3 is set to today in invariant MM/dd/yyyy form before a
        // single 0.02 s step. The start-up daily check must then find today inside the window.
        DailyEvent.instance.eventDateTerm[3] = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        Engine.Step(0.02f);
        Assert.True(GameManager.instance.om.btn_event.activeSelf);
    }

    [Fact]
    public void WindowRunsFromItsFirstToItsLastDay()
    {
        // The days just outside the window, 07/02 and 07/10, show no button and pay nothing, while
        // the last day, 07/09, still pays 1000.
        Assert.False(Check("07/02/2019"));
        Assert.False(Check("07/10/2019"));
        Assert.Equal(0, gm.ruby);
        Assert.True(Check("07/09/2019"));
        Assert.Equal(1000, gm.ruby);
    }
}

/// <summary>The ruby fly appears after its countdown and pays when tapped.</summary>
public class RubyFlyTest : SceneTest
{
    [Fact]
    public void FlyAppearsAfterItsCountdownAndPays()
    {
        RubyFly fly = Find<RubyFly>();
        // A zero chance keeps the bot check window shut on each catch.
        fly.botCheckerChance = 0;
        Assert.InRange(fly.flytime_origin, 60, 69);
        // flytime_origin is between 60 and 69. A run 1 s short of it, in 0.5 s steps, leaves the
        // fly hidden, and a further tenth of it shows the fly.
        Run(fly.flytime_origin - 1f, 0.5f);
        Assert.False(fly.obj_rubyfly.activeSelf);
        Run(fly.flytime_origin * 0.1f, 0.5f);
        Assert.True(fly.obj_rubyfly.activeSelf);
        fly.Get_Fly();
        Assert.InRange(gm.ruby, 3, 7);
        Assert.Contains("info_total_rubyfly: 1", texts);
        // After a catch the countdown restarts in the same 60 to 69 range.
        Assert.InRange(fly.flytime, 60, 69);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void FlyPays3To7AndOpensTheBotCheckOnlyWithoutTheBossTimer()
    {
        RubyFly fly = Find<RubyFly>();
        fly.botCheckerChance = 0;
        var paid = new HashSet<int>();
        // ruby is refreshed in the loop's step clause, so each pass measures only that catch. 200
        // catches are expected to hit every amount from 3 to 7.
        for (int i = 0, ruby = 0; i < 200; i++, ruby = gm.ruby)
        {
            fly.Get_Fly();
            paid.Add(gm.ruby - ruby);
        }
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, paid.OrderBy(p => p));

        fly.botCheckerChance = 100;
        // While the boss timer label shows, the bot check stays shut even at a 100% chance. Once
        // the label is hidden, the same catch opens it with the ruby fly type.
        gm.sm.mob.txt_boss_time.gameObject.SetActive(true);
        fly.Get_Fly();
        Assert.False(gm.bc.win_bot_checker.activeSelf);
        gm.sm.mob.txt_boss_time.gameObject.SetActive(false);
        fly.Get_Fly();
        Assert.True(gm.bc.win_bot_checker.activeSelf);
        Assert.Equal(BotCheckerType.ruby_fly, gm.bc.bt);
    }
}

/// <summary>Soul gauge and surplus, stage unlocks, effects and shakes.</summary>
public class SoulGaugeTest : SceneTest
{
    [Fact]
    public void GaugeUnlocksEffectsAndShakes()
    {
        SoulAttack soul = SoulAttack.instace;
        // A gauge over 100 is ready and shows 100.0%. Reset_Soul_Gauge keeps the 12 surplus
        // points, which show as 12.0%.
        soul.percent_current = 112f;
        Assert.True(soul.is_ready);
        Assert.Contains("txt_percent: 100.0%", texts);
        soul.Reset_Soul_Gauge();
        Assert.False(soul.is_ready);
        Assert.Equal("txt_percent: 12.0%", texts.Last());

        Assert.True(gm.helper_box_mgr.obj_box_locker.activeSelf);
        // With highest_lv at 750, a check with 751 unlocks neither the helper box nor the epic
        // sword. A check with 450 unlocks the box, and one with 750 the epic sword button.
        gm.sm.highest_lv = 750;
        UnlockContents.instance.CheckUnlockContents(751);
        Assert.True(gm.helper_box_mgr.obj_box_locker.activeSelf);
        Assert.False(EpicSwordTutorial.instance.btn_epic_sword.activeSelf);
        UnlockContents.instance.CheckUnlockContents(450);
        Assert.False(gm.helper_box_mgr.obj_box_locker.activeSelf);
        UnlockContents.instance.CheckUnlockContents(750);
        Assert.True(EpicSwordTutorial.instance.btn_epic_sword.activeSelf);

        Run(0.5f);
        // A sure crit places hit effect 0 at the player position plus the monster's local
        // position.
        gm.crit_chance = 100f;
        gm.player.Touch_Attack();
        Assert.Equal(gm.player.transform.position + gm.player.mob.transform.localPosition, WorldEffect.instace.effect[0].transform.position);
        Assert.True(WorldEffect.instace.effect[0].activeSelf);

        Shake shake = Find<Shake>();
        Vector3 home = shake.transform.localPosition;
        // A shake of 0.5 moves the object after one step, and 0.6 s later it is back at its start
        // position.
        shake.shake = 0.5f;
        Engine.Step(0.1f);
        Assert.NotEqual(home, shake.transform.localPosition);
        Run(0.6f);
        Assert.Equal(home, shake.transform.localPosition);

        Shake_v2 shake_v2 = Find<Shake_v2>();
        home = shake_v2.transform.localPosition;
        // Setting runtime_origin alone moves Shake_v2 at once, with no step, and after 1.2 s it is
        // home again.
        shake_v2.runtime_origin = 1f;
        Assert.NotEqual(home, shake_v2.transform.localPosition);
        Run(1.2f);
        Assert.Equal(home, shake_v2.transform.localPosition);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
