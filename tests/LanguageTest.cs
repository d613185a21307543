/*
 * Checks after a short run that labels, recorded in texts as "name: text", hold their table
 * strings, that gm.lm holds the boss name and six named mob names, and that nothing threw.
 */
using UnityEngine;
using Xunit;

/// <summary>Labels take their text from the language tables (LanguageTranslater, LanguageSetter_List, Language_Menu).</summary>
public class LanguageTest : SceneTest
{
    [Fact]
    public void LabelsShowTheirTableText()
    {
        Run(0.2f);
        Assert.Contains("Lbl_Shop: Shop", texts);
        Assert.Contains("Lbl_Epic_Sword: Epic Sword", texts);
        Assert.Contains("Lbl_Skin: Skin", texts);
        Assert.Contains("Lbl_Highest_Stage: Highest stage", texts);
        Assert.Equal("Boss", gm.lm.boss);
        Assert.Equal(6, gm.lm.named_mob_name.Length);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
