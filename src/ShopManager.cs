/*
 * Sells rift tickets, rp dungeon tickets and two sand watches for rubies. Each purchase goes
 * through a confirm dialog opened by an Ask_ method, whose callback makes the purchase. Rp ticket
 * purchases are also limited by a count kept in PlayerPrefs and shown as "count / max". Sand watch
 * rewards come from the current soul drop in SandWatch_Refresh and are kept for Buy_SandWatch.
 */
using UnityEngine;
using UnityEngine.UI;

using Keiwando.BigInteger;

using UnityEngine.Events;

public class ShopManager : MonoBehaviour
{
    public Item[] sandwatch;

    public string[] data_sandwatch_name;
    public int[] data_sandwatch_cost;
    public int[] data_sandwatch_kill;

    BigInteger[] sandwatch_reward;

    public Shop_Items[] data_rift_pack;
    public Shop_Items[] data_rp_pack;

    GameManager gm;

    public Text txt_rp_ticket_buy_count;
    public string rp_ticket_buy_count_savename;
    public int rp_ticket_buy_count_max;
    int _rp_ticket_buy_count;

    public int current_sandwatch_num { get; set; }

    BigInteger drop_soul;

    public string str_info;

    void Awake()
    {
        gm = GameManager.instance;

        // Name and max are set before the count is read, because the setter clamps to the max and
        // Refresh writes under the name. A first launch starts at the full 5 purchases.
        rp_ticket_buy_count_savename = "rp_ticket_buy_count";
        rp_ticket_buy_count_max = 5;
        if (!PlayerPrefs.HasKey(rp_ticket_buy_count_savename))
            PlayerPrefs.SetInt(rp_ticket_buy_count_savename, rp_ticket_buy_count_max);
        rp_ticket_buy_count = PlayerPrefs.GetInt(rp_ticket_buy_count_savename);
        Refresh_rp_ticket_buy_count();

        SandWatch_Setting();
    }

    // Rift Shop
    public void Ask_Buy_Rift_Ticket()
    {
        gm.mm.Open_Buy_Message(buy_message_type.buy, "rift_ticket", gm.lm.rift_ticket, "ruby", gm.rift_mgr.rift_ticket_cost, Buy_Rift_Ticket);
    }

    public void Buy_Rift_Ticket()
    {
        gm.Close_Buy_Message();
        // Full tickets give a message; otherwise the purchase goes through only when the player
        // holds rift_ticket_cost rubies.
        if (gm.rift_mgr.rift_ticket >= gm.rift_mgr.rift_ticket_max)
            gm.mm.Pop_Message(gm.lm.ticket_full);
        else if (gm.ruby >= gm.rift_mgr.rift_ticket_cost)
        {
            gm.ruby -= gm.rift_mgr.rift_ticket_cost;
            Buy_Rift_Ticket_Behaviour();
        }
    }

    public void Buy_Rift_Ticket_Behaviour()
    {
        gm.rift_mgr.rift_ticket += 5;

        gm.Play_SoundEff("Buy");
        gm.mm.Get_Message(3f, "Icon/rift_ticket", "+5");
    }

    public int rp_ticket_buy_count
    {
        set
        {
            // Clamps to 0..rp_ticket_buy_count_max and saves on every assignment, so decrementing
            // at zero stays at 0.
            _rp_ticket_buy_count = Mathf.Clamp(value, 0, rp_ticket_buy_count_max);
            Refresh_rp_ticket_buy_count();
        }
        get
        {
            return _rp_ticket_buy_count;
        }
    }

    public void Refresh_rp_ticket_buy_count()
    {
        PlayerPrefs.SetInt(rp_ticket_buy_count_savename, rp_ticket_buy_count);
        txt_rp_ticket_buy_count.text = string.Format("{0} / {1}", rp_ticket_buy_count, rp_ticket_buy_count_max);
    }

    // Rp Dun Shop
    public void Ask_Buy_Rp_Dun_Ticket()
    {
        gm.mm.Open_Buy_Message(buy_message_type.buy, "rp_ticket", gm.lm.essense_ticket, "ruby", gm.rp_dun_mgr.rp_ticket_cost, Buy_Rp_Dun_Ticket);
    }

    public void Buy_Rp_Dun_Ticket()
    {
        gm.Close_Buy_Message();
        if (gm.rp_dun_mgr.rp_ticket >= gm.rp_dun_mgr.rp_ticket_max)
            gm.mm.Pop_Message(gm.lm.ticket_full);
        else if (gm.ruby >= gm.rp_dun_mgr.rp_ticket_cost)
        {
            // With no purchases left but enough rubies, nothing is charged and no message is
            // shown.
            if(rp_ticket_buy_count > 0)
            {
                gm.ruby -= gm.rp_dun_mgr.rp_ticket_cost;
                gm.rp_dun_mgr.rp_ticket += 5;
                rp_ticket_buy_count--;

                gm.Play_SoundEff("Buy");
                gm.mm.Get_Message(3f, "Icon/rp_ticket", "+5");
            }
        }
        else
            gm.mm.Pop_Message(gm.lm.not_enough_ruby);
    }

    public void SandWatch_Setting()
    {
        // Sized from sandwatch, so data_sandwatch_cost and data_sandwatch_kill need at least as
        // many entries.
        sandwatch_reward = new BigInteger[sandwatch.Length];

        for (int d = 0; d < sandwatch.Length; d++)
        {
            sandwatch[d].txt_cost.text = string.Format("{0}", data_sandwatch_cost[d]);
        }
    }

    public void SandWatch_Refresh()
    {
        gm.Count_Drop_Soul();
        drop_soul = gm.no_buffed_drop_soul;
        // Boss souls are scaled down before multiplying. With a soul drop of 1000, a named boss
        // gives 20 and other bosses 50, so a kill count of 100 rewards 2000 or 5000.
        if(gm.player.mob.is_boss)
        {
            if (gm.player.mob.named)
                drop_soul /= 50;
            else
                drop_soul /= 20;
        }


        for(int i = 0; i < sandwatch.Length; i++)
        {
            sandwatch_reward[i] = drop_soul * data_sandwatch_kill[i];
        }
        // Only the first two watches get info text, and Ask_Buy_SandWatch opens a dialog only for
        // numbers 0 and 1.
        gm.Language_Changer(gm.ep.ld_shop_usable_info, 3, ref str_info);
        gm.nc.Changer(str_info + "\n+", sandwatch_reward[0], sandwatch[0].txt_info);
        gm.Language_Changer(gm.ep.ld_shop_usable_info, 4, ref str_info);
        gm.nc.Changer(str_info + "\n+", sandwatch_reward[1], sandwatch[1].txt_info);
    }

    public void Ask_Buy_SandWatch()
    {
        // Refreshing first makes the dialog and the later Buy_SandWatch use rewards for the
        // current mob.
        SandWatch_Refresh();
        switch(current_sandwatch_num)
        {
            case 0:
                gm.mm.Open_Buy_Message(buy_message_type.buy, "sand_watch_" + current_sandwatch_num, gm.lm.sand_watch_1, "ruby", data_sandwatch_cost[current_sandwatch_num], Buy_SandWatch);
                break;
            case 1:
                gm.mm.Open_Buy_Message(buy_message_type.buy, "sand_watch_" + current_sandwatch_num, gm.lm.sand_watch_2, "ruby", data_sandwatch_cost[current_sandwatch_num], Buy_SandWatch);
                break;
        }
    }

    /// <summary>
    /// Pays the reward computed by SandWatch_Refresh when the ask opened.
    /// </summary>
    public void Buy_SandWatch()
    {
        gm.Close_Buy_Message();
        // The ruby check is repeated at confirm time, using the same data_sandwatch_cost index the
        // dialog showed.
        if (gm.ruby >= data_sandwatch_cost[current_sandwatch_num])
        {
            gm.ruby -= data_sandwatch_cost[current_sandwatch_num];
            Manager.GetItemMessage(Resourse_Type.soul, sandwatch_reward[current_sandwatch_num], 0);
            gm.Play_SoundEff("Cash");
        }
        else
            Manager.Messaging(gm.lm.not_enough_ruby);
    }
}
