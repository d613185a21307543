using Keiwando.BigInteger;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The player. Of its two monsters, mob is the one being fought and wait_mob the next. When
/// SpawnManager spawns the next monster (encount false), the player dashes to it: the two swap, the
/// new one can be hit, and the dash strikes it.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player instace;

    public Monster mob;
    public Monster wait_mob;

    public player_state ps;
    public bool encount;

    public SpriteRenderer img_back;
    public SpriteRenderer img_hand;
    public SpriteRenderer img_helmet;

    public float dash_time = 0.2f;
    private float dash_timer;
    private bool dashing;
    public float soul_percent_per_touch = 10f;

    private GameManager gm;

    void Awake()
    {
        instace = this;
        gm = GameManager.instance;
    }

    void Update()
    {
        // For the dash to the next monster the player is out of battle, so no tap or skill goes to the dead one.
        if (!encount && ps == player_state.battle)
        {
            ps = player_state.idle;
            dashing = true;
        }
        // A dungeon that ends meanwhile (idle, dungeon_over) or a stop ends the dash where it is.
        if (dashing && ps == player_state.idle && !gm.dungeon_over)
        {
            dash_timer += Time.deltaTime;
            if (dash_timer >= dash_time * gm.time_mult)
            {
                dash_timer = 0f;
                dashing = false;
                ps = player_state.battle;
                Encounter();
            }
        }
    }

    void Encounter()
    {
        if (mob != gm.sm.mob)
        {
            Monster old_mob = mob;
            mob = gm.sm.mob;
            wait_mob = old_mob;
            old_mob.Reset_State();
        }

        mob.god = false;
        mob.obj_monster_info.SetActive(true);
        encount = true;

        if (mob.is_boss && gm.sm.gt == SpawnManager.game_type.field)
        {
            mob.Start_Boss_Timer();
        }

        gm.melee_helper_mgr.Dash();
        gm.range_helper_mgr.Dash();

        // The dash strikes the monster it reaches.
        bool crit = Random.Range(0f, 100f) < gm.dash_crit_chance;
        Hit(crit ? gm.crit_dmg_dash : gm.atk, crit);
    }

    /// <summary>The tap on the battle field: the player's attack.</summary>
    public void Touch_Attack()
    {
        if (ps == player_state.battle)
        {
            gm.info.total_touch = gm.info.total_touch + 1;
            gm.info.info_total_touch.text = string.Format("{0:N0}", gm.info.total_touch);
            gm.qc.Add_Count_Atk_Count();

            // A full soul gauge turns the tap into the soul attack.
            if (SoulAttack.instace.is_ready)
            {
                Soul_Attack();
                return;
            }

            bool crit = Random.Range(0f, 100f) < gm.crit_chance;
            gm.p_ani.SetTrigger("atk_" + Random.Range(0, 3));
            gm.PlayAttackEffect();
            Hit(crit ? gm.crit_dmg : gm.atk, crit);
            SoulAttack.instace.percent_current += soul_percent_per_touch;
        }
    }

    void Soul_Attack()
    {
        Perk_SoulCrit soulcrit = gm.perkSuperMgr.perk_soulcrit;
        BigInteger dmg = gm.soulatk_dmg;

        // The perfect crit counter is read first, so it counts every soul attack.
        bool crit = soulcrit.Is_soulcrit_perfect_crit || soulcrit.Is_soulcrit_dam_on;
        if (crit)
        {
            dmg = dmg * soulcrit.base_soul_crit_mult;
            soulcrit.Check_When_Soul_Crit();
            if (soulcrit.Is_Instant_Soulrush)
            {
                soulcrit.Active_Instant_Soulrush();
            }
        }

        // The charged blades explode: each charge adds explosion_amount percent.
        if (soulcrit.Is_explosion_charged && soulcrit.Is_Soul_Strike_Explosion)
        {
            dmg = dmg + gm.nc.BigIntPercent(dmg, soulcrit.explosion_num, soulcrit.explosion_amount);
            soulcrit.explosion_num = 0;
            soulcrit.Refresh_Perk_3_Blade();
        }

        AttackMotion.PlayAttackMotion("soulatk");
        Hit(dmg, crit);
        gm.perkSuperMgr.perk_shadow.Activate_Perk_1();
        gm.perkSuperMgr.perk_shadow.Active_Perk_4();
        SoulAttack.instace.Reset_Soul_Gauge();
    }

    void Hit(BigInteger dmg, bool crit)
    {
        // The resource dungeons are a static damage zone: 50, or 100 on a critical hit.
        if (gm.sm.staticDmgZone)
        {
            dmg = crit ? 100 : 50;
        }
        if (crit)
        {
            WorldEffect.instace.ActiveWorldEffect(EWorldEffectType.CriticalEffect, mob.transform.localPosition, 1f);
        }
        gm.Draw_Damage(dmg, crit, crit ? gm.clr_crit : gm.clr_atk);
    }
}
