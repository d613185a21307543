/*
 * Drives the scene's bot-checker window: each test opens a check of some type, picks one selection
 * by index, then asserts the ruby payout, the rebirth, the saved clear and fail counts, and the
 * timed lock panel. Answer finds the right index by matching the example avatar's looks against
 * each selection's. Pick has to send the selection click before OK, because OK acts on the
 * selection just made.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The bot checker pays a right pick by type and locks a wrong one for 5*10^n s.</summary>
public class BotCheckerTest : SceneTest
{
    BotChecker_Avatar bc => gm.bc;

    /// <summary>
    /// Two avatars count as the same only when all three sprite names match. The slashes keep one
    /// name from running into the next.
    /// </summary>
    static string Look(PvpAvatar a) => a.img_helmet.sprite.name + "/" + a.img_costume.sprite.name + "/" + a.img_sword.sprite.name;

    int Answer()
    {
        string example = Look(bc.ExampleRect.GetComponentInChildren<PvpAvatar>());
        // FindIndex returns the first selection whose looks equal the example's, or -1 if none
        // does.
        return System.Array.FindIndex(bc.SelectionRects, r => Look(r.GetComponentInChildren<PvpAvatar>()) == example);
    }

    void Pick(int index)
    {
        bc.OnClickSelection(index);
        bc.OnClickOK();
    }

    [Fact]
    public void RightPickPaysByType()
    {
        gm.range_helper_mgr.Open_Info(3); // a window with its back-key handler
        bc.Open_BotChecker(BotCheckerType.ruby_fly);
        Assert.True(bc.win_bot_checker.activeSelf);
        // While the check is open, the back key is off, so the window opened just before can't be
        // closed under it.
        Assert.False(EscapeKeyHandler.instance.isOn);
        Pick(Answer());
        // Each type pays a fixed amount: ruby_fly brings the total to 15, mail adds 10 (25), and
        // rebirth adds 5 (30).
        Assert.Equal(15, gm.ruby);
        Assert.False(bc.gameObject.activeSelf);
        Assert.Equal(BotCheckerType.none, bc.bt);
        Assert.Equal(1, PlayerPrefs.GetInt(bc.clear_count_savename));

        bc.Open_BotChecker(BotCheckerType.mail);
        Pick(Answer());
        Assert.Equal(25, gm.ruby);
        EscapeKeyHandler.instance.OnEscape(); // after two passed checks the back key closes the open window
        Assert.False(gm.range_helper_mgr.win_info.activeSelf);

        bc.Open_BotChecker(BotCheckerType.rebirth);
        Assert.True(bc.btn_close.activeSelf);
        var rp = gm.rebirth_mgr.reward_rp;
        Pick(Answer());
        Assert.Equal(30, gm.ruby);
        Assert.Equal(1, gm.rebirth_mgr.rebirth_count);
        Assert.True(rp > 0);
        Assert.Equal(rp, gm.rm.rp);
        Assert.Equal(1, gm.sm.monster_lv);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void WrongPickRerollsAndLocksFor5Then50Seconds()
    {
        bc.Open_BotChecker(BotCheckerType.ruby_fly);
        string before = Look(bc.ExampleRect.GetComponentInChildren<PvpAvatar>());
        // (Answer()+1)%4 is always one of the other three selections; for example, answer 3 gives
        // pick 0.
        Pick((Answer() + 1) % 4);
        Assert.Equal(0, gm.ruby);
        Assert.NotEqual(before, Look(bc.ExampleRect.GetComponentInChildren<PvpAvatar>()));
        Assert.Equal(1, PlayerPrefs.GetInt(bc.fail_count_savename));
        Assert.True(bc.DelayPanel.activeSelf);
        Assert.Contains("txt_delay: 5 seconds left \n Too many wrong answers. Please wait.", texts);
        // After 4.5 s the 5 s lock is still on. One more second (5.5 s in all) ends it.
        Run(4.5f);
        Assert.True(bc.DelayPanel.activeSelf);
        Run(1f);
        Assert.False(bc.DelayPanel.activeSelf);

        // A second wrong pick in a row raises the lock to 50 s, ten times the first.
        Pick((Answer() + 1) % 4);
        Assert.True(bc.DelayPanel.activeSelf);
        Assert.StartsWith("txt_delay: 50 ", texts.Last());
        Assert.Equal(0, Engine.ExceptionCount);

        // A right pick starts the lock again at 5 s, and so does a restart.
        Pick(Answer());
        bc.Open_BotChecker(BotCheckerType.ruby_fly);
        Pick((Answer() + 1) % 4);
        Assert.StartsWith("txt_delay: 5 ", texts.Last());
        Load();
        bc.Open_BotChecker(BotCheckerType.ruby_fly);
        Pick((Answer() + 1) % 4);
        Assert.StartsWith("txt_delay: 5 ", texts.Last());
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
