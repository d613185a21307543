/*
 * Decides, roll by roll, when soul attacks crit, when they land a guaranteed crit, when a charged
 * blade explosion or soul strike explosion fires, and when an instant soul rush starts, each gated
 * by whether its perk in the SoulCrit group is active. Some getters roll dice or advance counters,
 * so each read is an attempt. Soul crits charge explosion_num, which picks the blade sprite; the
 * instant soul rush borrows the regular soul rush skill and runs its own real-time countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Perk_SoulCrit : PerkManager
{
  //Perk No.0
  public readonly int base_soul_crit_mult = 70;
  //Perk No.1
  public readonly int explosion_amount = 200;
  public int explosion_num;

  public readonly int soulStrikeCritDmgAmount = 1000;

  public bool isInstantSoulrushActive;
  public float instnat_soulrush_time_cur;
  public float instnat_soulrush_time_base;

  public bool Is_soulcrit_dam_on
  {
    get
    {
      if (perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 0))
      {
        float soul_attack_crit_chance = GameManager.instance.soulatk_crit_chance;

        int rnd_chance = Random.Range(0, 100);
        // The roll is 0 to 99, so a chance of 0 never hits.
        if (rnd_chance < soul_attack_crit_chance)
        {
          return true;
        }
      }

      return false;
    }
  }

  //Perk No.1
  public int soul_attack_num_cur;
  int soul_attack_num_threshold
  {
    get
    {
      return perkSuperMgr.GetAmount<int>(EPerkType.SoulCrit, 1);
    }
  }

  /// <summary>
  /// Every read while perk 1 is active advances the counter: with a threshold of 5, the fifth read
  /// returns true and resets it to zero.
  /// </summary>
  public bool Is_soulcrit_perfect_crit
  {
    get
    {
      if (perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 1))
      {
        soul_attack_num_cur++;

        if (soul_attack_num_cur >= soul_attack_num_threshold)
        {
          soul_attack_num_cur = 0;
          return true;
        }
      }

      return false;
    }
  }

  public bool Is_explosion_charged
  {
    get
    {
      if (perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 3) && explosion_num > 0)
      {
        return true;
      }

      return false;
    }
  }

  public override void Equip_Perk()
  {
    GameManager.instance.Count_SoulAtk_Crit_Chance();

    anim_perk_3_skillCharge.gameObject.SetActive(true);
  }

  public override void Off_Perk()
  {
    GameManager.instance.Count_SoulAtk_Crit_Chance();

    anim_perk_3_skillCharge.gameObject.SetActive(false);

    explosion_num = 0;
    Refresh_Perk_3_Blade();
  }

  public GameObject eff_perk_0_soulcrit;

  //Perk No.3
  public SpriteRenderer img_blade;
  public Sprite[] sprite_blade;
  public Animator anim_perk_3_skillCharge;
  public GameObject eff_blade_change;
  public GameObject eff_blade_slash;

  /// <summary>
  /// Raises explosion_num by one per call up to the perk 3 amount; Off_Perk sets it back to 0.
  /// </summary>
  public void Check_When_Soul_Crit()
  {
    if (perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 3))
    {
      int max = perkSuperMgr.GetAmount<int>(EPerkType.SoulCrit, 3);

      if (explosion_num < max)
      {
        explosion_num++;
        Refresh_Perk_3_Blade();
      }
    }
  }

  public void Refresh_Perk_3_Blade()
  {
    img_blade.sortingOrder = 6;
    img_blade.transform.localScale = new Vector3(6, 6);

    // sprite_blade is indexed by explosion_num, so it needs one more sprite than the perk 3
    // maximum.
    img_blade.sprite = sprite_blade[explosion_num];
    img_blade.color = Color.white;

    if (explosion_num > 0)//first no blade effect
    {
      // The flash grows with the charge: 2 charges scale it to 5.
      eff_blade_change.transform.localScale = new Vector3(3 + explosion_num, 3 + explosion_num,1);

      eff_blade_change.SetActive(false);
      eff_blade_change.SetActive(true);
    }
  }

  public GameObject eff_perk_4_skillcrit;
  public bool Is_Soul_Strike_Explosion
  {
    get
    {
      if (perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 4))
      {
        int chance = perkSuperMgr.GetAmount<int>(EPerkType.SoulCrit, 4);

        // The roll covers 1 to 100, so a chance of 25 succeeds on 25 of the 100 values.
        int percent = Random.Range(1, 101);

        if (percent <= chance)
        {
          return true;
        }
      }

      return false;
    }
  }

  public bool Is_Instant_Soulrush
  {
    get
    {
      if (
        perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 5)
        //Not allow to stack soul rush time
        && !GameManager.instance.buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL].is_skill_on
        )
      {
        return true;
      }

      return false;
    }
  }

  /// <summary>
  /// Duration is the perk 5 amount, raised by half with the swordman rune, so 4 becomes 6 seconds.
  /// A second call restarts the countdown and re-enables the skill without starting another loop.
  /// </summary>
  public void Active_Instant_Soulrush()
  {
    instnat_soulrush_time_base = perkSuperMgr.GetAmount<float>(EPerkType.SoulCrit, 5);

    if (GameManager.instance.melee_helper_mgr.IsPerk1_On(Helper_Class.swordman))
    {
      instnat_soulrush_time_base += instnat_soulrush_time_base * .5f;
    }

    instnat_soulrush_time_cur = instnat_soulrush_time_base;

    GameManager.instance.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.skill_soul_atk, true, instnat_soulrush_time_cur);

    GameManager.instance.buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL].Enable_Behaviour();

    if (!isInstantSoulrushActive)
    {
      cor_instant_soulrush_loop = Cor_Instant_Soulrush_Loop();
      StartCoroutine(cor_instant_soulrush_loop);

      isInstantSoulrushActive = true;
    }
  }

  IEnumerator cor_instant_soulrush_loop;
  IEnumerator Cor_Instant_Soulrush_Loop()
  {
    while (true)
    {
      // Ticks every 0.1 real-time seconds, so 6 seconds takes about 60 ticks.
      yield return new WaitForSecondsRealtime(.1f);

      instnat_soulrush_time_cur -= .1f;

      GameManager.instance.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.skill_soul_atk, true, instnat_soulrush_time_cur);

      if (instnat_soulrush_time_cur <= 0)
      {
        // At zero, Disable_Behaviour runs only while the skill's is_skill_on flag is clear; the
        // loop stops and resets either way.
        if (!GameManager.instance.buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL].is_skill_on)//soul rush not active
        {
          GameManager.instance.buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL].Disable_Behaviour();

          GameManager.instance.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.skill_soul_atk, false, 0);
        }

        StopCoroutine(cor_instant_soulrush_loop);
        instnat_soulrush_time_cur = 0;

        isInstantSoulrushActive = false;
      }
    }
  }
}
