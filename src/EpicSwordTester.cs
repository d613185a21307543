/*
 * Draws an immediate-mode debug panel for the epic sword system. Text fields hold sword ids, and
 * each button forwards to one EpicSwordManager.instance call, such as adding, selecting,
 * equipping, upgrading, leveling, mastery, clearing the inventory or investing perk points. The
 * left column holds these actions and the perk rows for the selected sword. The right column
 * scrolls the manager's test dump, refreshed on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class EpicSwordTester : MonoBehaviour
{
    string tempStr;
    string swordIdInputToEarn = "none";
    string swordIdInputToSelect = "none";
    string swordIdInputToEquip = "none";
    string tempBigInt = string.Empty;

    GUIStyle style = new GUIStyle();
    Vector2 nativeSize = new Vector2(640, 480);
    Vector2 scroolPos = new Vector2();
    
    string tempInfo = string.Empty;
    EpicSwordManager epicSwrodManger => EpicSwordManager.instance;
    /// <summary>
    /// Fills a width × height texture with one colour and uploads it with Apply; it is used as a
    /// 600 × 1 background that the style stretches.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;

        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();

        return result;
    }
    void Start()
    {
        var tt = epicSwrodManger.GetSwordInfoFromSheetData(EpicSwordRankType.S);
        Debug.Log("gndfjl" + tt.Count);
        // Indexing tt[0] throws if the sheet has no S-rank entries.
        Debug.Log("gndfjl" + tt[0]);
    }
    void OnGUI()
    {
        // The font scales with screen width against 640: a 1280-wide screen gives size 28.
        style.fontSize = (int)(14 * (Screen.width / nativeSize.x));
        style.stretchWidth = true;
        style.stretchHeight = true;
        style.alignment = TextAnchor.MiddleCenter;

        style.margin = new RectOffset(10, 10, 10, 10);
        style.border = new RectOffset(5, 5, 5, 5);

        // The style lives across OnGUI calls, so the background texture is made only once.
        if (style.normal.background == null)
            style.normal.background = MakeTex(600, 1, Color.white);
        style.normal.textColor = Color.black;
        style.wordWrap = true;
        GUILayout.FlexibleSpace();
        GUILayout.Space(120);
        GUILayout.BeginHorizontal();
        GUILayout.Space(300);
        GUILayout.ExpandWidth(true);
        GUILayout.ExpandHeight(true);
        GUILayout.BeginHorizontal();
        
        //left page
        GUILayout.BeginVertical();
        
        GUILayout.BeginHorizontal();
        swordIdInputToEarn = GUILayout.TextField(swordIdInputToEarn, style);
        OnClickButton("이 마검 얻기", AddEpicSword);
        OnClickButton("이 마검 혼 얻기", AddEpicSwordHon);
        GUILayout.EndHorizontal();
        
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        swordIdInputToSelect = GUILayout.TextField(swordIdInputToSelect, style);
        OnClickButton("이 마검 선택 ( 소지 한 것 중 )", SelectHaveSword);
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        swordIdInputToEquip = GUILayout.TextField(swordIdInputToEquip, style);
        OnClickButton("이 마검 장착 ( 소지 한 것 중 )", EquipSword);
        OnClickButton(" 마검 장착해제 ", UnEquipSword);
        OnClickButton("모든 혼 얻기", Earn_99999_Every_Hon);
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        OnClickButton("선택된 마검 업글  ( 소지 한 것 중 )", UpgradeSword);
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        OnClickButton("선택된 마검 레벨업 ( 소지 한 것 중 )", LevelUpSword);
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        OnClickButton("선택된 마검 숙련도 업 ( 소지 한 것 중 )", MasteryUp);
        GUILayout.EndHorizontal();

        OnClickButton("보유 마검 초기화 ", ClearInven);

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();

        GUILayout.Label(GetInfo());
        DrawPerkInvestUI();
        OnClickButton("공격력 계산 ", GetInfoValue);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        
        
        //right page
        GUILayout.BeginVertical();
        OnClickButton("에픽 마검 정보 갱신 ! ",GetCurEPicsowrdStatud);
        scroolPos = GUILayout.BeginScrollView(scroolPos, style);
        GUILayout.Label(tempInfo, style);
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        
        GUILayout.EndHorizontal();
    }

    public void ClearInven()
    {
        epicSwrodManger.ClearInventory();
    }
    public void GetCurEPicsowrdStatud()
    {
        tempInfo = epicSwrodManger.GetStringInfoForTest();
        Debug.Log(tempInfo);
    }
    
    /// <summary>
    /// Returns empty text while the inventory is empty; otherwise it returns tempStr, which
    /// GetInfoValue clears.
    /// </summary>
    string GetInfo()
    {
        if(epicSwrodManger.GetInventoryCount()==0)
        {
            return string.Empty;
        }

       return tempStr;
    }

    public void GetInfoValue()
    {
        tempStr = string.Empty;
    }

    /// <summary>
    /// Draws nothing unless the select field names a sword in the inventory. It draws one row per
    /// Perk_Level entry. Rows 0..3 are labelled with sword_perk_1..4 from the sheet, and rows past
    /// four get only the button. The "+" button invests a point in the perk at that row's index.
    /// </summary>
    void DrawPerkInvestUI()
    {
        if (swordIdInputToSelect == "none")
        {
            return;
        }
       EpicSword sword =  epicSwrodManger.GetSwordOnInven(swordIdInputToSelect);
        if (sword == null)
        {
            return;
        }
        GUILayout.Label("선택 중인 마검의 퍽 상태 ", style);
        EpicSword currentSword = epicSwrodManger.GetSwordOnInven(swordIdInputToSelect);
        if (currentSword == null)
        {
            return;
        }
        var global = epicSwrodManger.GetEpicSwordInfo(swordIdInputToSelect);
        
        GUILayout.Label("이 마검의 남은 투자가능  퍽 포인트 :  " + epicSwrodManger.GetPerkPointHave(currentSword.Id),style);
        int index = 0;
        GUILayout.BeginVertical();
        foreach (var level in currentSword.Perk_Level)
        {
            GUILayout.BeginHorizontal();
            switch (index)
            {
                case 0:
                GUILayout.Label(global.sword_perk_1, style);
                    break;
                case 1:
                GUILayout.Label(global.sword_perk_2, style);
                    break;
                case 2:
                GUILayout.Label(global.sword_perk_3, style);
                    break;
                case 3:
                GUILayout.Label(global.sword_perk_4, style);
                    break;
            }
            if (GUILayout.Button("+", style,GUILayout.Width(100)))
            {
                epicSwrodManger.InvestPerkPoint(index, currentSword.Id);
            }
            index++;
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Gives 20 hon to every sword id the manager lists.
    /// </summary>
    public void Earn_99999_Every_Hon()
    {
        var wholeIds = epicSwrodManger.GetTotalAllSwordId();
        foreach (var ids in wholeIds)
        {
            epicSwrodManger.AddHon(ids, 20 );
        }
    }

    /// <summary>
    /// This, LevelUpSword and UpgradeSword act on the manager's CurSelectingSwordId, which
    /// SelectHaveSword sets, not on the text fields.
    /// </summary>
    public void MasteryUp()
    {
        epicSwrodManger.TryMasteryUp(epicSwrodManger.CurSelectingSwordId);
    }

    public void LevelUpSword()
    {
        epicSwrodManger.TryLevelUp(epicSwrodManger.CurSelectingSwordId);
    }

    public void UpgradeSword()
    {
        epicSwrodManger.TryUpgrade(epicSwrodManger.CurSelectingSwordId);
    }

    public void UnEquipSword()
    {
        epicSwrodManger.UnEquip();
    }

    public void EquipSword()
    {
        epicSwrodManger.Equip(swordIdInputToEquip);
    }

    public void SelectHaveSword()
    {
        epicSwrodManger.Select(swordIdInputToSelect);
    }

    public void AddEpicSword()
    {
        epicSwrodManger.AddToInventory(swordIdInputToEarn);
    }

    /// <summary>
    /// Calls AddHon twice with its default amount for the id in the earn field.
    /// </summary>
    public void AddEpicSwordHon()
    {
        epicSwrodManger.AddHon(swordIdInputToEarn);
        epicSwrodManger.AddHon(swordIdInputToEarn);
    }

    /// <summary>
    /// GUILayout.Button returns true only on the GUI pass that handles the click, so each click
    /// runs action once.
    /// </summary>
    void OnClickButton(string buttonTitle,UnityEngine.Events.UnityAction action)
    {
        if (GUILayout.Button(buttonTitle, style))
        {
            action.Invoke();
        }
    }
}
