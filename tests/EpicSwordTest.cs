/*
 * Operates the epic sword developer panel through GUIInput. Type fills a numbered text field and
 * Press clicks a button by its label, and each is followed by one 0.03 s frame so the panel
 * handles it before the next input. Field 0 names the sword to earn, field 1 the one to select and
 * field 2 the one to equip. Shown presses the info button and returns the last label, a text dump
 * of inventory, hon, equipped and selected sword, which the tests match by substring.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The epic sword developer panel (EpicSwordTester) over EpicSwordManager.</summary>
public class EpicSwordTest : SceneTest
{
    /// <summary>
    /// These stay exactly as the panel shows them, spaces included, because Press finds buttons by
    /// label.
    /// </summary>
    const string Earn = "이 마검 얻기", Hon = "이 마검 혼 얻기", AllHon = "모든 혼 얻기";
    const string Select = "이 마검 선택 ( 소지 한 것 중 )", Equip = "이 마검 장착 ( 소지 한 것 중 )", UnEquip = " 마검 장착해제 ";
    const string Upgrade = "선택된 마검 업글  ( 소지 한 것 중 )", LevelUp = "선택된 마검 레벨업 ( 소지 한 것 중 )";
    const string Mastery = "선택된 마검 숙련도 업 ( 소지 한 것 중 )", Clear = "보유 마검 초기화 ", Info = "에픽 마검 정보 갱신 ! ";

    EpicSwordManager esm => EpicSwordManager.instance;

    void Type(int field, string text) { GUIInput.Type(field, text); Engine.Step(0.03f); }
    void Press(string label) { GUIInput.Press(label); Engine.Step(0.03f); }
    /// <summary>
    /// The info text is the last label drawn after the refresh.
    /// </summary>
    string Shown() { Press(Info); return GUIInput.LastLabels.Last(); }

    /// <summary>Earn S01, take its hon, select and equip it, then pay 10 + 2 + 4 hon for upgrade, level and mastery.</summary>
    void Earn_And_Grow_S01()
    {
        Type(0, "S01"); Press(Earn); Press(Hon); Press(AllHon);
        Type(1, "S01"); Press(Select);
        Type(2, "S01"); Press(Equip);
        Press(Upgrade); Press(LevelUp); Press(Mastery);
    }

    [Fact]
    public void PanelEarnsGrowsInvestsAndClears()
    {
        Earn_And_Grow_S01();
        // The growth left one perk point, so "+" invests it and the perks become [1,0,0,0] with 0
        // points left.
        Assert.Contains("이 마검의 남은 투자가능  퍽 포인트 :  1", GUIInput.LastLabels);
        Press("+");
        string info = Shown();
        Assert.Contains("S01 grade 1 lv 2 mastery 1 perk [1,0,0,0] perk point 0", info);
        // S01 ends at 6 hon: Hon gives 2 and AllHon gives 20, and the growth spends 10+2+4 = 16.
        Assert.Contains("hon: S01=6 S02=20 A01=20", info);
        Assert.Contains("equipped: S01", info);
        Assert.Contains("selected: S01", info);

        // The sword's grade, level, mastery, perks and equip state all survive a reload.
        Load();
        info = Shown();
        Assert.Contains("S01 grade 1 lv 2 mastery 1 perk [1,0,0,0] perk point 0", info);
        Assert.Contains("equipped: S01", info);

        Press(UnEquip);
        // Removing \r lets the check hold whatever line ending the dump uses.
        Assert.Contains("equipped: \n", Shown().Replace("\r", ""));
        Type(1, "S01"); Press(Select); Press(Clear);
        info = Shown();
        Assert.StartsWith("inventory: 0", info);
        Assert.Contains("selected: \n", info.Replace("\r", ""));
        Assert.DoesNotContain(GUIInput.LastLabels, l => l.StartsWith("선택 중인 마검"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void ActionsOnSwordsNotOwnedOrWithoutHonChangeNothing()
    {
        // Earning the same sword twice still leaves one in the inventory.
        Type(0, "S01"); Press(Earn); Press(Earn);
        Type(1, "S01"); Press(Select);
        string before = Shown();
        Assert.Contains("inventory: 1\nS01 grade 0 lv 1 mastery 0", before.Replace("\r", ""));
        Press(Upgrade); Press(LevelUp); Press(Mastery);
        Assert.Equal(before, Shown());
        Press(Hon);
        before = Shown();
        // The 2 hon from Hon are too few for an upgrade (10) or mastery (4). They do pay for one
        // level-up (2), which uses them all.
        Press(Upgrade); Press(Mastery);
        Assert.Equal(before, Shown());
        Press(LevelUp);
        Assert.Contains("S01 grade 0 lv 2 mastery 0 perk [0,0,0,0] perk point 0\nhon:\n", Shown().Replace("\r", ""));

        // X99 changes nothing on earn or hon, while AllHon still gives 20 to each of the six
        // listed swords.
        Type(0, "X99"); Press(Earn); Press(Hon); Press(AllHon);
        before = Shown();
        Assert.Contains("hon: S01=20 S02=20 A01=20 A02=20 B01=20 B02=20", before);
        Type(1, "S02"); Press(Select);
        Type(2, "S02"); Press(Equip);
        // S02 is not owned, so selecting, equipping, growing and investing in it all leave the
        // dump, and the selected S01, unchanged.
        esm.TryUpgrade("S02"); esm.TryLevelUp("S02"); esm.TryMasteryUp("S02"); esm.InvestPerkPoint(0, "S02");
        Assert.Equal(before, Shown());
        Assert.Contains("selected: S01", before);
    }

    [Fact]
    public void PerkPointsInvestedNeverExceedThoseOwned()
    {
        Type(0, "B01"); Press(Earn);
        Type(1, "B01"); Press(Select);
        esm.AddHon("B01", 1000);
        for (int i = 0; i < 5; i++) Press(Mastery);
        for (int i = 0; i < 6; i++) Press("+");
        // Five mastery levels give 5 points. Perk 0 stops at 3, so three of the six "+" presses
        // land and 2 points stay.
        Assert.Contains("B01 grade 0 lv 1 mastery 5 perk [3,0,0,0] perk point 2", Shown());
        for (int i = 0; i < 3; i++) esm.InvestPerkPoint(1, "B01");
        // Perk 1 gets 2, and the third investment finds no point left.
        Assert.Contains("mastery 5 perk [3,2,0,0] perk point 0", Shown());

        for (int i = 0; i < 12; i++) Press(Mastery);
        for (int i = 0; i < 20; i++) { esm.InvestPerkPoint(2, "B01"); esm.InvestPerkPoint(3, "B01"); esm.InvestPerkPoint(1, "B01"); }
        // Mastery stops at 12 after 17 presses. Its 12 points fill all four perks to their cap of
        // 3, and further investments are refused.
        Assert.Contains("mastery 12 perk [3,3,3,3] perk point 0", Shown());
        Assert.Equal("0", esm.GetPerkPointHave("B01"));
    }
}
