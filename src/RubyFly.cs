/*
 * Counts down 60 to 69 ticks, each lasting time_mult seconds, then shows the gem with one of two
 * animations. Get_Fly pays 3 to 7 rubies, plays effects, updates stats and quest counts, restarts
 * the countdown and may open the bot checker. Disable stops the countdown and hides everything.
 * Resume continues from the current flytime without resetting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gem pickup that appears after a countdown of timer ticks, only in the field game type.
/// </summary>
public class RubyFly : MonoBehaviour
{
    public GameObject obj_rubyfly;
    public ParticleSystem eff_ruby;
    public GameObject eff_round;

    public Animator ani_fly;

    public float flytime_origin;
    public float flytime;

    public float botCheckerChance = 10f;

    GameManager gm;
    IEnumerator Cor_Current_Timer;

    void Awake()
    {
        gm = GameManager.instance;
        if (gm.sm.gt == SpawnManager.game_type.field)
            Reset();
    }

    public void Get_Fly()
    {
        int number_get = Random.Range(3, 8);
        gm.ruby += number_get;
        eff_ruby.transform.localPosition = obj_rubyfly.transform.localPosition;
        // Caps the particles at the number of rubies granted.
        eff_ruby.maxParticles = number_get;
        eff_ruby.gameObject.SetActive(true);
        obj_rubyfly.SetActive(false);

        eff_round.transform.localPosition = obj_rubyfly.transform.localPosition;
        eff_round.SetActive(true);
        gm.Play_SoundEff("Cash");

        gm.info.total_rubyfly++;
        gm.info.info_total_rubyfly.text = string.Format("{0:N0}", gm.info.total_rubyfly);

        gm.daily_quest.count[(int)daily_quest.ruby_fly]++;

        Reset();

        if (!gm.sm.mob.txt_boss_time.gameObject.activeSelf)
        {
            // Range(0,100) yields 0 to 99, so a chance of 10 opens the checker for values 0 to 9,
            // which is ten percent of pickups. The check is skipped while the boss timer is
            // showing.
            int probability = Random.Range(0, 100);
            if (botCheckerChance > probability && gm.sm.gt == SpawnManager.game_type.field)
            {
                gm.bc.Open_BotChecker(BotCheckerType.ruby_fly);
            }
        }
    }

    public void Reset()
    {
        switch (gm.sm.gt)
        {
            case SpawnManager.game_type.field:
                // The integer overload excludes the upper bound, giving 60 to 69 ticks.
                flytime_origin = Random.Range(60, 70);
                flytime = flytime_origin;
                Cor_Current_Timer = Cor_Timer();
                StartCoroutine(Cor_Current_Timer);
                break;
            default:
                if (Cor_Current_Timer != null)
                    StopCoroutine(Cor_Current_Timer);
                
                eff_ruby.gameObject.SetActive(false);
                obj_rubyfly.SetActive(false);
                break;
        }
    }

    public void Disable()
    {
        if (Cor_Current_Timer != null)
            StopCoroutine(Cor_Current_Timer);
        eff_ruby.gameObject.SetActive(false);
        obj_rubyfly.SetActive(false);
    }

    public void Resume()
    {
        Cor_Current_Timer = Cor_Timer();
        StartCoroutine(Cor_Current_Timer);
    }

    IEnumerator Cor_Timer()
    {
        yield return new WaitForSeconds(1f * gm.time_mult);
        flytime--;
        
        if(flytime > 0)
        {
            // Each tick starts a fresh coroutine and stores it, so StopCoroutine in Reset or
            // Disable targets the one currently waiting.
            Cor_Current_Timer = Cor_Timer();
            StartCoroutine(Cor_Current_Timer);
        }
        else
        {
            int random_seed = Random.Range(0,2);
            ani_fly.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("animation/RUBY_FLY_" + random_seed);
            obj_rubyfly.SetActive(true);
            // Matches the animation to the tick length: with time_mult 2, ticks last 2 seconds and
            // the animation plays at half speed.
            obj_rubyfly.GetComponent<Animator>().speed = 1f / gm.time_mult;
        }
    }
}
