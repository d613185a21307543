/*
 * Checks skin purchase and equipping across the helmet, costume, back and effect managers, and
 * SkinUpgrade levelling with rfp. Buy acts on whichever skin Select chose last, and the currency
 * it takes depends on that skin, so every Buy follows a Select. Owned skins add percentage stats
 * that feed no_buffed_atk, get_soul_percent and skin_stat_repeat. Upgrade levels in turn raise
 * each skin's stat. Reloads show that ownership, the equipped skin and levels were saved.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

/// <summary>Skins and skin upgrades.</summary>
public class SkinTest : SceneTest
{
    [Fact]
    public void SkinIsSelectedBoughtEquippedAndCounted()
    {
        PlayerPrefs.SetString("soul", "6000");
        PlayerPrefs.SetInt("ruby", 500);
        Load();
        SkinManager helmet = gm.skin_helmet;

        // Index 1 is named Helmet 2, so the names count from one.
        helmet.skin[1].Select();
        Assert.Equal("Helmet 2", helmet.txt_name.text);
        // The 5000 soul cost is shown abridged, and 6000 − 5000 leaves the 1000 asserted below.
        Assert.Equal("5.00K", helmet.txt_cost.text);
        helmet.Buy();
        // Equips helmet 1 before helmet 9 is selected, so the sprite checked below is
        // Skin/Helmet/1.
        helmet.Equip_Change();
        helmet.skin[9].Select();
        // Helmet 9 costs ruby, and the 500 ruby is spent to 0.
        helmet.Buy();

        Assert.Equal(new BigInteger(1000), gm.soul);
        Assert.Equal(0, gm.ruby);
        Assert.Same(Resources.Load<Sprite>("Skin/Helmet/1"), gm.player.img_helmet.sprite);
        // owned helmets 0, 1 and 9: 5 + 10 + 50 percent of attack
        Assert.Equal(65, helmet.skin_stat_repeat);
        // Attack is atk_origin × 165 / 100: the 100 percent base plus the 65 percent from skins.
        Assert.Equal(new BigInteger(gm.atk_origin) * 165 / 100, gm.no_buffed_atk);
        // Three owned out of 47 helmets.
        Assert.Equal("3 / 47", gm.info.txt_helmet_skin_have.text);

        gm.skin_effect.skin[1].Select();
        Assert.Equal("Effect Skin 2", gm.skin_effect.txt_name.text);

        Load();
        Assert.Equal(1, gm.skin_helmet.current_skin);
        Assert.Equal(65, gm.skin_helmet.skin_stat_repeat);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void SkinIsBoughtOnlyWhenItsCurrencySuffices()
    {
        // costs from skin.csv: helmet 1 soul 5000, helmet 9 ruby 500, costume 1 rp 300,
        // costume 9 rfp 1000, back 1 ms 50
        var cases = new (SkinManager mgr, int num, System.Action<int> give, System.Func<int> left)[]
        {
            (gm.skin_helmet, 1, n => gm.soul = new BigInteger(n), () => int.Parse(gm.soul.ToString())),
            (gm.skin_helmet, 9, n => gm.ruby = n, () => gm.ruby),
            (gm.skin_costume, 1, n => gm.rm.rp = new BigInteger(n), () => int.Parse(gm.rm.rp.ToString())),
            (gm.skin_costume, 9, n => gm.rift_mgr.rfp = n, () => gm.rift_mgr.rfp),
            (gm.skin_back, 1, n => gm.rm.ms = n, () => gm.rm.ms),
        };
        // costs[i] belongs to cases[i]; each case first gives one less than the cost, then the
        // cost plus 7.
        int[] costs = { 5000, 500, 300, 1000, 50 };
        for (int i = 0; i < cases.Length; i++)
        {
            var c = cases[i];
            c.mgr.skin[c.num].Select();
            // One short of the price, Buy must leave the skin unowned and the balance untouched.
            c.give(costs[i] - 1);
            c.mgr.Buy();
            Assert.Equal(0, c.mgr.skin[c.num].have);
            Assert.Equal(costs[i] - 1, c.left());

            c.give(costs[i] + 7);
            c.mgr.Buy();
            Assert.Equal(1, c.mgr.skin[c.num].have);
            // From cost + 7 the exact cost is taken, leaving 7.
            Assert.Equal(7, c.left());
        }
        // owned costumes 0, 1 and 9: 3 + 6 + 30 percent of soul
        Assert.Equal(39, gm.get_soul_percent);
        // Back skins 0 and 1 give 2 + 4 percent.
        Assert.Equal(2 + 4, gm.skin_back.skin_stat_repeat);
    }

    [Fact]
    public void SkinUpgradeLevelsWithRfpAndRaisesTheSkins()
    {
        SkinUpgrade track = gm.skinUpgrade_mgr.skin_upgrade[0];
        gm.rift_mgr.rfp = 6000;
        // Level 1 costs 5000 rfp, so 6000 leaves 1000, and the next cost shows as 5,050.
        track.LvUp();

        Assert.Equal(1000, gm.rift_mgr.rfp);
        Assert.Equal("Lv1 Helmet Mastery", track.txt_name.text);
        Assert.Equal("Helmet skin bonus 1%", track.txt_info.text);
        Assert.Equal("5,050", track.txt_cost.text);
        Assert.Equal(1, PlayerPrefs.GetInt("skin_upgrade_lv_helmet"));
        // 1000 rfp is below 5,050, so the level stays 1 and nothing is spent.
        track.LvUp();
        Assert.Equal(1, track.lv);
        Assert.Equal(1000, gm.rift_mgr.rfp);

        // The sword track raises attack power at once (a base of 100 shows every percent).
        gm.atk_origin = 100;
        gm.Count_Attack_Power();
        gm.rift_mgr.rfp = 5000;
        string atk = gm.info.info_atk_power.text;
        // Index 3 is the sword track; its LvUp must change the attack text straight away.
        gm.skinUpgrade_mgr.skin_upgrade[3].LvUp();
        Assert.Equal(1, gm.skinUpgrade_mgr.skin_upgrade[3].lv);
        Assert.NotEqual(atk, gm.info.info_atk_power.text);
    }

    [Fact]
    public void UpgradeCostAndPercentFollowTheTiers()
    {
        PlayerPrefs.SetInt("skin_upgrade_lv_helmet", 100);
        PlayerPrefs.SetInt("rfp", 20000);
        Load();
        SkinUpgrade track = gm.skinUpgrade_mgr.skin_upgrade[0];
        // Up to level 100, each level adds 1 percent.
        Assert.Equal(100, track.total_percent);

        // Going from level 100 to 101 costs 10000 of the 20000 rfp.
        track.LvUp();
        Assert.Equal(10000, gm.rift_mgr.rfp);
        // Each level past 100 adds 2 percent, giving 102 at level 101.
        Assert.Equal(100 * 1 + 1 * 2, track.total_percent);
        // The next cost is 10050, the same step of 50 as at the start (5000 to 5050).
        Assert.Equal(10050, track.cost);
        // helmet 0: base 5 plus (int)(5 * 1.02)
        Assert.Equal(10, gm.skin_helmet.skin[0].stat);
        Assert.Equal(10, gm.skin_helmet.skin_stat_repeat);

        PlayerPrefs.SetInt("skin_upgrade_lv_helmet", 200);
        Load();
        track = gm.skinUpgrade_mgr.skin_upgrade[0];
        Assert.Equal(100 * 1 + 100 * 2, track.total_percent);
        // Level 200 is the cap, at 100 + 100 × 2 = 300 percent, so LvUp spends nothing and keeps
        // the level.
        Assert.Equal("MAX LV", track.txt_cost.text);
        track.LvUp();
        Assert.Equal(200, track.lv);
        Assert.Equal(10000, gm.rift_mgr.rfp);
    }
}
