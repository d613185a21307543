/*
 * Implements a perk that keeps a capped stack counter and raises it each time the rift blade skill
 * fires. It turns the count into two multipliers: slashCutMult, trimmed when sub-perks 1 or 3 are
 * active, and atkStatMult, from sub-perk 4. Equip_Perk and Off_Perk show or hide the sub-sword and
 * stack display, refresh the perk icons, and rewrite the buff-skill panel. ActiveRiftBlade deals
 * the averaged damage of skills 1 and 4, adds stack, and starts a coroutine that counts real
 * elapsed time down to ready. Every assignment to stack_cur updates the text, multipliers, sword
 * sprite and stack animation together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Perk_DuelBlade : PerkManager
{
    private GameManager gm {
        get { return GameManager.instance; }
    }

    /// <summary>
    /// Raw stack count. Assigning through stack_cur instead clamps it and runs all the dependent
    /// refreshes.
    /// </summary>
    public int _stack_cur;
    public int stack_cur {
        get { return _stack_cur; }
        set
        {
            // Upper bound equals curMaxStack. With stackMaxExtra 5, assigning 23 stores 20, and
            // any negative value stores 0.
            _stack_cur = Mathf.Clamp(value, 0, 
                STACK_MAX_ORIGIN + stackMaxExtra);
            txtStack.text = string.Format("{0}", stack_cur);

            // Both calls read stack_cur, so they must run after the clamped value is stored.
            RefreshStack();
            CountPerk_4();

            // Runs on every assignment, even one that clamps to the value already held.
            objStack.GetComponent<Animator>().Play(0);
        }
    }
    private const int STACK_MAX_ORIGIN = 15;
    /// <summary>
    /// The extra cap comes only from sub-perk 1's amount and is 0 when that sub-perk is inactive.
    /// </summary>
    public int stackMaxExtra {
        get {
            if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 1))
                return perkSuperMgr.GetAmount<int>(EPerkType.DuelBlade, 1);
            else
                return 0;
        }
    }
    public int curMaxStack {
        get { return STACK_MAX_ORIGIN + stackMaxExtra; }
    }

    /// <summary>
    /// Recomputed by RefreshStack on every stack change; atkStatMult is set in CountPerk_4.
    /// </summary>
    public int slashCutMult;
    public int atkStatMult;

    public skill_State riftBladeState;
    /// <summary>
    /// Base cooldown in seconds; CountCoolTime rebuilds riftBladeCoolMax from it.
    /// </summary>
    private const float RIFT_BLADE_COOL_ORIGIN = 6f;
    public float riftBladeCoolCur;
    public float riftBladeCoolMax;

    public GameObject effRiftBlade;
    public GameObject effSlashCut;
    public GameObject effSlashCutAfter;

    public GameObject objSubSword;
    public GameObject effExtraStack;
    public GameObject effSubSwordChange;
    public Animator animSubSword;
    public SpriteRenderer imgSubSword;
    public GameObject objRiftBlade;
    public Image ImgRiftBladeCool;

    public GameObject objStack;
    public Text txtStack;

    public RuntimeAnimatorController[] subSwords;

    private string string_riftBlade;

    private void Awake()
    {
        // Replaced when CountCoolTime runs, which RefreshSkillInfo and ActiveRiftBlade both call.
        riftBladeCoolMax = 3f;
        // Cached name text, reused for the skill panel name.
        string_riftBlade = gm.LanguageChanger_v2(gm.ep.ld_global_info, 148);
    }

    //고정적인 옵션 지정
    public override void Equip_Perk()
    {
        StaticSkillSet();

        OnSubSword();
        // CountPerk_4 also picks the sub-sword sprite and sets atkStatMult from the current stack.
        CountPerk_1();
        CountPerk_3();
        CountPerk_4();

        // Runs after the counts so the panel shows the freshly computed cooldown.
        RefreshSkillInfo();
    }

    public override void Off_Perk()
    {
        // Goes through the setter, which zeroes slashCutMult and reruns CountPerk_4 before the
        // display is hidden.
        stack_cur = 0;
        gm.skill_mgr.Refresh();
        objRiftBlade.SetActive(false);

        OffSubSword();
        CountPerk_1();
        CountPerk_3();
        CountPerk_4();

        RefreshSkillInfo();
    }

    public void StaticSkillSet()
    {
        // Only turns the button on; Off_Perk is what turns it off.
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0))
            objRiftBlade.SetActive(true);
    }

    public void RefreshSkillInfo()
    {
        CountCoolTime();

        // With sub-perk 0 the buff-skill panel describes rift blade and hides the change-skill
        // button; otherwise the panel restores its own info and shows the button.
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0))
        {
            gm.buff_skill_mgr.img_icon.sprite = Resources.Load<Sprite>("Icon/skill_rift_blade");
            gm.buff_skill_mgr.txt_name.text = string_riftBlade;
            gm.buff_skill_mgr.txt_info.text = gm.LanguageChanger_v2(gm.ep.ld_global_info, 168);
            // Cooldown is shown with one decimal, e.g. 4.5 seconds.
            gm.buff_skill_mgr.txt_cooltime.text = string.Format(
                gm.buff_skill_mgr.str_cooltime + " {0:N1} {1}", riftBladeCoolMax, gm.lm.sec);

            gm.buff_skill_mgr.btnChangeSkill.gameObject.SetActive(false);
        }
        else
        {
            gm.buff_skill_mgr.RefreshInfo();
            gm.buff_skill_mgr.btnChangeSkill.gameObject.SetActive(true);
        }
    }

    public void ResetSkillCoolTime()
    {
        // Stops the running buff skill and zeroes both cooldown counters.
        gm.buff_skill_mgr.current_skill.StopSkill();
        gm.skill_mgr.cooltime_current = 0f;
        gm.buff_skill_mgr.cooltime_current = 0f;
    }

    private void OnSubSword()
    {
        objSubSword.SetActive(true);
        objStack.SetActive(true);
    }

    private void OffSubSword()
    {
        objSubSword.SetActive(false);
        objStack.SetActive(false);
    }

    public void RefreshStack()
    {
        // Both reductions are taken from the unreduced product and truncated. Example: stack 10
        // and amount 20 give 200; sub-perk 1 removes 20 and sub-perk 3 removes 60, leaving 120.
        slashCutMult = stack_cur * perkSuperMgr.GetAmount<int>(EPerkType.DuelBlade, 0);

        int ranMinusStackValue = 0;
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 1))
            ranMinusStackValue += (int)(slashCutMult * 0.1f);
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 3))
            ranMinusStackValue += (int)(slashCutMult * 0.3f);

        slashCutMult -= ranMinusStackValue;
    }

    public void ActiveRiftBlade()
    {
        // When the player is stopped or the cooldown is still running, the call does nothing.
        if (gm.player.ps != player_state.stop && riftBladeState == skill_State.ready)
        {
            // BigInteger division truncates, so damages 101 and 200 average to 150 before
            // validation.
            BigInteger curDmg = (gm.skill_mgr.skill[1].SkillDmg() +
                gm.skill_mgr.skill[4].SkillDmg()) / 2;
            /*** 19_1_Port : StatValidater 사용 ***/
            curDmg = StatValidater.Instance.GetValidatedResult(StatType.Field_RiftBlade_Dmg, curDmg);
            gm.Draw_Damage(curDmg, false, gm.clr_skill);
            AttackMotion.PlayAttackMotion("soulatk");
            gm.Atk_Motion_3();

            // Disabling then enabling restarts the effect even if it is still playing; the same
            // pattern is used for the basic effect.
            effRiftBlade.SetActive(false);
            effRiftBlade.SetActive(true);
            gm.PlayAttackEffect();
            gm.skill_mgr.eff_basic.SetActive(false);
            gm.skill_mgr.eff_basic.SetActive(true);

            AudioManager.instance.PlayAudio(AudioManager.instance.audioPerkBasic, "Skill");
            AudioManager.instance.PlayAudio(AudioManager.instance.audioPerkSkill, "riftblade");

            if (gm.om.tglSkillBubble.isOn)
            {
                gm.mm.Pop_Chat_Bubble(
                    gm.LanguageChanger_v2(gm.ep.ld_global_info, 148) + "!!");
            }

            // Stack is added before the cooldown begins.
            CountStackAdd();
            gm.info.total_skill++;
            gm.daily_quest.count[(int)daily_quest.skill]++;
            gm.qc.Add_Use_Skill_Count();
            gm.info.info_total_skill.text = string.Format("{0:N0}", gm.info.total_skill);

            // Recomputes the max first so the new cooldown reflects the current sub-perk 3 state.
            CountCoolTime();
            riftBladeCoolCur = riftBladeCoolMax;
            // The enumerator is stored so the timer can stop itself by reference.
            CorRiftBladeCoolTimerCur = CorRiftBladeCoolTimer();
            StartCoroutine(CorRiftBladeCoolTimerCur);
            ImgRiftBladeCool.fillAmount = riftBladeCoolCur / riftBladeCoolMax;
            // StartCoroutine runs the timer up to its first yield at once, so a successful reset
            // has already zeroed riftBladeCoolCur. The state still stays cool until the first 0.1
            // s tick sets it to ready.
            riftBladeState = skill_State.cool;
        }
    }

    private void CountCoolTime()
    {
        // Example: sub-perk 3 amount 25 gives 6 − 6 × 0.25 = 4.5 seconds, which is then passed
        // through the validator.
        riftBladeCoolMax = RIFT_BLADE_COOL_ORIGIN;

        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 3))
        {
            riftBladeCoolMax -= RIFT_BLADE_COOL_ORIGIN * (perkSuperMgr.GetAmount<float>(EPerkType.DuelBlade, 3) / 100);
        }

        riftBladeCoolMax = StatValidater.Instance.GetValidatedResult(
            StatType.Field_RiftBlade_Cool, riftBladeCoolMax);
    }

    private IEnumerator CorRiftBladeCoolTimerCur;
    private long startTick;
    private long endTick;
    private IEnumerator CorRiftBladeCoolTimer()
    {
        int curDoubleChance = 0;
        // The refresh must run before the chance is read. A roll of 0..99 below the chance zeroes
        // the remaining cooldown, so a chance of 30 succeeds on rolls 0 to 29.
        gm.skill_mgr.current_skill.Count_AtkSkill_Double_Chance();
        curDoubleChance = gm.skill_mgr.current_skill.cur_AtkSkill_Double_Chance;
        int curRan = Random.Range(0, 100);
        if (curRan < curDoubleChance)
        {
            Debug.Log("쿨 초기화 성공");
            riftBladeCoolCur = 0;
        }

        while (true)
        {
            // Measures the actual elapsed time instead of assuming 0.1 s. Ticks are 100 ns units,
            // so dividing by 10,000,000 gives seconds, and the realtime wait ignores
            // Time.timeScale.
            startTick = System.DateTime.Now.Ticks;
            yield return new WaitForSecondsRealtime(0.1f);
            endTick = System.DateTime.Now.Ticks;
            float gapOfError = (endTick - startTick) / 10000000f;

            riftBladeCoolCur -= gapOfError;
            ImgRiftBladeCool.fillAmount = riftBladeCoolCur / riftBladeCoolMax;

            // At zero or below, the skill becomes usable again and the coroutine stops itself
            // through the stored enumerator.
            if (riftBladeCoolCur <= 0)
            {
                riftBladeState = skill_State.ready;
                StopCoroutine(CorRiftBladeCoolTimerCur);
            }
        }
    }

    private void CountStackAdd()
    {
        // 도우미 추가 변수 가산
        int extraStackValue = 0;
        // An active temporal helper perk adds one more stack to each gain.
        if (gm.range_helper_mgr.IsPerk1_On(Helper_Class.temporal))
        {
            extraStackValue++;
        }

        // Sub-perk 2's amount is a percent chance of a double gain. With amount 20, rolls 0 to 19
        // add 2 plus the extra.
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 2))
        {
            int _ranVal = Random.Range(0, 100);
            if (_ranVal < perkSuperMgr.GetAmount<float>(EPerkType.DuelBlade, 2))
            {
                // The setter clamps, so any gain beyond curMaxStack is lost.
                stack_cur += 2 + extraStackValue;
                effExtraStack.SetActive(false);
                effExtraStack.SetActive(true);
            }
            else
                stack_cur += 1 + extraStackValue;
        }
        else
            stack_cur += 1 + extraStackValue;
    }

    public void PlayAfterSlashCutEffect()
    {
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0))
        {
            effSlashCutAfter.SetActive(false);
            effSlashCutAfter.SetActive(true);
            AudioManager.instance.PlayAudio(
                AudioManager.instance.audioPerkSkill, "perk_6_slashcut_after");
        }
    }

    public void CountPerk_1()
    {
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 1))
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_1, false, 1);
        else
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_1, false, 0);
    }

    public void CountPerk_3()
    {
        // Recounts skill 2's cooldown on every call, before updating the icon.
        gm.skill_mgr.skill[2].Count_CoolTime();

        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 3))
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_3, false, 1);
        else
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_3, false, 0);
    }

    public void CountPerk_4()
    {
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 4))
        {
            if (stack_cur > 0)
                gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_4, false, 1);
            else
                gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_4, false, 0);

            // Sprite stages: 0–4, 5–9, 10–14, 15–19, and 20 or more. The last stage is reachable
            // only when stackMaxExtra is at least 5. The sprite and change effect are reapplied on
            // every call, even when the stage is unchanged.
            if (stack_cur < 5)
            {
                animSubSword.GetComponent<SpriteRenderer>().sprite =
                    Resources.Load<Sprite>("Sword/perk6_subsword_0");
                effSubSwordChange.SetActive(false);
                effSubSwordChange.SetActive(true);
            }
            else if (stack_cur < 10)
            {
                animSubSword.GetComponent<SpriteRenderer>().sprite =
                    Resources.Load<Sprite>("Sword/perk6_subsword_1");
                effSubSwordChange.SetActive(false);
                effSubSwordChange.SetActive(true);
            }
            else if (stack_cur < STACK_MAX_ORIGIN)
            {
                animSubSword.GetComponent<SpriteRenderer>().sprite =
                    Resources.Load<Sprite>("Sword/perk6_subsword_2");
                effSubSwordChange.SetActive(false);
                effSubSwordChange.SetActive(true);
            }
            else if (stack_cur < 20)
            {
                animSubSword.GetComponent<SpriteRenderer>().sprite =
                    Resources.Load<Sprite>("Sword/perk6_subsword_3");
                effSubSwordChange.SetActive(false);
                effSubSwordChange.SetActive(true);
            }
            else
            {
                animSubSword.GetComponent<SpriteRenderer>().sprite =
                    Resources.Load<Sprite>("Sword/perk6_subsword_4");
                effSubSwordChange.SetActive(false);
                effSubSwordChange.SetActive(true);
            }
            // Example: stack 12 with amount 3 gives 36.
            atkStatMult = stack_cur * perkSuperMgr.GetAmount<int>(EPerkType.DuelBlade, 4);

            // Critical damage and soul attack are recounted only when gm.first_count is true.
            if (gm.first_count)
            {
                gm.Count_Critical_Damage_Atk();
                gm.Count_SoulAtk();
            }
        }
        else
        {
            // This branch leaves atkStatMult at its last computed value.
            gm.instant_stat_mgr.Refresh_InstantStat_Icon(EInstantStatType.perk_duel_4, false, 0);
            animSubSword.GetComponent<SpriteRenderer>().sprite =
                    Resources.Load<Sprite>("Sword/perk6_subsword_0");
            effSubSwordChange.SetActive(false);
            effSubSwordChange.SetActive(true);
            if (gm.first_count)
            {
                gm.Count_Critical_Damage_Atk();
                gm.Count_SoulAtk();
            }
        }
    }

    public void CountPerk5()    //기본스택 관련
    {
        // Bonus applies only when the temporal helper is current and its skill is off cooldown.
        int val_add = 0;
        if (gm.range_helper_mgr.current_helper.helper_class == Helper_Class.temporal &&
            gm.range_helper_mgr.current_helper.skill.cooltime <= 0)
        {
            int _mult = gm.range_helper_mgr.helper[7].skill.GetComponent<HelperSkill_Range_7>().data_active_skill_mult
                [gm.range_helper_mgr.helper[7].grade];
            // Mathf.RoundToInt rounds halves to even, so the +0.01 pushes a half upward. With max
            // 15 and mult 30, 4.51 rounds to 5.
            val_add = Mathf.RoundToInt((curMaxStack * (_mult * 0.01f)) + 0.01f);

            // Fires the helper's skill directly, alongside granting the bonus.
            gm.range_helper_mgr.helper[7].skill.DoActiveSkillManually();
        }

        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 5))
        {
            // The sub-perk 5 level is both the threshold and the amount kept. With level 3 and
            // val_add 5, stack 8 becomes 8, while stack 2 becomes 5; the setter still clamps the
            // result.
            int spendSecond = perk[5].lv;
            if (stack_cur >= spendSecond)
            {
                stack_cur = perk[5].lv + val_add;
            }
            else
            {
                stack_cur = 0 + val_add;
            }
        }
        else
        {
            stack_cur = 0 + val_add;
        }
    }

    public void PlaySlashCutEffect()
    {
        // The slash effect plays only when sub-perk 0 is active.
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 0))
        {
            effSlashCut.SetActive(false);
            effSlashCut.SetActive(true);
        }
    }
}
