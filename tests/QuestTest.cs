/*
 * Tests the quest board, which keeps three quests saved in PlayerPrefs under new_quest_type_i and
 * new_quest_goal_i. Progress comes from taps, kills, mail and play time, and a met goal pays its
 * reward once. Set_Quests writes the chosen types with zero progress and reloads, so a test can
 * pick its quests. Kill marks a monster small, medium or big through the is_boss and named flags,
 * then deals its full hp. The alert and the reward buttons are checked against which quests are
 * met but unclaimed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Quests are rolled and saved, progress comes from play, and rewards are paid.</summary>
public class QuestTest : SceneTest
{
    QuestControl qc => gm.qc;

    void Set_Quests(params Quest_Type[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            PlayerPrefs.SetInt("new_quest_type_" + i, (int)types[i]);
            PlayerPrefs.SetInt("new_quest_goal_" + i, 0);
        }
        Load();
    }

    void Kill(bool is_boss, bool named)
    {
        Run(0.5f);
        gm.player.mob.is_boss = is_boss;
        gm.player.mob.named = named;
        // Damage equal to the monster's hp, with no crit, is what kills it.
        gm.Draw_Damage(gm.player.mob.hp, false, Color.white);
    }

    [Fact]
    public void QuestsAreRolledProgressFromPlayAndPay()
    {
        // A fresh save starts at 9 of 10 refreshes, and the rolled quests match their saved types.
        Assert.Contains("txt_refresh_count: Refresh contracts <color=#FFB300FF>9/10</color>", texts);
        Assert.All(qc.quest.Select((q, i) => (q, i)), p => Assert.Equal((int)p.q.qt, PlayerPrefs.GetInt("new_quest_type_" + p.i)));

        // The reward type is saved for slot 0 before Set_Quests reloads, so this quest pays ruby.
        PlayerPrefs.SetInt("new_quest_reward_type_0", (int)Reward_Type.ruby);
        Set_Quests(Quest_Type.count_atk);
        // One short of 300, so the single tap must reach 300, show the reward button and turn on
        // the alert.
        qc.quest[0].goal = 299;
        Run(0.5f);
        Assert.False(qc.obj_alert.activeSelf);
        gm.player.Touch_Attack();
        Assert.Equal(300, qc.quest[0].goal);
        Assert.True(qc.quest[0].btn_reward.activeSelf && qc.obj_alert.activeSelf);

        qc.quest[0].Get_Reward();
        // The claim pays 50 ruby and counts one cleared quest. With nothing else met, the alert is
        // hidden.
        Assert.Equal(50, gm.ruby);
        Assert.Equal(1, gm.info.total_quest_clear);
        Assert.False(qc.obj_alert.activeSelf);

        // Asking opens a confirm message. Confirming spends a refresh, 9 to 8, and resets
        // progress.
        qc.Ask_Get_New_Quest();
        gm.mm.Confirm_Buy_Message();
        Assert.Equal(8, PlayerPrefs.GetInt(qc.refresh_count_savename));
        Assert.Equal(0, qc.quest[0].goal);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void QuestPaysOnceTypesAreDistinctAndTheAlertFollowsUnclaimedTargets()
    {
        // Every roll gives three distinct types and never count_atk, and neighbouring quests never
        // share a reward type. Once the refreshes run out, asking no longer opens the confirm
        // window.
        while (qc.refresh_count > 0)
        {
            qc.Get_New_Quest();
            Quest_Type[] types = qc.quest.Select(q => q.qt).ToArray();
            Assert.Equal(3, types.Distinct().Count());
            Assert.DoesNotContain(Quest_Type.count_atk, types);
            Assert.NotEqual(qc.quest[0].rt, qc.quest[1].rt);
            Assert.NotEqual(qc.quest[1].rt, qc.quest[2].rt);
        }
        qc.Ask_Get_New_Quest();
        Assert.False(gm.mm.win_buy_message.activeSelf);

        Quest quest = qc.quest[1];
        quest.rt = Reward_Type.ruby;
        // One under the goal pays nothing. Raising goal by one turns the alert on without any
        // claim.
        quest.goal = quest.goal_origin - 1;
        quest.Get_Reward();
        Assert.Equal(0, gm.ruby);
        Assert.False(qc.obj_alert.activeSelf);
        quest.goal++;
        Assert.True(qc.obj_alert.activeSelf);
        qc.quest[2].goal = qc.quest[2].goal_origin;
        // Two claims pay once, 50 ruby. The alert stays while quest 2 is met and unclaimed, and
        // goes once it is claimed.
        quest.Get_Reward();
        quest.Get_Reward();
        Assert.Equal(50, gm.ruby);
        Assert.True(qc.obj_alert.activeSelf);
        qc.quest[2].Get_Reward();
        Assert.False(qc.obj_alert.activeSelf);
        int ruby = gm.ruby;
        // After the reload the claimed quest is still marked clear and pays nothing more.
        Load();
        Assert.True(qc.quest[1].clear_state);
        qc.quest[1].Get_Reward();
        Assert.Equal(ruby, gm.ruby);
    }

    [Fact]
    public void EachRewardTypeIsPaidIntoWhatTheGameReads()
    {
        Quest quest = qc.quest[0];
        // Each pair is a reward type and its index: the helper index for pieces, and 0 to 2 for
        // fire, water and earth. clear_state is reset and the goal met before each claim, so one
        // quest can pay every type in turn.
        foreach (var (rt, num) in new[] { (Reward_Type.sp, 0), (Reward_Type.us, 0), (Reward_Type.melee_helper_piece, 3), (Reward_Type.range_helper_piece, 4),
            (Reward_Type.elemental, 0), (Reward_Type.elemental, 1), (Reward_Type.elemental, 2), (Reward_Type.exp, 0) })
        {
            quest.clear_state = false;
            quest.rt = rt;
            quest.reward_type_num = num;
            quest.goal = quest.goal_origin;
            quest.Get_Reward();
        }
        // Stage points pay 100, ultimate stone 10, each helper 5 pieces and each element 10. The
        // exp reward lands in rm.rp as current_reward_rp.
        Assert.Equal(100, gm.stage_point_mgr.stage_point);
        Assert.Equal(10, gm.ultimate_stone);
        Assert.Equal(5, gm.melee_helper_mgr.helper[3].piece);
        Assert.Equal(5, gm.range_helper_mgr.helper[4].piece);
        Assert.Equal(new[] { 10, 10, 10 }, new[] { gm.pm.fire_element, gm.pm.water_element, gm.pm.earth_element });
        Assert.True(qc.current_reward_rp > 0);
        Assert.Equal(qc.current_reward_rp, gm.rm.rp);
    }

    [Fact]
    public void KillsBySizeMailAndPlayTimeCountForTheirQuests()
    {
        // Small, medium and big kills each count only toward their own quest.
        Set_Quests(Quest_Type.small_mob, Quest_Type.medium_mob, Quest_Type.big_mob);
        Kill(false, false);
        Kill(true, false);
        Kill(true, true);
        Assert.Equal(new[] { 1, 1, 1 }, qc.quest.Select(q => q.goal).ToArray());

        Set_Quests(Quest_Type.got_mail, Quest_Type.play_time, Quest_Type.kill_mob);
        // Two mails raise the mail quest by 1, and the bot checker is left on the mail type.
        gm.mail_mgr.Get_Mail();
        gm.mail_mgr.Get_Mail();
        Assert.Equal(1, qc.quest[0].goal);
        Assert.Equal(BotCheckerType.mail, gm.bc.bt);
        // Play time counts in whole minutes: 59 s adds nothing and 60.5 s adds one.
        Run(59f, 0.5f);
        Assert.Equal(0, qc.quest[1].goal);
        Run(1.5f, 0.5f);
        Assert.Equal(1, qc.quest[1].goal);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
