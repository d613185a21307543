/*
 * Summons a shadow that attacks on its own timer while the shadow perk group is equipped, and
 * works out its damage, crit chance and attack delay from the group's perks. Equip_Perk builds a
 * ShadowMonster, which runs its attack loop as a coroutine on this component and reads atkDelay,
 * attack_dmg, critDmg and critChance from it on every hit. Crits charge the perk 2 buff; perks 2
 * and 4 run timed buffs on real-time coroutines and recompute damage when they start and end.
 * Values read from perk[n].amount_2 are the strings Count_Amount_2 builds from perk levels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;
using DG.Tweening;

public class Perk_Shadow : PerkManager
{
  GameManager gm
  {
    get { return GameManager.instance; }
  }

  public Animator anim_shadow_monster;
  public ShadowMonster shadow_cur;

  //Atk Per sec
  public float atkDelay;

  //Timers
  public float perk4_TimeCur;
  const float PERK4_TIME_ORIGIN = 10;

  //Atk Dmg
  public BigInteger attack_dmg = 0;

  //Crit Chance
  public BigInteger critDmg = 0;
  const float CRIT_CHANCE_ORIGIN = 0;

  //Animations
  public bool isSpecialMotionPlaying;

  //States
  public bool isPerkActive_4;

  public override void Equip_Perk()
  {
    CreateShadow();

    CountPerk1ActiveCutline();
  }

  public override void Off_Perk()
  {
    KillShadow();
  }

  #region Perk 0

  public void CreateShadow()
  {
    // A second call while a shadow exists is ignored.
    if (shadow_cur != null)
      return;

    // The constructor starts the attack loop at once, so its first wait reads atkDelay as it
    // stands before CountAtkDelay runs below.
    shadow_cur = new ShadowMonster(anim_shadow_monster, this);

    Active_Perk_2();

    Active_Perk_3();

    CountAtkDelay();
  }

  public void KillShadow()
  {
    if (shadow_cur == null)
      return;

    // Perk 1 and perk 2 progress is dropped with the shadow, so a new shadow starts charging from
    // zero.
    perk1_ActiveCountCur = 0;

    perk2_ChargeCountCur = 0;
    perk2_TimeCur = 0;
    isPerk2Ready = false;

    shadow_cur.Kill();
    shadow_cur = null;

    Active_Perk_2();

    Active_Perk_3();
  }

  /// <summary>
  /// Builds attack_dmg in a fixed order: base soul attack damage, then perk 2, 3, 4 and the necro
  /// helper skill. Each bonus is added to the running total and computed from that total, so later
  /// bonuses compound on earlier ones and reordering the steps changes the result. Nothing changes
  /// when perk 0 is inactive.
  /// </summary>
  public void CountAttackDamage()
  {
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 0))
    {
      attack_dmg = new BigInteger("0");

      //Apply base Dmg
      attack_dmg = gm.no_buffed_soulatk_dmg;

      //Apply Perk2 mult
      if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 2) && isPerk2Active)
      {
        attack_dmg += gm.nc.BigIntPercent(attack_dmg, 100, perkSuperMgr.GetAmount<int>(EPerkType.Shadow, 2) / 100);
      }

      //Apply Perk3 mult
      if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 3))
      {
        attack_dmg += gm.nc.BigIntPercent(attack_dmg, 1, perkSuperMgr.GetAmount<int>(EPerkType.Shadow, 3));
      }

      //Apply Perk4 mult
      if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 4) && isPerkActive_4)
      {
        attack_dmg += gm.nc.BigIntPercent(attack_dmg, 1, perkSuperMgr.GetAmount<int>(EPerkType.Shadow, 4));
      }

      //Apply SkillSettings (Buff_1)
      if (gm.melee_helper_mgr.current_helper.helper_class == Helper_Class.necro)
      {
        if (gm.melee_helper_mgr.current_helper.skill.skill_on == true)
        {
          attack_dmg += gm.nc.BigIntPercent(attack_dmg, 1, gm.melee_helper_mgr.helper[7].skill.GetComponent<HelperSkill_Melee_7>().data_active_skill_mult[gm.melee_helper_mgr.helper[7].grade]);
        }
      }

      //Count critical damage
      critDmg = new BigInteger("0");
      // Crit damage starts from the finished attack_dmg; perk[0].amount_2 is the perk 0 level
      // times 100, so level 3 gives "300", which becomes 3 after the division.
      critDmg = attack_dmg;

      //Apply established crit dmg mult
      critDmg += gm.nc.BigIntPercent(attack_dmg, 100, new BigInteger(perk[0].amount_2) / 100);

      //Apple runes mult
      if (gm.melee_helper_mgr.IsPerk2_On(Helper_Class.necro))
      {
        critDmg *= 3;
      }

      // This zone replaces both results with fixed values after every other step.
      if (gm.sm.staticDmgZone)
      {
        attack_dmg = 50;
        critDmg = 100;
      }
    }
  }

  /// <summary>
  /// critChance is a percentage compared against a roll of 0 to 99 in IsCritAttack;
  /// perk[3].amount_2 is the perk 3 level times 15, so level 2 gives a 30 percent chance.
  /// </summary>
  void CountCritChance()
  {
    critChance = CRIT_CHANCE_ORIGIN;

    //Apply Perk3 chance
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 3))
    {
      critChance += float.Parse(perk[3].amount_2);
    }
  }
  #endregion

  #region Perk 0

  /// <summary>
  /// Leaves atkDelay unchanged when perk 0 is inactive. Perk 2 cuts the delay by perk[2].amount_2
  /// percent, which is its level times 10: a base of 2 seconds at level 3 becomes 2 - 2 × 0.3 =
  /// 1.4.
  /// </summary>
  public void CountAtkDelay()
  {
    //Apply base delay
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 0))
    {
      atkDelay = gm.perkSuperMgr.GetAmount<float>(EPerkType.Shadow, 0);

      //Apply Perk2 delay
      if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 2) && isPerk2Active)
      {
        atkDelay -= atkDelay * (float.Parse(perk[2].amount_2) / 100);
      }
    }
  }
  #endregion

  #region Perk 1

  public int perk1_ActiveCountMax = 20;
  public int perk1ActiveCountMaxCur;
  public int perk1_ActiveCountCur;

  /// <summary>
  /// The cutline is the number of Activate_Perk_1 calls needed for one soul rush hit: 20, or 10
  /// with the necro rune.
  /// </summary>
  public void CountPerk1ActiveCutline()//Rune loss applied
  {
    //Apply base cutline
    perk1ActiveCountMaxCur = perk1_ActiveCountMax;

    //Apply runu mult (necro)
    if (gm.melee_helper_mgr.IsPerk1_On(Helper_Class.necro))
    {
      perk1ActiveCountMaxCur -= 10;
    }
  }

  public void Activate_Perk_1()
  {
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 1))
    {
      perk1_ActiveCountCur++;

      // On reaching the cutline the hit is dealt from the current attack_dmg plus the perk 1
      // bonus, tripled by the same necro rune that lowered the cutline, and the count restarts at
      // zero.
      if (perk1_ActiveCountCur >= perk1ActiveCountMaxCur)
      {
        //Activate Soul Rush
        BigInteger dmg = attack_dmg;
        dmg += gm.nc.BigIntPercent(attack_dmg, 10, perkSuperMgr.GetAmount<int>(EPerkType.Shadow, 1) / 10);

        //Apply Necro Rune
        if (gm.melee_helper_mgr.IsPerk1_On(Helper_Class.necro))
        {
          dmg *= 3;
        }

        gm.Draw_Damage(dmg, true, Color.red);

        shadow_cur.Play_Anim_Skill_Soulatk();

        perk1_ActiveCountCur = 0;
      }
    }
  }
  #endregion

  #region Perk 2

  /// <summary>
  /// Perk 2 cycles through charging, ready and active: crits charge it, ActivePerk2Buff spends the
  /// ready state, and the timer coroutine returns it to charging when time runs out.
  /// </summary>
  public bool isPerk2Ready;
  public bool isPerk2Active;
  const float PERK2_TIME_ORIGIN = 20;
  public readonly int PERK2_CRIT_CHANCE_PER_LEVEL = 15;

  public int perk2_ChargeCountMax = 100;
  public int perk2_ChargeAmount = 1;
  public int perk2_ChargeCountCur;
  public float perk2_TimeCur;

  public GameObject objPerk2;
  public Image imgPerk2Gauge;
  public Image btnPerk2;

  public void Active_Perk_2()
  {
    //Decide if will be active or not

    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 2))
    {
      objPerk2.gameObject.SetActive(true);
    }
    else
    {
      objPerk2.gameObject.SetActive(false);

      effBuffWing.SetActive(false);
    }

    RefreshPerk2Buff();
  }

  public void ChargePerk2Buff()
  {
    // Charging is paused while ready or active, and the count is clamped to the maximum, so with
    // the defaults 100 crits make it ready.
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 2) && !isPerk2Active && !isPerk2Ready)
    {
      perk2_ChargeCountCur += perk2_ChargeAmount;

      if (perk2_ChargeCountCur >= perk2_ChargeCountMax)
      {
        isPerk2Ready = true;
        perk2_ChargeCountCur = perk2_ChargeCountMax;
      }

      RefreshPerk2Buff();
    }
  }

  public void ActivePerk2Buff()
  {
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 2) && isPerk2Ready && !isPerk2Active)
    {
      shadow_cur.Play_Anim_Skill_Buff();

      effBuffWing.SetActive(true);

      // The flag is set before the recounts below so they include the perk 2 damage and delay
      // bonuses.
      isPerk2Active = true;

      CountAttackDamage();
      CountAtkDelay();
      gm.skill_mgr.AddSkillUseCount();

      perk2_TimeCur = PERK2_TIME_ORIGIN;

      // The running coroutine is kept in a field so the timer can stop itself when it reaches
      // zero.
      CorCurrentPerk2Timer = CorPerk2Timer();
      StartCoroutine(CorCurrentPerk2Timer);

      isPerk2Ready = false;
    }
  }

  public void RefreshPerk2Buff()
  {
    // The gauge shows time left while active, so 10 of 20 seconds fills it halfway, and charge
    // progress otherwise.
    if (isPerk2Active)
    {
      //Draw Timer
      imgPerk2Gauge.fillAmount = perk2_TimeCur / PERK2_TIME_ORIGIN;
    }
    else
    {
      //Draw Charge
      imgPerk2Gauge.fillAmount = (float)perk2_ChargeCountCur / perk2_ChargeCountMax;
    }

    //Draw Button Status
    if (isPerk2Ready)
    {
      btnPerk2.color = Color.white;
    }
    else
    {
      btnPerk2.color = new Color(.5f, .5f, .5f);
    }
  }

  IEnumerator CorCurrentPerk2Timer;
  IEnumerator CorPerk2Timer()
  {
    while (true)
    {
      gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_shadow_2, true, perk2_TimeCur);

      // Real-time waits keep the buff length fixed when the time scale changes; 20 seconds in
      // steps of 0.5 gives 40 ticks.
      yield return new WaitForSecondsRealtime(.5f);
      perk2_TimeCur -= .5f;

      RefreshPerk2Buff();

      // On expiry the bonuses are recounted without perk 2, and charging restarts from zero.
      if (perk2_TimeCur <= 0)
      {
        isPerk2Active = false;

        CountAttackDamage();
        CountAtkDelay();

        perk2_ChargeCountCur = 0;

        RefreshPerk2Buff();

        effBuffWing.SetActive(false);

        gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_shadow_2, true, perk2_TimeCur);

        StopCoroutine(CorCurrentPerk2Timer);
      }
    }
  }

  #endregion

  #region Perk 3

  public float critChance;
  public int critDmgMult;

  public GameObject objPerk3;

  public void Active_Perk_3()
  {
    //Decide if will be active or not

    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 3))
    {
      objPerk3.SetActive(true);
    }
    else
    {
      objPerk3.SetActive(false);
    }

    CountAttackDamage();
    CountCritChance();
  }

  #endregion

  #region Perk 4

  IEnumerator CorCurrentPerk4Timer;


  /// <summary>
  /// Each call resets the remaining time to 10 seconds; the timer coroutine is started only when
  /// the buff is not already running, so repeated calls extend it rather than stacking.
  /// </summary>
  public void Active_Perk_4()
  {
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 4))
    {
      perk4_TimeCur = PERK4_TIME_ORIGIN;

      if (!isPerkActive_4)
      {
        CorCurrentPerk4Timer = CorPerk4Timer();
        StartCoroutine(CorCurrentPerk4Timer);

        isPerkActive_4 = true;

        CountAttackDamage();
      }
      else//refresh Timer
      {   
        gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_shadow_4, true, perk4_TimeCur);
      }
    }
  }

  IEnumerator CorPerk4Timer()
  {
    while (true)
    {
      gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_shadow_4, true, perk4_TimeCur);

      // Counts down in whole real-time seconds, so a fresh buff lasts 10 ticks.
      yield return new WaitForSecondsRealtime(1);
      perk4_TimeCur--;

      if (perk4_TimeCur <= 0)
      {
        isPerkActive_4 = false;

        CountAttackDamage();

        gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_shadow_4, true, perk4_TimeCur);

        StopCoroutine(CorCurrentPerk4Timer);
      }
    }
  }
  #endregion

  #region Perk 5

  public GameObject effSkillDeal;
  public GameObject effSkillBuff;
  public GameObject effBuffWing;

  public GameObject effSoulAtk;
  public GameObject effSoulAtkSpike;

  public GameObject effDealSkill;

  public void Active_Perk_5()
  {
    if (perkSuperMgr.IsPerkActive(EPerkType.Shadow, 5))
    {
      // Perk 5 builds on critDmg, so it reflects the last CountAttackDamage call, including any
      // rune or static zone values.
      BigInteger dmg = critDmg;
      dmg += gm.nc.BigIntPercent(critDmg, 100, perkSuperMgr.GetAmount<int>(EPerkType.Shadow, 5) / 100);

      gm.Draw_Damage(dmg, true, Color.red);

      shadow_cur.Play_Anim_Skill_Deal();

      Debug.Log("연옥의 일격 Dmg: " + dmg);
    }
  }
  #endregion

  /// <summary>
  /// Writes the level-derived strings that CountAttackDamage, CountAtkDelay and CountCritChance
  /// parse; perk 3 uses PERK2_CRIT_CHANCE_PER_LEVEL, 15 per level.
  /// </summary>
  public override void Count_Amount_2()
  {
    perk[0].amount_2 = (perk[0].lv * 100).ToString();
    perk[2].amount_2 = (perk[2].lv * 10).ToString();
    perk[3].amount_2 = (perk[3].lv * PERK2_CRIT_CHANCE_PER_LEVEL).ToString();
  }

  public GameObject[] effAttack;
}

/// <summary>
/// Drives the shadow's animator and effects; it is not a component, so it runs its attack loop on
/// the owning Perk_Shadow.
/// </summary>
public class ShadowMonster
{
  Animator anim_shadow;

  Perk_Shadow perk_mgr;

  /// <summary>
  /// Read on every loop pass, so a new atkDelay takes effect from the next wait.
  /// </summary>
  private float attack_delay
  {
    get
    {
      return perk_mgr.atkDelay;
    }
  }

  public ShadowMonster(Animator anim, Perk_Shadow perk)
  {
    anim_shadow = anim;

    perk_mgr = perk;

    Atk_Loop = cor_atk_loop();

    anim_shadow.gameObject.SetActive(true);

    anim_shadow.transform.parent.gameObject.SetActive(true);

    perk_mgr.StartCoroutine(Atk_Loop);
  }

  public void Kill()
  {
    perk_mgr.StopCoroutine(Atk_Loop);

    anim_shadow.gameObject.SetActive(false);

    anim_shadow.transform.parent.gameObject.SetActive(false);
  }

  int nowAttacktype = 0;
  int lastAttackType = 0;
  int tempAttackType;
  /// <summary>
  /// Skipped while isSpecialMotionPlaying is true, which the skill animations set. Rerolls until
  /// the pick differs from the last, so two played attacks in a row never use the same animation.
  /// </summary>
  public void Play_Anim_Atk()
  {
    if (!perk_mgr.isSpecialMotionPlaying)
    {
      //Get AttackNum
      nowAttacktype = Random.Range(0, 3);

      while (nowAttacktype == lastAttackType)
      {
        nowAttacktype = Random.Range(0, 3);
      }

      if (nowAttacktype != lastAttackType)
      {
        tempAttackType = nowAttacktype;
      }

      lastAttackType = tempAttackType;

      //Play Attack Anim
      anim_shadow.SetTrigger(string.Format("Attack_{0}", tempAttackType));

      AudioManager.instance.PlayAudio(AudioManager.instance.audioPerkBasic, string.Format("shadow_{0}", tempAttackType));

      perk_mgr.effAttack[tempAttackType].SetActive(false);
      perk_mgr.effAttack[tempAttackType].SetActive(true);
    }
  }

  public void Play_Anim_Skill_Soulatk()
  {
    perk_mgr.isSpecialMotionPlaying = true;

    anim_shadow.SetTrigger("soulatk");

    perk_mgr.effSoulAtk.SetActive(false);
    perk_mgr.effSoulAtk.SetActive(true);
    
    perk_mgr.effSoulAtkSpike.transform.position = new Vector3(Player.instace.transform.position.x + 2.29f, -.82f);

    perk_mgr.effSoulAtkSpike.SetActive(false);
    perk_mgr.effSoulAtkSpike.SetActive(true);

    AudioManager.instance.PlayAudio(AudioManager.instance.audioPerkSkill,string.Format("Dead_{0}",Random.Range(0,2)));
  }

  public void Play_Anim_Skill_Deal()
  {
    perk_mgr.isSpecialMotionPlaying = true;

    anim_shadow.SetTrigger("skill_deal");

    perk_mgr.effSkillDeal.SetActive(false);
    perk_mgr.effSkillDeal.SetActive(true);

    AudioManager.instance.PlayAudio(AudioManager.instance.audioPerkSkill, "perk_execute");

    perk_mgr.effDealSkill.SetActive(false);
    perk_mgr.effDealSkill.SetActive(true);
  }

  public void Play_Anim_Skill_Buff()
  {
    perk_mgr.isSpecialMotionPlaying = true;

    anim_shadow.SetTrigger("skill_buff");

    perk_mgr.effSkillBuff.SetActive(false);
    perk_mgr.effSkillBuff.SetActive(true);

    AudioManager.instance.PlayAudio(AudioManager.instance.audioPerkSkill, "fire");
  }

  public void Play_Anim_Dash()
  {
    perk_mgr.isSpecialMotionPlaying = true;

    anim_shadow.SetTrigger("Dash");
  }

  /// <summary>
  /// Hits only in battle state with auto attack on; attack_dmg at or below zero is treated as not
  /// yet counted and is recomputed first.
  /// </summary>
  void Attack()
  {
    if (perk_mgr.perkSuperMgr.IsPerkActive(EPerkType.Shadow, 0))
    {
      if (perk_mgr.attack_dmg <= 0)
      {
        perk_mgr.CountAttackDamage();
      }

      if (GameManager.instance.player.ps == player_state.battle)
      {
        if (GameManager.instance.tgl_auto_atk.isOn)
        {
          //Crit dmg apply
          if (IsCritAttack())
          {
            // Crits deal critDmg and also charge the perk 2 buff.
            GameManager.instance.Draw_Damage(perk_mgr.critDmg, true, Color.red);

            //Crit apply
            perk_mgr.ChargePerk2Buff();
          }
          else
          {
            GameManager.instance.Draw_Damage(perk_mgr.attack_dmg, false, Color.red);
          }

          Play_Anim_Atk();
        }
      }
    }
  }


  public IEnumerator Atk_Loop;

  bool IsCritAttack()
  {
    // Range with int arguments rolls 0 to 99, so a chance of 0 never crits.
    float critChanceWill = Random.Range(0, 100);

    if (critChanceWill < perk_mgr.critChance)
    {
      return true;
    }

    return false;
  }

  IEnumerator cor_atk_loop()
  {
    while (true)
    {
      // Uses scaled time, unlike the real-time perk timers, so attacks slow or pause with the time
      // scale.
      yield return new WaitForSeconds(attack_delay);
      Attack();
    }
  }
}
