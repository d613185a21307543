using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

/// <summary>
/// The raid: one world boss with raid_hp_mult times the boss hp of the player's record stage,
/// beaten within the time limit for what a quest pays at that stage (a fifth of its rp_acc).
/// </summary>
public class RaidManager : MonoBehaviour
{
    private GameManager gm;

    public int raid_hp_mult = 10;
    public float raid_time_limit = 60f;
    public float raid_time;
    public Text txt_raid_time;

    private bool running;
    private Coroutine cor_raid_timer;

    void Awake()
    {
        gm = GameManager.instance;
    }

    public void Enter_Raid()
    {
        PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.raid);
        gm.GoToMain();
    }

    /// <summary>
    /// Raid start (SpawnManager.Setting): the boss, the timer, battle.
    /// </summary>
    public void Refresh_Raid_Monster()
    {
        Monster mob = gm.sm.mob;
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.lv = gm.sm.highest_lv;
        mob.hp_origin = new BigInteger(gm.ep.list_zip_data_monster[mob.lv].hp_boss) * new BigInteger(raid_hp_mult);
        mob.hp = mob.hp_origin;
        mob.is_boss = true;

        BossInfo boss = gm.sm.bossinfo[Random.Range(0, gm.sm.bossinfo.Length)];
        gm.sm.current_mob = boss.mob_kind;
        gm.sm.mob_data.Chance_Mob_Data(gm.sm.current_mob, mob.m_ani);
        mob.mob_name = boss.mob_name;
        mob.txt_name.text = string.Format("Lv{0} " + gm.lm.boss + " " + mob.mob_name, mob.lv);
        mob.img.transform.localScale = new Vector3(15f, 15f, 1f);

        gm.sm.txt_stage.text = mob.mob_name;

        raid_time = raid_time_limit;
        txt_raid_time.text = string.Format("{0}", (int)raid_time);
        running = true;
        cor_raid_timer = StartCoroutine(Cor_Raid_Timer());
        Player.instace.ps = player_state.battle;
    }

    IEnumerator Cor_Raid_Timer()
    {
        while (raid_time > 0f)
        {
            yield return new WaitForSeconds(1f);
            raid_time--;
            txt_raid_time.text = string.Format("{0}", (int)raid_time);
        }
        cor_raid_timer = null;

        if (running)
        {
            running = false;
            gm.sm.mob.obj_monster_info.SetActive(false);
            gm.dungeon_mgr.Dungeon_Fail();
        }
    }

    // SpawnManager does not respawn in a raid: the boss's death is seen here.
    void Update()
    {
        if (running && gm.sm.mob.hp <= 0)
        {
            running = false;
            StopCoroutine(cor_raid_timer);
            cor_raid_timer = null;

            gm.Count_Rp_Reward(new BigInteger(gm.ep.data_rp[gm.sm.highest_lv].rp_acc) / 5);
            BigInteger reward = gm.result_rp;
            gm.rm.rp += reward;

            gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", reward), Enter_Raid, true);
        }
    }
}
