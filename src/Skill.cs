using System.Collections;
using Keiwando.BigInteger;
using UnityEngine;

/// <summary>
/// One sword skill slot of the deal or the buff SkillManager (the one whose skill[] holds it).
/// A use runs for runtime seconds; the manager's cooldown starts when the run ends.
/// </summary>
public class Skill : MonoBehaviour
{
    public string skill_name;
    public string skill_info;
    public string skill_icon_path;
    public string skill_sound_path;

    public float runtime;
    public float runtime_origin;
    public float cooltime_origin;
    private float runtime_base;
    private float cooltime_base;

    public int dmg_mult; // 딜 스킬: 플레이어 공격력 배수
    public int buff_amount = 100; // 버프 스킬: 효과 퍼센트
    public int rfp_mult = 2; // 균열기 사용시 딜 배수 / 버프 시간 배수
    public int atk_skill_double_chance; // 딜 스킬 2회 발동 확률 (%)
    public int cur_AtkSkill_Double_Chance;

    public bool is_skill_on; // 스킬 사용 중 (runtime 동안)
    public bool is_behaviour_on; // 버프 효과 적용 중
    public GameObject obj_effect;

    // Range helper 4's grade 5 perk shortens deal skill 3; range helper 5's lengthens buff skill 1.
    const int HELPER_COOL_PERK_NUM = 4;
    const int HELPER_COOL_PERK_SKILL = 3;
    const float HELPER_COOL_PERK_CUT = 20f; // percent
    const int HELPER_RUN_PERK_NUM = 5;
    const int HELPER_RUN_PERK_SKILL = 1;
    const float HELPER_RUN_PERK_ADD = 10f; // seconds
    // Duel blade perk 3 shortens deal skill 2.
    const int DUEL_BLADE_COOL_SKILL = 2;
    // Buff skill 3 is soul rush (Perk_SoulCrit's instant soul rush shares it).
    public const int SOUL_RUSH_SKILL = 3;

    private GameManager gm;
    private IEnumerator cor_run;

    SkillManager skill_mgr
    {
        get
        {
            if (System.Array.IndexOf(gm.skill_mgr.skill, this) >= 0)
            {
                return gm.skill_mgr;
            }
            return gm.buff_skill_mgr;
        }
    }

    int index
    {
        get { return System.Array.IndexOf(skill_mgr.skill, this); }
    }

    void Awake()
    {
        gm = GameManager.instance;
        // The inspector values are the base the perks count from.
        runtime_base = runtime_origin;
        cooltime_base = cooltime_origin;
    }

    void Start()
    {
        Count_CoolTime();
        Count_Run_Time();
    }

    /// <summary>
    /// Common start of every use: the skill is on and the player plays the skill motion.
    /// </summary>
    public void Default_Behaviour()
    {
        is_skill_on = true;
        AttackMotion.PlayAttackMotion("skill");
    }

    public void Do_Skill()
    {
        switch (skill_mgr.st)
        {
            case skill_type.deal:
                Deal();
                break;
            case skill_type.buff:
                Enable_Behaviour();
                break;
        }
    }

    /// <summary>
    /// Starts the run; a boosted (rfp) buff runs rfp_mult times longer.
    /// </summary>
    public void Default_Behaviour_After()
    {
        runtime = runtime_origin;
        if (skill_mgr.st == skill_type.buff && skill_mgr.rfp_skill_use)
        {
            runtime *= rfp_mult;
        }

        if (cor_run != null)
        {
            StopCoroutine(cor_run);
        }
        cor_run = Cor_Run();
        StartCoroutine(cor_run);
    }

    void Deal()
    {
        BigInteger dmg = SkillDmg();
        if (skill_mgr.rfp_skill_use)
        {
            dmg *= rfp_mult;
        }

        // Duel blade: the stacks add slashCutMult percent, then the base stack rule spends them.
        bool slash_cut = gm.perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0);
        if (slash_cut)
        {
            dmg += dmg * gm.perkSuperMgr.perk_DuelBlade.slashCutMult / 100;
            gm.perkSuperMgr.perk_DuelBlade.PlaySlashCutEffect();
        }

        gm.Draw_Damage(dmg, false, gm.clr_skill);

        Count_AtkSkill_Double_Chance();
        if (Random.Range(0, 100) < cur_AtkSkill_Double_Chance)
        {
            gm.Draw_Damage(dmg, false, gm.clr_skill);
        }

        if (slash_cut)
        {
            gm.perkSuperMgr.perk_DuelBlade.PlayAfterSlashCutEffect();
            gm.perkSuperMgr.perk_DuelBlade.CountPerk5();
        }

        gm.perkSuperMgr.perk_shadow.Active_Perk_5();
    }

    IEnumerator Cor_Run()
    {
        // At least one tick, so the run ends after SkillManager has set its state to run.
        do
        {
            Refresh_Soul_Rush_Icon();
            yield return new WaitForSecondsRealtime(0.1f);
            runtime -= 0.1f;
            skill_mgr.runtime = runtime;
        }
        while (runtime > 0);
        End_Run();
    }

    /// <summary>
    /// Ends the run: the buff is taken off and the manager's cooldown starts.
    /// </summary>
    void End_Run()
    {
        runtime = 0;
        skill_mgr.runtime = 0;
        is_skill_on = false;
        cor_run = null;

        if (skill_mgr.st == skill_type.buff)
        {
            // Soul rush stays on while the perk's instant soul rush still runs.
            if (!(index == SOUL_RUSH_SKILL && gm.perkSuperMgr.perk_soulcrit.isInstantSoulrushActive))
            {
                Disable_Behaviour();
                if (index == SOUL_RUSH_SKILL)
                {
                    gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.skill_soul_atk, false, 0);
                }
            }
        }

        if (obj_effect != null)
        {
            obj_effect.SetActive(false);
        }
        skill_mgr.eff_basic.SetActive(false);

        skill_mgr.ss = skill_State.cool;
        skill_mgr.cooltime_current = cooltime_origin;
        skill_mgr.img_gauge.gameObject.SetActive(true);
        skill_mgr.CoolTimer();
    }

    void Refresh_Soul_Rush_Icon()
    {
        if (skill_mgr.st == skill_type.buff && index == SOUL_RUSH_SKILL)
        {
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.skill_soul_atk, true, runtime);
        }
    }

    /// <summary>
    /// Ends a running use at once, so its cooldown starts now.
    /// </summary>
    public void StopSkill()
    {
        if (cor_run != null)
        {
            StopCoroutine(cor_run);
            End_Run();
        }
    }

    public void Enable_Behaviour()
    {
        is_behaviour_on = true;
        gm.Count_Attack_Power();
        gm.Count_SoulAtk();
    }

    public void Disable_Behaviour()
    {
        is_behaviour_on = false;
        gm.Count_Attack_Power();
        gm.Count_SoulAtk();
    }

    public BigInteger SkillDmg()
    {
        return gm.non_buffed_crit_dmg * dmg_mult;
    }

    public void Count_CoolTime()
    {
        cooltime_origin = cooltime_base;

        if (skill_mgr == gm.skill_mgr)
        {
            if (index == HELPER_COOL_PERK_SKILL && gm.range_helper_mgr.IsPerk1_On(HELPER_COOL_PERK_NUM))
            {
                cooltime_origin -= cooltime_base * (HELPER_COOL_PERK_CUT / 100);
            }
            if (index == DUEL_BLADE_COOL_SKILL && gm.perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 3))
            {
                cooltime_origin -= cooltime_base * (gm.perkSuperMgr.GetAmount<float>(EPerkType.DuelBlade, 3) / 100);
            }
        }
    }

    public void Count_Run_Time()
    {
        runtime_origin = runtime_base;

        if (skill_mgr == gm.buff_skill_mgr && index == HELPER_RUN_PERK_SKILL && gm.range_helper_mgr.IsPerk1_On(HELPER_RUN_PERK_NUM))
        {
            runtime_origin += HELPER_RUN_PERK_ADD;
        }
    }

    public void Count_AtkSkill_Double_Chance()
    {
        cur_AtkSkill_Double_Chance = atk_skill_double_chance;
    }
}
