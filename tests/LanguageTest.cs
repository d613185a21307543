using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J21: labels take their text from the language tables (LanguageTranslater, LanguageSetter_List, Language_Menu).</summary>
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

    [Fact]
    public void EveryMenuStringAndMonsterNameIsFilled()
    {
        foreach (var field in typeof(LanguageManager).GetFields().Where(f => f.FieldType == typeof(string)))
            Assert.False(string.IsNullOrEmpty((string)field.GetValue(gm.lm)), field.Name);
        Assert.DoesNotContain(gm.lm.named_mob_name, string.IsNullOrEmpty);
        foreach (mob_list kind in Enum.GetValues(typeof(mob_list)))
            Assert.False(string.IsNullOrEmpty(gm.LanguageChanger_v2(gm.ep.ld_mob_name, (int)kind)), kind.ToString());
        Assert.Matches(@"^txt_mob_name: Lv\d+ \S", texts.Last(t => t.StartsWith("txt_mob_name: ")));
    }
}
