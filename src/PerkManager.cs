/*
 * Holds one perk group's level and experience, keeps its list icon, level text and experience
 * gauge in step with those values, and levels it up. Writing exp clamps it and redraws the gauges
 * at once, so Check_LvUp compares against a fresh exp_max. Levelling saves both values to
 * PlayerPrefs under the keys in lv_savename and exp_savename, then asks perkSuperMgr to redraw its
 * windows. Subclasses override Equip_Perk, Off_Perk and Count_Amount_2 to apply their own effects.
 */
using System.Collections.Generic;
using Keiwando.BigInteger;//
using UnityEngine;
using UnityEngine.UI;

public class PerkManager : MonoBehaviour
{
  public EPerkType type;

  public Perk[] perk;

  public int lv;
  public int lv_max;

  public int exp_max;
  public int _exp;
  public int exp
  {
    get
    {
      return _exp;
    }

    set
    {
      // Every write refreshes exp_max and the gauges for the current lv, including the reset to 0
      // on level up.
      _exp = Mathf.Clamp(value, 0, 83723560);

      Refresh_List_Exp();
    }
  }

  public int perk_point;

  public PerkSuperManager perkSuperMgr;

  #region List UI

  public Image img_icon;
  public Image img_exp_gauge;
  public Text txt_lv;
  public GameObject obj_locker;

  #endregion

  #region PlayerPref Save Critical

  public string lv_savename;
  public string exp_savename;

  public virtual void Equip_Perk()
  {

  }

  public virtual void Off_Perk()
  {

  }
  #endregion

  #region Refresh UI List

  public virtual void Count_Amount_2()
  {

  }

  public void Refresh_List_Info()
  {
    //do not refresh global current perk
    if (type != EPerkType.Global && type != EPerkType.None)
    {
      if (lv > 0)
      {
        img_icon.color = Color.white;
        obj_locker.SetActive(false);
      }
      else
      {
        img_icon.color = new Color(.3f, .3f, .3f);
        obj_locker.SetActive(true);
      }

      txt_lv.text = string.Format("Lv {0}", lv);
    }
  }

  public void Refresh_List_Exp()
  {
    switch (type)
    {
      default:

        // At or above lv_max the requirement of lv - 1 is read instead of lv, and the gauge below
        // is then forced to 0; with lv_max 10 and lv 10 it reads entry 9.
        if (lv < lv_max)
        {
          exp_max = perkSuperMgr.data_perk_exp_require[lv];
        }
        else
        {
          exp_max = perkSuperMgr.data_perk_exp_require[lv - 1];
        }

        if (perkSuperMgr.current_perk_mgr == this)
        {
          perkSuperMgr.img_current_perk_mgr_exp_gauge.fillAmount = (float)exp / exp_max;
        }

        img_exp_gauge.fillAmount = (float)exp / exp_max;

        if (lv >= lv_max)
        {
          img_exp_gauge.fillAmount = 0;
        }
        break;

      case EPerkType.Global:

        if (lv < lv_max)
        {
          exp_max = perkSuperMgr.data_global_perk_exp_require[lv];
        }
        else
        {
          exp_max = perkSuperMgr.data_global_perk_exp_require[lv - 1];
        }
        perkSuperMgr.img_global_perk_mgr_exp_gauge.fillAmount = (float)exp / exp_max;

        if (lv >= lv_max)
        {
          perkSuperMgr.img_global_perk_mgr_exp_gauge.fillAmount = 0;
        }
        break;

      case EPerkType.None:

        break;
    }


  }
  #endregion

  public void Check_LvUp()
  {
    // Raises at most one level per call, and since exp is then set to 0, any experience above
    // exp_max is not carried over.
    if (lv < lv_max && exp >= exp_max)
    {
      LvUp_Behaviour();
    }
  }

  void LvUp_Behaviour()
  {
    lv++;
    PlayerPrefs.SetInt(lv_savename, lv);

    exp = 0;
    PlayerPrefs.SetInt(exp_savename, exp);

    perkSuperMgr.Refresh_Info_Window_Exp();
    perkSuperMgr.Refresh_Current_Perk_List();
    Refresh_List_Info();

    if (perkSuperMgr.win_perk.activeSelf)
    {
      perkSuperMgr.Refresh_Perk_Info_Window();
    }
  }

  public void SaveExp()
  {
    PlayerPrefs.SetInt(exp_savename, exp);
  }
}
