/*
 * Spot-checks small scene parts: row and grid layout positions, a menu window that reopens on its
 * first tab, button and effect sounds, and a Singleton that survives a reload with no duplicate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small parts do what their code says when their object is in the scene.</summary>
public class SmallPartsTest : SceneTest
{
    [Fact]
    public void LayoutsMenusSoundsAndSingletonWork()
    {
        UiPosition row = Find<UiPosition>("Reward_Row");
        // Three items spaced 150 apart, centred on 0.
        Assert.Equal(new[] { -150f, 0f, 150f }, Array.ConvertAll(row.obj_item, o => o.transform.localPosition.x));
        UiPosition_List grid = Find<UiPosition_List>("Item_Grid");
        Assert.Equal(150f, grid.win_base.GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(new Vector3(-111f, 36.5f, 0f), grid.obj_item[0].transform.localPosition);
        // Item 4 starts the second grid row at the same x as item 0, 74 units lower.
        Assert.Equal(new Vector3(-111f, -37.5f, 0f), grid.obj_item[4].transform.localPosition);

        GameObject win = gm.mm.win_sword;
        Menu menu = win.GetComponent<Menu>();
        menu.windows[1].SetActive(true);
        // Activating the window resets it to tab 0, even though tab 1 was left open.
        win.SetActive(true);
        Assert.True(menu.windows[0].activeSelf);
        Assert.False(menu.windows[1].activeSelf);
        menu.Open_Menu(menu.windows[1]);
        Assert.False(menu.windows[0].activeSelf);

        // The button press plays the click sound, and activating effect 0 then plays Critical.
        Find<Button>("Btn_Sword_Menu").Press();
        Assert.Equal("click", gm.as_sound_eff.clip.name);
        Find<WorldEffect>().effect[0].SetActive(true);
        Assert.Equal("Critical", gm.as_sound_eff.clip.name);

        Singleton first = Singleton.instance;
        Load();
        // After Load the first instance is still the current one, and only one Singleton object
        // exists, inactive ones included.
        Assert.Same(first, Singleton.instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Singleton), true));
        Assert.Same(Find<SpecialEventManager>(), Find<SpecialEventCreater>().eventManager);
        // The parser reads the month first, then the day, then the year.
        Assert.Equal(new DateTime(2026, 12, 25), CustomTimeStringParser.ToDateTime("12/25/2026"));
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
