/*
 * Runs server-backed features against files instead of a network. Serve writes a reply body to a
 * file whose folders and name follow the route's host and path, and Online points GAME_SERVER_DIR
 * at that folder. Until Online is called the server is unreachable, which the failure tests rely
 * on. Each derived class covers one feature for the saved id player1: item restore, ruby change,
 * the version check and store prices.
 */
using System;
using System.IO;
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

/// <summary>Tests against the game server: the answers are files in a temp folder named by GAME_SERVER_DIR.</summary>
public abstract class ServerTest : SceneTest
{
    /// <summary>
    /// Root of the reply files for this test.
    /// </summary>
    protected readonly string server = Path.Combine(Temp, "server");

    protected ServerTest()
    {
        Directory.CreateDirectory(server);
        // The routes below all carry this id.
        PlayerPrefs.SetString("id", "player1");
    }

    /// <summary>The server is reachable; a route without a file answers 404.</summary>
    protected void Online()
    {
        // Setting the variable is all Online does. Whether a route answers depends on whether its
        // file exists.
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
    }

    /// <summary>Answers https://HOST/PATH with body.</summary>
    protected void Serve(string hostAndPath, string body)
    {
        string file = Path.Combine(server, hostAndPath);
        // Creates the host and path folders so a nested route can be written.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, body);
        // Serving also makes the server reachable, so tests need not call Online after it.
        Online();
    }
}

/// <summary>Send_Item.Get_Item.</summary>
public class RestoreItemsTest : ServerTest
{
    const string route = "game-server.example/api/v1/users/player1/receive_item";

    void Get_Item()
    {
        // The short run lets the reply be handled before the checks read the results.
        Find<Send_Item>().Get_Item();
        Run(0.2f);
    }

    [Fact]
    public void EachCodeReachesWhatItNames()
    {
        // Codes are comma separated, each a name with an optional amount. rp1000 gives 1000 rp;
        // sp_boost9 sets sp_boost to 9 and leaves stage points alone; cash13 adds 13 to total
        // cash. gauntlet turns on push attack and saves it, and rpdun_2 saves ticket level 2 and
        // fills the rp tickets. gemdun_3 gives 6 jd tickets, petdun_2 adds data_extra_ticket[2],
        // bless2 gives 2 daily rewards and honS01 one S01 hon. hunterpack5 sets 5 hunt tickets and
        // ticket level 5, and cheat shows the cheat object.
        Serve(route, "{\"sendItem\":\"rp1000,rfp50,sp_boost9,ruby100,cash13,gauntlet,rpdun_2,gemdun_3,petdun_2,bless2,honS01,hunterpack5,cheat\"}");
        Get_Item();

        Assert.Equal(new BigInteger(1000), gm.rm.rp);
        Assert.Equal(50, gm.rift_mgr.rfp);
        Assert.Equal(9, gm.stage_point_mgr.sp_boost);
        Assert.Equal(0, gm.stage_point_mgr.stage_point);
        Assert.Equal(100, gm.ruby);
        Assert.Equal(13, gm.info.total_cash);
        Assert.True(gm.am.push_atk_on && gm.push_attack && gm.am.btn_push_atk.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("push_attack"));
        Assert.Equal(2, PlayerPrefs.GetInt(gm.rp_dun_mgr.rp_ticket_lv_savename));
        Assert.Equal(gm.rp_dun_mgr.rp_ticket_max, gm.rp_dun_mgr.rp_ticket);
        Assert.Equal(6, gm.jd.jd_ticket);
        Assert.Equal(gm.pet_dun.default_ticket_ea + gm.pet_dun.data_extra_ticket[2], gm.pet_dun.pet_ticket);
        Assert.Equal(2, gm.dr.daily_reward_count);
        Assert.Equal(1, EpicSwordManager.instance.GetHon("S01"));
        Assert.Equal(5, gm.bhm.ticket);
        Assert.Equal(5, PlayerPrefs.GetInt(gm.bhm.ticket_lv_savename));
        Assert.True(gm.cheat.gameObject.activeSelf);
        // The completion popup shows and the restore window is closed.
        Assert.Contains("txt_pop_message: 복구 아이템 수령이 완료되었습니다", texts);
        Assert.False(Find<Send_Item>().is_on);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void UnknownCodeIsSkippedAndAnEmptyListRestoresNothing()
    {
        // The unknown code is logged and skipped, and the code after it still applies.
        Serve(route, "{\"sendItem\":\"zzz9,ruby5\"}");
        Get_Item();
        Assert.Contains("item code is wrong", logs);
        Assert.Equal(5, gm.ruby);

        // An empty list leaves ruby unchanged and shows the other popup.
        Serve(route, "{\"sendItem\":\"\"}");
        Get_Item();
        Assert.Equal(5, gm.ruby);
        Assert.Contains("txt_pop_message: 복구 받을 아이템이 없습니다", texts);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void ASaveOverwritesLocalDataAndReloads()
    {
        gm.ruby = 40;
        // A body that is itself JSON is taken as a save: its values replace local data, including
        // the 40 ruby set above, and the game reloads, so gm is fetched again. soul and bp arrive
        // as strings and are read as BigInteger.
        Serve(route, "{\"sendItem\":\"{\\\"ruby\\\":500,\\\"soul\\\":\\\"123456789012345678901234\\\",\\\"rfp\\\":40,\\\"bp\\\":\\\"55\\\",\\\"monster_lv\\\":120,\\\"highest_lv\\\":150}\"}");
        Get_Item();
        gm = GameManager.instance;

        Assert.Equal(500, gm.ruby);
        Assert.Equal(new BigInteger("123456789012345678901234"), gm.soul);
        Assert.Equal(40, gm.rift_mgr.rfp);
        Assert.Equal(new BigInteger(55), gm.bhm.bp);
        Assert.Equal(120, gm.sm.monster_lv);
        Assert.Equal(150, gm.sm.highest_lv);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void UnreachableServerShowsTheMessageChangesNothingAndAllowsARetry()
    {
        // Before Online the server is unreachable, so the connect-fail popup shows.
        Get_Item();
        Assert.Contains("txt_pop_message: " + gm.lm.server_connect_fail, texts);
        // Cleared so the next check proves that the message is shown again.
        gm.mm.txt_pop_message.text = "";

        // Reachable but without a file, the route answers 404. That also shows the connect-fail
        // message, pays nothing and leaves the loading icon hidden.
        Online();
        Get_Item();
        Assert.Equal(gm.lm.server_connect_fail, gm.mm.txt_pop_message.text);
        Assert.Equal(0, gm.ruby);
        Assert.False(gm.daily_check.icon_loading.activeSelf);

        Serve(route, "{\"sendItem\":\"rfpx\"}"); // an amount that does not parse ends the request
        Get_Item();
        // A later good reply still pays, so a failed request does not block the next one.
        Serve(route, "{\"sendItem\":\"ruby7\"}");
        Get_Item();
        Assert.Equal(7, gm.ruby);
    }
}

/// <summary>RubyChanger Start_Check, Open_Window, Get_Ruby_Change.</summary>
public class RubyChangeTest : ServerTest
{
    void Answer(int change)
    {
        // Both ruby routes answer with the same amount, so whichever route a step reads sees it.
        Serve("game-server.example/api/ruby/player1", "{\"ruby_change\":" + change + "}");
        Serve("game-server.example/api/ruby_change/player1", "{\"ruby_change\":" + change + "}");
    }

    [Fact]
    public void PendingChangeIsShownAndClaimed()
    {
        RubyChanger rc = Find<RubyChanger>();
        Answer(250);
        // A pending 250 shows the claim button with that amount.
        rc.Start_Check();
        Run(0.2f);
        Assert.True(rc.btn_get_ruby.activeSelf);
        Assert.Equal("250", rc.txt_ruby.text);

        rc.Open_Window();
        Assert.True(rc.win_get_ruby.activeSelf);
        // Claiming adds 250 and sets last_ruby to match, so gap_ruby is 0.
        rc.Get_Ruby_Change();
        Run(0.2f);
        Assert.False(rc.win_get_ruby.activeSelf || rc.btn_get_ruby.activeSelf);
        Assert.Equal(250, gm.ruby);
        Assert.Equal(250, gm.last_ruby);
        Assert.Equal(0, gm.gap_ruby);
        Assert.Contains("txt_message: + 250", texts);

        // A second claim with 0 pending pays nothing and shows the already-received message.
        Answer(0);
        rc.Get_Ruby_Change();
        Run(0.2f);
        Assert.Equal(250, gm.ruby);
        Assert.Contains("txt_message: " + gm.lm.already_receieved, texts);
    }

    [Fact]
    public void NegativeChangeIsTakenBackOnlyWhenHeld()
    {
        RubyChanger rc = Find<RubyChanger>();
        // A negative change is taken only when enough is held: at 20 ruby the -30 is left alone,
        // and at 50 it takes 30 and shows a popup naming the amount.
        Answer(-30);
        gm.ruby = 20;
        rc.Start_Check();
        Run(0.2f);
        Assert.Equal(20, gm.ruby);

        gm.ruby = 50;
        rc.Start_Check();
        Run(0.2f);
        Assert.Equal(20, gm.ruby);
        Assert.Contains("txt_pop_message: 30 루비를 회수했습니다", texts);
    }

    [Fact]
    public void UnreachableServerShowsTheMessageAndChangesNothing()
    {
        RubyChanger rc = Find<RubyChanger>();
        // Forced on, so finding it hidden proves the failed check turned it off.
        rc.btn_get_ruby.SetActive(true);
        rc.Start_Check();
        rc.Get_Ruby_Change();
        Run(0.2f);
        Assert.False(rc.btn_get_ruby.activeSelf);
        Assert.Contains("txt_pop_message: " + gm.lm.server_connect_fail, texts);
        Assert.Equal(0, gm.ruby);

        // Reachable with no reply file, the check still hides the button and pays nothing.
        Online();
        rc.btn_get_ruby.SetActive(true);
        rc.Start_Check();
        Run(0.2f);
        Assert.False(rc.btn_get_ruby.activeSelf);
        Assert.Equal(0, gm.ruby);
    }
}

/// <summary>Version_Check at the start of the field, GoToAppStore and Exit.</summary>
public class VersionCheckTest : ServerTest
{
    const string route = "version.game-api.example/api/current_version";

    void Start_With(string version)
    {
        // Load follows the reply, so the check that runs at the field start sees this version.
        Serve(route, "{\"version\":\"" + version + "\"}");
        Load();
        Run(0.2f);
    }

    [Fact]
    public void NewerVersionStopsPlayAndOpensTheStore()
    {
        string url = null;
        Action<string> opened = u => url = u;
        // The handler records the opened link and is removed in finally so later tests do not see
        // it.
        Engine.UrlOpened += opened;
        try
        {
            // Version 1.5 stops time, shows the version window and stops the player.
            Start_With("1.5");
            Version_Check vc = Find<Version_Check>();
            Assert.Equal(0f, Time.timeScale);
            Assert.True(vc.win_version.activeSelf);
            Assert.Equal(player_state.stop, Player.instace.ps);

            vc.GoToAppStore();
            // Going to the store opens a store/apps link and asks to quit.
            Assert.Contains("store/apps", url);
            Assert.True(Engine.QuitRequested);
        }
        finally { Engine.UrlOpened -= opened; }

        // Reset so that Exit's own quit request can be seen.
        Engine.QuitRequested = false;
        Find<Version_Check>().Exit();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OlderOrEqualVersionOrNoServerLeavesPlayRunning()
    {
        // Version 1.0 leaves time at 1. Once the reply file is deleted, the route answers 404 and
        // play still runs.
        Start_With("1.0");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find<Version_Check>().win_version.activeSelf);
        File.Delete(Path.Combine(server, route));
        Load();
        Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}

/// <summary>IapCostTextManager's price labels from the store.</summary>
public class StorePricesTest : ServerTest
{
    [Fact]
    public void PriceLabelsComeFromTheStore()
    {
        // After a short run the store controller exists, and each product's label holds the
        // store's price string.
        Run(0.2f);
        Assert.NotNull(gm.purchaser.m_StoreController);
        Assert.Contains("ruby_60: $0.99", texts);
        Assert.Contains("hunter_pack: $4.99", texts);
        Assert.Equal("$99.99", Find<IapCostTextManager>().CostTextDict["ruby_9000"].text);
    }
}
