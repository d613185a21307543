/*
 * Drives the shop in the loaded scene, where each purchase is an ask method followed by confirming
 * the buy message. Assertions then read ruby, ticket counts, soul and UI text. The first and last
 * tests seed saved values through PlayerPrefs before Load, so the shop starts from a known save.
 * The middle test sets fields directly on the scene that is already loaded.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

/// <summary>The shop's tickets and sandwatches.</summary>
public class ShopTest : SceneTest
{
    /// <summary>
    /// Evaluated on every use rather than stored, so a use after Load gets whatever instance Find
    /// returns at that time.
    /// </summary>
    ShopManager shop => Find<ShopManager>();

    /// <summary>
    /// A purchase always takes two steps, as a player makes it: the ask, then Confirm_Buy_Message.
    /// </summary>
    void Buy(System.Action ask)
    {
        ask();
        gm.mm.Confirm_Buy_Message();
    }

    [Fact]
    public void TicketsAndSandwatchAreBoughtWithRuby()
    {
        PlayerPrefs.SetInt("ruby", 1000);
        PlayerPrefs.SetInt("rift_ticket", 3);
        PlayerPrefs.SetInt("rp_ticket", 0);
        Load();

        Buy(shop.Ask_Buy_Rift_Ticket);
        // 3 saved tickets plus 5 bought gives 8, and 100 of the 1000 ruby is spent.
        Assert.Equal(8, gm.rift_mgr.rift_ticket);
        Assert.Equal(900, gm.ruby);
        Assert.False(gm.mm.win_buy_message.activeSelf);
        // The message text is read only after 3.2 simulated seconds have run.
        Run(3.2f);
        Assert.Equal("+5", gm.mm.txt_message.text);

        Buy(shop.Ask_Buy_Rp_Dun_Ticket);
        Assert.Equal(5, gm.rp_dun_mgr.rp_ticket);
        Assert.Equal(800, gm.ruby);
        // The counter counts down the remaining buys, so one buy from a fresh save leaves 4 of 5.
        Assert.Equal("4 / 5", shop.txt_rp_ticket_buy_count.text);

        // Sandwatch 1 costs 200 ruby, taking the balance from 800 to 600, and pays 500 times the
        // unbuffed soul drop.
        shop.current_sandwatch_num = 1;
        BigInteger soul = gm.soul;
        Buy(shop.Ask_Buy_SandWatch);
        Assert.Equal(600, gm.ruby);
        Assert.Equal(soul + gm.no_buffed_drop_soul * 500, gm.soul);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void FullTicketsAndShortRubySpendNothingAndSaySo()
    {
        // Tickets start full here (10 rift, 5 rp, as the asserts show), so both buys are refused
        // and no ruby is spent.
        gm.ruby = 1000;
        Buy(shop.Ask_Buy_Rift_Ticket);
        Buy(shop.Ask_Buy_Rp_Dun_Ticket);
        Assert.Equal(gm.lm.ticket_full, gm.mm.txt_pop_message.text);
        Assert.Equal(1000, gm.ruby);
        Assert.Equal(10, gm.rift_mgr.rift_ticket);
        Assert.Equal(5, gm.rp_dun_mgr.rp_ticket);

        // 99 ruby is one short of the 100 each ticket cost above.
        gm.ruby = 99;
        gm.rift_mgr.rift_ticket = 0;
        gm.rp_dun_mgr.rp_ticket = 0;
        shop.current_sandwatch_num = 1;
        gm.mm.txt_pop_message.text = "";
        Buy(shop.Ask_Buy_Rift_Ticket);
        // At short ruby, the rift ticket refusal leaves the pop message empty, unlike the two asks
        // checked in the loop.
        Assert.Equal("", gm.mm.txt_pop_message.text);
        Assert.Equal(99, gm.ruby);
        System.Action[] asks = { shop.Ask_Buy_Rp_Dun_Ticket, shop.Ask_Buy_SandWatch };
        foreach (var ask in asks)
        {
            // Cleared on each pass so the assert sees this ask's message and not the previous one.
            gm.mm.txt_pop_message.text = "";
            BigInteger soul = gm.soul;
            Buy(ask);
            Assert.Equal(gm.lm.not_enough_ruby, gm.mm.txt_pop_message.text);
            Assert.Equal(99, gm.ruby);
            Assert.Equal(soul, gm.soul);
        }
        Assert.Equal(0, gm.rift_mgr.rift_ticket + gm.rp_dun_mgr.rp_ticket);
    }

    [Fact]
    public void RpTicketBuyCountIsSpentAndSaved()
    {
        // One buy remains: the first rp ticket buy spends it, and the second is refused even
        // though no tickets are held.
        PlayerPrefs.SetInt("rp_ticket_buy_count", 1);
        PlayerPrefs.SetInt("rp_ticket", 0);
        PlayerPrefs.SetInt("ruby", 1000);
        Load();
        Assert.Equal("1 / 5", shop.txt_rp_ticket_buy_count.text);

        Buy(shop.Ask_Buy_Rp_Dun_Ticket);
        gm.rp_dun_mgr.rp_ticket = 0;
        Buy(shop.Ask_Buy_Rp_Dun_Ticket);
        Assert.Equal(0, gm.rp_dun_mgr.rp_ticket);
        Assert.Equal(900, gm.ruby);

        // Reloading shows that the spent count was saved as 0.
        Load();
        Assert.Equal(0, shop.rp_ticket_buy_count);
        Assert.Equal("0 / 5", shop.txt_rp_ticket_buy_count.text);
    }
}
