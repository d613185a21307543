/*
 * Spawns and replaces the single on-screen monster for each game mode, and moves stage, kill
 * counters and rewards forward when that monster dies. The mode in gt steers two paths: Setting
 * makes the first spawn, and Mob_Dead handles each kill, then calls a mode-specific Refresh method
 * that refills the shared mob with a model, HP, name and scale. Stage, kill count, loop flag and
 * highest stage are kept under PlayerPrefs keys; Load restores them from Awake, and Start then
 * runs Setting. Several property setters have side effects, such as granting milestone artifacts,
 * writing prefs or updating labels. Field bosses can be shown as a ranked player through keeper
 * once rank data has downloaded.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Keiwando.BigInteger;
using System;
using UnityEngine.SocialPlatforms;
using Random = UnityEngine.Random;

public class SpawnManager : MonoBehaviour
{
    public enum game_type
    {
        field,
        dungeon,
        raid,
        rift,
        pvp,
        rp_dungeon,
        bounty_hunt,
        jewel_dungeon,
        pet_dungeon,
        food_dungeon,
        town,
        tower
    }

    /// <summary>
    /// These are PlayerPrefs keys. Refresh reads the current-stage key directly instead of
    /// monster_lv, so any stage change has to be written under this key before Refresh runs.
    /// Mob_Dead does this at the SetInt just before its refresh.
    /// </summary>
    public readonly string highestStage_savename = "highest_lv";
    public readonly string currentStage_savename = "monster_lv";

    /// <summary>
    /// These are used only by CheckWorldThemeChange. Up to stage 1000 the world theme changes every
    /// 10 stages, and above 1000 it changes every 100.
    /// </summary>
    private readonly int WORLD_CHANGE_STANDARD = 1000;
    private readonly int WORLD_CHANGE_GAP_BEFORE_STANDARD = 10;
    private readonly int WORLD_CHANGE_GAP_AFTER_STANDARD = 100;

    private GameManager gm;

    public Keeper keeper;
    public GameObject Window_Chat_Monster;


    /// <summary>
    /// Despite its name, this value 10 serves as a count. It is the field kill total that spawns a
    /// boss, the food dungeon kill and entry limit, and the every-ten-stages divisor for the crown
    /// reward check.
    /// </summary>
    private const int GHOST_RANKER_SHOW_PERCENT = 10;

    public MobData mob_data;
    public BossInfo[] bossinfo;
    public string[] world_name;
    public Color[] world_color;
    public Color rift_color;

    public bool staticDmgZone = false;

    private int current_world = 1;

    [SerializeField]
    private game_type _gt;
    /// <summary>
    /// Setting the mode also sets staticDmgZone. It becomes true for jewel, pet, food and rp
    /// dungeons and false for every other mode. Assign gt before anything reads staticDmgZone.
    /// </summary>
    public game_type gt
    {
        get
        {
            return _gt;
        }
        set
        {
            _gt = value;

            // The switch reads the property after the backing field is written, so it sees the new
            // mode. Putting default first does not change which case matches.
            switch (gt)
            {
                default:
                    staticDmgZone = false;
                    break;
                case game_type.jewel_dungeon:
                    staticDmgZone = true;
                    break;
                case game_type.pet_dungeon:
                    staticDmgZone = true;
                    break;
                case game_type.food_dungeon:
                    staticDmgZone = true;
                    break;
                case game_type.rp_dungeon:
                    staticDmgZone = true;
                    break;
            }
        }
    }
    [SerializeField]
    private int _kill_count;
    /// <summary>
    /// This is the field-mode kill counter toward the boss. When spawn_loop is on, the setter
    /// neither saves the value nor rewrites the label, which leaves the loop's training text on
    /// screen.
    /// </summary>
    public int kill_count
    {
        get
        {
            return _kill_count;
        }
        set
        {
            // Values are clamped to 1..10. For example, the 0 written by the spawn_loop setter
            // becomes 1, and a +2 skip from 9 stops at 10 instead of 11, so Refresh's equality
            // test against 10 still triggers the boss.
            _kill_count = Mathf.Clamp(value, 1, GHOST_RANKER_SHOW_PERCENT);
            if (spawn_loop == false)
            {
                PlayerPrefs.SetInt("kill_count", kill_count);
                txt_killcount.text = string.Format("{0} / 10", kill_count);
            }
        }
    }
    public Text txt_killcount;

    private int _rift_kill_count;
    /// <summary>
    /// This is the rift kill counter. Each assignment also redraws the "n / clear_num" label and
    /// the gauge fill, so with clear_num 10 a count of 5 gives a fill of 0.5.
    /// </summary>
    public int rift_kill_count
    {
        get
        {
            return _rift_kill_count;
        }
        set
        {
            // The value is clamped to 0..clear_num, so extra kills after clearing never raise it
            // past the clear target. The setter needs gm, which Awake assigns.
            _rift_kill_count = Mathf.Clamp(value, 0, gm.rift_mgr.clear_num);
            txt_killcount.text = string.Format("{0} / {1}", rift_kill_count, gm.rift_mgr.clear_num);
            gm.rift_mgr.img_kill_gauge.fillAmount = (float)rift_kill_count / gm.rift_mgr.clear_num;
        }
    }

    public int monster_lv_max;
    private int _monster_lv;
    /// <summary>
    /// This is the field stage. The setter clamps to 0..monster_lv_max, refreshes the sleep-stage
    /// display, and grants an artifact when the assigned value hits one of the listed milestones.
    /// </summary>
    public int monster_lv
    {
        get
        {
            return _monster_lv;
        }
        set
        {
            _monster_lv = Mathf.Clamp(value, 0, monster_lv_max);

            gm.mm.Refresh_Sleep_Stage();

            // The switch tests the raw assigned value with exact equality. Mob_Dead raises the
            // stage one step at a time, even during a jump, so every milestone value passes
            // through here. Load only triggers a case when the saved stage equals a milestone.
            switch (value)
            {
                case 51:
                    // The lock key makes each grant happen once. If the key already exists, for
                    // example after a reload at stage 51, nothing happens. Otherwise both the lock
                    // and save keys are set to 1 before Get_Arti and the dialog.
                    if (!PlayerPrefs.HasKey(gm.arti_slavepower.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_slavepower.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_slavepower.savename, 1);
                        gm.arti_slavepower.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_belt, gm.Empty_Action);
                    }
                    break;
                case 101:
                    if (!PlayerPrefs.HasKey(gm.arti_swordsmanship.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_swordsmanship.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_swordsmanship.savename, 1);
                        gm.arti_swordsmanship.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_book, gm.Empty_Action);
                    }
                    break;
                case 151:
                    if (!PlayerPrefs.HasKey(gm.arti_atkmult.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_atkmult.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_atkmult.savename, 1);
                        gm.arti_atkmult.Get_Arti();
                        // Unlike the other milestones, this case passes the artifact's own
                        // Get_Arti as the dialog's second argument, where the others pass
                        // gm.Empty_Action.
                        gm.dm.Start_Event(gm.ep.dialog_arti_heart, gm.arti_atkmult.Get_Arti);
                    }
                    break;
                case 201:
                    if (!PlayerPrefs.HasKey(gm.arti_understagepowerup.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_understagepowerup.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_understagepowerup.savename, 1);
                        gm.arti_understagepowerup.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_eye, gm.Empty_Action);
                    }
                    break;
                case 251:
                    if (!PlayerPrefs.HasKey(gm.arti_debuff.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_debuff.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_debuff.savename, 1);
                        gm.arti_debuff.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_debuff, gm.Empty_Action);
                    }
                    break;
                case 301:
                    if (!PlayerPrefs.HasKey(gm.arti_atkmult_2.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_atkmult_2.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_atkmult_2.savename, 1);
                        gm.arti_atkmult_2.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_horn, gm.Empty_Action);
                    }
                    break;
                case 351:
                    if (!PlayerPrefs.HasKey(gm.arti_soulmult.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_soulmult.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_soulmult.savename, 1);
                        gm.arti_soulmult.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_soul, gm.Empty_Action);
                    }
                    break;
                case 401:
                    if (!PlayerPrefs.HasKey(gm.arti_bosstime.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_bosstime.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_bosstime.savename, 1);
                        gm.arti_bosstime.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_watch, gm.Empty_Action);
                    }
                    break;
                case 501:
                    if (!PlayerPrefs.HasKey(gm.arti_rpmult.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_rpmult.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_rpmult.savename, 1);
                        gm.arti_rpmult.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_phone, gm.Empty_Action);
                    }
                    break;
                case 601:
                    if (!PlayerPrefs.HasKey(gm.arti_rpatk.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_rpatk.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_rpatk.savename, 1);
                        gm.arti_rpatk.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_sword, gm.Empty_Action);
                    }
                    break;
                case 701:
                    if (!PlayerPrefs.HasKey(gm.arti_stage_skip.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_stage_skip.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_stage_skip.savename, 1);
                        gm.arti_stage_skip.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_stage_skip, gm.Empty_Action);
                    }
                    break;
                case 801:
                    if (!PlayerPrefs.HasKey(gm.arti_atkmult_3.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_atkmult_3.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_atkmult_3.savename, 1);
                        gm.arti_atkmult_3.Get_Arti();
                        gm.dm.Start_Event(gm.ep.dialog_arti_atkmult_3, gm.Empty_Action);
                    }
                    break;
                // These two milestones have no lock-key check and no dialog, so Get_Arti runs each
                // time the stage is set to 901 or 1001.
                case 901:
                    gm.arti_stage_jump.Get_Arti();
                    break;
                case 1001:
                    gm.arti_rpmult_2.Get_Arti();
                    break;
            }
        }
    }

    public int highest_lv;

    private int spawn_loop_save;

    private bool _spawn_loop;
    /// <summary>
    /// Turning the loop off saves 0. Turning it on in field mode shows the call-boss button, shows
    /// the training label, resets the kill count and saves 1. In other modes, turning it on only
    /// hides the button and saves nothing.
    /// </summary>
    public bool spawn_loop
    {
        get
        {
            return _spawn_loop;
        }
        set
        {
            // The backing field is written first so that the kill_count assignment below sees the
            // loop as on. That keeps it from overwriting the training label with "1 / 10".
            _spawn_loop = value;

            if (!spawn_loop)
            {
                PlayerPrefs.SetInt("spawn_loop", 0);
            }
            else
            {
                switch(gt)
                {
                    case game_type.field:
                        btn_call_boss.SetActive(true);
                        txt_killcount.text = gm.lm.training;
                        kill_count = 0;
                        PlayerPrefs.SetInt("spawn_loop", 1);
                        break;
                    default:
                        btn_call_boss.SetActive(false);
                        break;
                }
            }

            gm.mm.Refresh_Sleep_Stage();
        }
    }

    /// <summary>
    /// Forces a boss in field mode. kill_count is set to 9 while the loop may still be on, so that
    /// write may not be saved; the loop is then turned off and the current mob's HP is zeroed. If
    /// that leads to Mob_Dead, the field branch raises the count to 10 (a +2 skip also clamps to
    /// 10), and the following Refresh spawns the boss.
    /// </summary>
    public void Make_Boss()
    {
        kill_count = 9;
        btn_call_boss.SetActive(false);
        spawn_loop = false;
        mob.hp = new BigInteger(0);
    }

    public GameObject btn_call_boss;
    public GameObject obj_ready;

    public string str_world_name;
    public Text txt_stage;
    public int world;

    /// <summary>
    /// Working total for Count_Mob_Hp_Debuff. It is shared by every spawn and is reset at the start
    /// of each call.
    /// </summary>
    BigInteger debuff_hp;

    public Monster mob;

    /// <summary>
    /// Check_Keeper_Appear sets these flags and Refresh reads them to choose the boss name label.
    /// The shadow flag marks the random-ranker variant.
    /// </summary>
    bool isRanker;
    bool isRankerShadow;

    public world_mob_list rp_dun_mob_list;
    public world_mob_list rift_mob_list;
    public world_mob_list bounty_mob_list;
    public world_mob_list jewel_mob_list;
    public world_mob_list pet_fire_mob_list;
    public world_mob_list pet_water_mob_list;
    public world_mob_list pet_earth_mob_list;

    /// <summary>
    /// Per-world model lists. Set_Mob_Info indexes them with world, so world must stay inside this
    /// array.
    /// </summary>
    public world_mob_list[] wml;

    public mob_list current_mob;

    /// <summary>
    /// Makes sure the rift clear reward is paid once. After it is set, Mob_Dead stops spawning rift
    /// monsters.
    /// </summary>
    public bool get_rift_reward = false;

    /// <summary>
    /// gm must be assigned before Load, because Load and the property setters call through it.
    /// monster_lv_max must also be set first; while it is still 0, the monster_lv clamp would force
    /// every loaded stage to 0.
    /// </summary>
    private void Awake()
    {
        gm = GameManager.instance;

        monster_lv_max = 30000;
        // The rp dungeon cap is derived from the field cap, giving 29900 when the field cap is
        // 30000.
        gm.rp_dun_mgr.rp_dun_max_lv = monster_lv_max - 100;

        Load();
        keeper = new Keeper(Window_Chat_Monster);

    }

    public Image img_cover;
    /// <summary>
    /// Used by PlaySoundEffectDead. b holds the last clip index between calls so the same death
    /// sound is not played twice in a row.
    /// </summary>
    private int a, b, c;
    /// <summary>
    /// Cleared at the start of each field kill, then set by CheckWorldThemeChange when the cleared
    /// stage ends a theme block.
    /// </summary>
    public bool change_world = false;

    /// <summary>
    /// The order matters. monster_lv is restored first because Count_World derives world from it.
    /// kill_count is restored while spawn_loop is still false, so the label is written. Restoring
    /// spawn_loop through its property can then reset kill_count again.
    /// </summary>
    public void Load()
    {
        monster_lv = 0;
        if (PlayerPrefs.HasKey(currentStage_savename))
        {
            monster_lv = PlayerPrefs.GetInt(currentStage_savename);
        }
        else
        {
            // When the key is missing, 0 is written and read back so the key exists before Refresh
            // reads it directly.
            PlayerPrefs.SetInt(currentStage_savename, 0);
            monster_lv = PlayerPrefs.GetInt(currentStage_savename);
        }
        Count_World();

        if (PlayerPrefs.HasKey("kill_count"))
        {
            kill_count = PlayerPrefs.GetInt("kill_count");
            txt_killcount.text = string.Format("{0} / 10", kill_count);
        }
        else
        {
            // First run: the count starts at 1, which is also the clamp minimum.
            PlayerPrefs.SetInt("kill_count", 1);
            kill_count = PlayerPrefs.GetInt("kill_count");
        }

        if (PlayerPrefs.HasKey("spawn_loop"))
        {
            spawn_loop_save = PlayerPrefs.GetInt("spawn_loop");
        }
        else
        {
            PlayerPrefs.SetInt("spawn_loop", 0);
            spawn_loop_save = PlayerPrefs.GetInt("spawn_loop");
        }

        // Going through the property re-runs its side effects. In field mode, a saved 1 turns the
        // boss button back on and resets kill_count to 1.
        if (spawn_loop_save == 1)
        {
            spawn_loop = true;
        }
        else
        {
            spawn_loop = false;
        }

        // When the key is missing, highest_lv keeps whatever value the field already had, and only
        // the pref is created.
        if (PlayerPrefs.HasKey(highestStage_savename))
        {
            highest_lv = PlayerPrefs.GetInt(highestStage_savename);
        }
        else
        {
            PlayerPrefs.SetInt(highestStage_savename, 0);
        }
        gm.info.info_highest_stage.text = string.Format("{0}", highest_lv);
    }

    void Start()
    {
        Setting();
    }

    /// <summary>
    /// Makes the first spawn for the current mode using the player's shared mob reference. Field,
    /// town and the Dungeon_Battle_Start modes enter battle at once. Rift and bounty hunt enter
    /// battle only after the countdown coroutine finishes.
    /// </summary>
    public void Setting()
    {
        mob = Player.instace.mob;
        switch (gt)
        {
            case game_type.field:
                Refresh();
                Player.instace.ps = player_state.battle;
                break;
            case game_type.raid:
                gm.raid.Refresh_Raid_Monster();
                break;
            case game_type.rift:
                // The rift stage is loaded before Refresh_Rift because that method uses it for
                // both the level label and the HP table row.
                gm.rift_mgr.rift_stage = PlayerPrefs.GetInt(gm.rift_mgr.rift_stage_savename);
                txt_stage.text = string.Format(gm.lm.rift + " {0}", gm.rift_mgr.rift_stage);
                txt_killcount.text = string.Format("{0} / {1}", rift_kill_count, gm.rift_mgr.clear_num);
                Refresh_Rift();
                StartCoroutine(Cor_Dungeon_Countdown(gm.rift_mgr.Start_Rift_Timer));
                break;
            case game_type.pvp:
                Refresh();
                break;
            case game_type.rp_dungeon:
                txt_stage.text = gm.lm.cave_of_essence;
                gm.rp_dun_mgr.rp_dun_kill_count = 0;
                gm.rp_dun_mgr.rewarded = false;
                gm.rp_dun_mgr.img_time_gauge.fillAmount = 0;
                Dungeon_Battle_Start(Refresh_rp_dungeon);
                break;
            case game_type.bounty_hunt:
                txt_killcount.text = "0 / 1";
                Refresh_Bounty_Hunt();
                txt_stage.text = mob.mob_name + " " + gm.lm.nest;
                StartCoroutine(Cor_Dungeon_Countdown(gm.bhm.Bounty_Timer_Start));
                break;
            case game_type.jewel_dungeon:
                txt_stage.text = gm.lm.ulti_stone_mine;
                txt_killcount.gameObject.SetActive(false);
                Dungeon_Battle_Start(Refresh_Jewel_Dungeon);
                break;
            case game_type.pet_dungeon:
                txt_stage.text = gm.lm.elemental_rift;
                txt_killcount.gameObject.SetActive(false);
                gm.pet_dun.Setting();
                Dungeon_Battle_Start(Refresh_Pet_Dungeon);
                break;
            case game_type.food_dungeon:
                // world is first parsed from the background manager's current world and then
                // replaced by a random one. int.Parse throws if that string is not a whole number.
                world = int.Parse(gm.bm.current_world);
                gm.food_mgr.kill_count = 0;
                txt_killcount.text = string.Format("{0} / 10", gm.food_mgr.kill_count);
                // Shows the remaining entries as 10 minus the enter count. For example, 3 entries
                // used shows 7 / 10.
                txt_stage.text = string.Format(gm.lm.remain_enter_count + "{0} / 10", GHOST_RANKER_SHOW_PERCENT - gm.food_mgr.dungeon_enter_count);
                // The integer Random.Range excludes its upper bound, so this picks 0 through
                // world_name.Length - 1. The same value is stored as the background's world and
                // used for Set_Mob_Info.
                int temp_int = Random.Range(0, gm.sm.world_name.Length);
                gm.bm.current_world = temp_int.ToString();
                world = temp_int;
                Dungeon_Battle_Start(Refresh_Food_Dungeon);
                break;
            case game_type.town:
                RefreshTownMonster();
                Player.instace.ps = player_state.battle;
                break;
            case game_type.tower:
                TowerDungeonManager.instance.DungeonSetting();
                TowerDungeonManager.instance.ReadyAndStart();
                break;
        }

    }

    /// <summary>
    /// Runs the given refresh to spawn a monster, then sets the player to battle in the same frame,
    /// without the ready countdown.
    /// </summary>
    public void Dungeon_Battle_Start(UnityEngine.Events.UnityAction action)
    {
        action();
        Player.instace.ps = player_state.battle;
    }

    /// <summary>
    /// Shows the ready banner for 2 seconds scaled by time_mult. It then starts the mode's timer,
    /// enters battle and hides the banner, so the timer never runs during the banner.
    /// </summary>
    private IEnumerator Cor_Dungeon_Countdown(UnityEngine.Events.UnityAction timer_action)
    {
        obj_ready.SetActive(true);
        yield return new WaitForSeconds(2f * gm.time_mult);
        timer_action();
        Player.instace.ps = player_state.battle;
        obj_ready.SetActive(false);
    }

    /// <summary>
    /// Field mode only. Maps the stage to a world index and redraws the stage label.
    /// </summary>
    public void Count_World()
    {
        if (gt == game_type.field)
        {
            // Integer division gives stages 1-10 world 0, stages 11-20 world 1, and stage 35 world
            // 3. Stage 0 gives -1/10, which C# truncates to 0.
            world = (monster_lv - 1) / 10;

            // A stage past the end of bossinfo gets a random world. That world is rolled again
            // each time Count_World runs, such as on a theme change.
            if (world >= bossinfo.Length)
            {
                world = UnityEngine.Random.Range(0, bossinfo.Length);
            }

            // These fixed ranges replace the computed world for the ten stages ending at 150, 200,
            // 250, 300 and 400.
            if (monster_lv >= 141 && monster_lv <= 150)
            {
                world = 4;
            }
            if (monster_lv >= 191 && monster_lv <= 200)
            {
                world = 0;
            }
            if (monster_lv >= 241 && monster_lv <= 250)
            {
                world = 8;
            }
            if (monster_lv >= 291 && monster_lv <= 300)
            {
                world = 7;
            }
            if (monster_lv >= 391 && monster_lv <= 400)
            {
                world = 1;
            }
            gm.Language_Changer(gm.ep.ld_map_field_name, world, ref str_world_name);
            txt_stage.text = string.Format(gm.lm.stage + " {0} {1}", monster_lv, str_world_name);
        }
    }


    /// <summary>
    /// Spawns a field or pvp monster. The tenth kill produces a boss, and other kills produce a
    /// regular monster. mob.lv comes from the saved stage and selects the row of the monster data
    /// table for HP and soul drop.
    /// </summary>
    public void Refresh()
    {
        Player.instace.wait_mob.god = true;
        mob.lv = PlayerPrefs.GetInt(currentStage_savename);
        gm.player.encount = false;

        // This base soul drop is multiplied later for bosses. A base of 100 becomes 5000 on a
        // stage that is a multiple of 10 and 2000 on any other boss.
        mob.drop_soul = new BigInteger(GameManager.instance.ep.list_zip_data_monster[mob.lv].drop_soul);

        if (kill_count == GHOST_RANKER_SHOW_PERCENT)
        {
            mob.img.transform.localScale = new Vector3(15f, 15f, 1f);

            // The lv > 0 test keeps stage 0, where 0 % 10 is also 0, out of the world-boss branch.
            if (monster_lv % 10 == 0 && monster_lv > 0)
            {
                mob.hp_origin = new BigInteger(GameManager.instance.ep.list_zip_data_monster[mob.lv].hp_boss);
                mob.hp = mob.hp_origin;
                mob.drop_soul = mob.drop_soul * new BigInteger(50);

                // The world boss model and name come from bossinfo at the world that Count_World
                // computed.
                current_mob = bossinfo[world].mob_kind;
                mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                mob.mob_name = bossinfo[world].mob_name;
                mob.is_boss = true;
                mob.named = true;

                // At these exact stages a named boss replaces the bossinfo model and name and uses
                // its own scale.
                switch (monster_lv)
                {
                    case 200:
                        current_mob = mob_list.dragon_red;
                        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                        mob.mob_name = gm.lm.named_mob_name[0];

                        mob.img.transform.localScale = new Vector3(10.5f, 10.5f, 1f);
                        break;
                    case 250:
                        current_mob = mob_list.king_skull;
                        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                        mob.mob_name = gm.lm.named_mob_name[1];

                        mob.img.transform.localScale = new Vector3(10.5f, 10.5f, 1f);
                        break;
                    case 300:
                        current_mob = mob_list.dragon_black;
                        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                        mob.mob_name = gm.lm.named_mob_name[2];

                        mob.img.transform.localScale = new Vector3(10.5f, 10.5f, 1f);
                        break;
                    case 400:
                        current_mob = mob_list.time_keeper;
                        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                        mob.mob_name = gm.lm.named_mob_name[3];

                        mob.img.transform.localScale = new Vector3(10f, 10f, 1f);
                        break;
                    case 500:
                        current_mob = mob_list.hunter;
                        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                        mob.mob_name = gm.lm.named_mob_name[4];

                        mob.img.transform.localScale = new Vector3(6f, 6f, 1f);
                        break;
                    case 600:
                        current_mob = mob_list.rp_golem;
                        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                        mob.mob_name = gm.lm.named_mob_name[5];

                        mob.img.transform.localScale = new Vector3(8f, 8f, 1f);
                        break;
                }
            }
            else
            {
                // Outside the Windows editor, a boss within 100 stages of the record starts the
                // rank data download if it has not finished. For example, with a record of 500
                // this applies from stage 400 on, so the keeper check can use the data later.
                int clearStageLevel = PlayerPrefs.GetInt(currentStage_savename);
                if(Application.platform != RuntimePlatform.WindowsEditor &&
                    clearStageLevel >= PlayerPrefs.GetInt(highestStage_savename) - 100 &&
                    !gm.rank_mgr.IsDownloadedRankData)
                {
                    gm.rank_mgr.DownloadRankData();
                }

                mob.hp_origin = new BigInteger(GameManager.instance.ep.list_zip_data_monster[mob.lv].hp_boss);
                mob.hp = mob.hp_origin;
                mob.drop_soul = mob.drop_soul * new BigInteger(20);

                Set_Mob_Info();

                mob.is_boss = true;
            }

            // Runs for both kinds of boss and may swap the boss for a keeper disguise. The result
            // feeds the name label below.
            if(Application.platform != RuntimePlatform.WindowsEditor)
            {
                //キーパー管理
                Check_Keeper_Appear();
            }

        }
        else
        {
            mob.hp_origin = new BigInteger(GameManager.instance.ep.list_zip_data_monster[mob.lv].hp);
            mob.hp = mob.hp_origin;
            mob.txt_boss_time.gameObject.SetActive(false);

            Set_Mob_Info();

            mob.img.transform.localScale = new Vector3(10f, 10f, 1f);
        }

        if (mob.is_boss)
        {
            mob.txt_name.text = string.Format("Lv{0} " + gm.lm.boss + " " + mob.mob_name, mob.lv);

            // Ranker disguises replace the generic boss word with an entry from ld_global_info,
            // and the shadow variant uses a different entry.
            if (isRanker)
            {
                if (isRankerShadow)
                {
                    mob.txt_name.text = string.Format("Lv{0} " + gm.LanguageChanger_v2(gm.ep.ld_global_info, 169) + " " + mob.mob_name, mob.lv);
                }
                else
                {
                    mob.txt_name.text = string.Format("Lv{0} " + gm.LanguageChanger_v2(gm.ep.ld_global_info, 170) + " " + mob.mob_name, mob.lv);
                }
            }
        }
        else
        {
            mob.txt_name.text = string.Format("Lv{0} " + mob.mob_name, mob.lv);
        }

        // The debuff is applied to hp_origin, and hp is then reset to match. Any hp value assigned
        // earlier in this method is overwritten here.
        Count_Mob_Hp_Debuff();
        mob.hp = mob.hp_origin;
    }

    /// <summary>
    /// Spawns a rift monster. Mob_Dead increments rift_kill_count before calling here, so with
    /// clear_num 10 the monster that appears once 9 kills have been counted is the master, using
    /// the boss HP row and a larger scale. All other rift monsters are keepers.
    /// </summary>
    public void Refresh_Rift()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.lv = gm.rift_mgr.rift_stage;
        if (rift_kill_count == gm.rift_mgr.clear_num - 1)
        {
            mob.txt_name.text = string.Format("Lv{0} " + gm.lm.rift_master, mob.lv);
            mob.hp_origin = new BigInteger(gm.ep.list_zip_data_monster[gm.rift_mgr.rift_stage].rift_boss_hp);
            mob.img.transform.localScale = new Vector3(17f, 17f, 1f);
        }
        else
        {
            mob.txt_name.text = string.Format("Lv{0} " + gm.lm.rift_keeper, mob.lv);
            mob.hp_origin = new BigInteger(gm.ep.list_zip_data_monster[gm.rift_mgr.rift_stage].rift_mob_hp);
            mob.img.transform.localScale = new Vector3(10f, 10f, 1f);
        }

        current_mob = rift_mob_list.mob[UnityEngine.Random.Range(0, rift_mob_list.mob.Length)];
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);

        Count_Mob_Hp_Debuff();
        mob.hp = mob.hp_origin;
    }

    /// <summary>
    /// Spawns an rp dungeon monster with 500 to 1499 HP, because the integer Random.Range excludes
    /// 1500. No HP debuff is applied. The monster spawned once the kill count reaches 9 is drawn
    /// larger.
    /// </summary>
    public void Refresh_rp_dungeon()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.hp_origin = new BigInteger(UnityEngine.Random.Range(500, 1500));
        mob.hp = mob.hp_origin;

        current_mob = rp_dun_mob_list.mob[UnityEngine.Random.Range(0, rp_dun_mob_list.mob.Length)];
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
        mob.txt_name.text = mob_data.current_mob_name;

        if (gm.rp_dun_mgr.rp_dun_kill_count == 9)
        {
            mob.img.transform.localScale = new Vector3(9f, 9f, 1f);
        }
        else
        {
            mob.img.transform.localScale = new Vector3(6f, 6f, 1f);
        }
    }

    /// <summary>
    /// Model and scale are indexed by bhm.current_lv. HP comes from the level saved in prefs, and
    /// the monster's remaining HP is restored from a saved string, so damage carries over between
    /// visits.
    /// </summary>
    public void Refresh_Bounty_Hunt()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        current_mob = bounty_mob_list.mob[gm.bhm.current_lv];
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
        mob.txt_name.text = mob_data.current_mob_name;
        mob.img.transform.localScale = gm.bhm.mob_size[gm.bhm.current_lv];

        mob.hp_origin = new BigInteger(gm.ep.data_bounty[PlayerPrefs.GetInt(gm.bhm.current_lv_savename)].bounty_mob_hp);
        Count_Mob_Hp_Debuff();
        mob.hp = new BigInteger(PlayerPrefs.GetString(gm.bhm.bounty[PlayerPrefs.GetInt(gm.bhm.current_lv_savename)].mob_hp_savename));
        // The cap is needed because hp_origin was reduced by the debuff after the save. For
        // example, a saved 1000 against a debuffed origin of 900 starts at 900.
        if (mob.hp > mob.hp_origin)
        {
            mob.hp = mob.hp_origin;
        }
    }

    public void Refresh_Jewel_Dungeon()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.hp_origin = new BigInteger(UnityEngine.Random.Range(500, 1500));
        mob.hp = mob.hp_origin;

        // The roll covers only the first three entries of the jewel list, whatever its length.
        current_mob = jewel_mob_list.mob[UnityEngine.Random.Range(0, 3)];
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
        mob.txt_name.text = mob_data.current_mob_name;

        mob.img.transform.localScale = new Vector3(9f, 9f, 1f);
    }

    /// <summary>
    /// Spawns a pet dungeon monster with 150 to 399 HP, using the element list chosen by
    /// current_dungeon. Any value other than 0, 1 or 2 leaves current_mob as it was.
    /// </summary>
    public void Refresh_Pet_Dungeon()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.hp_origin = new BigInteger(UnityEngine.Random.Range(150, 400));
        mob.hp = mob.hp_origin;

        switch (gm.pet_dun.current_dungeon)
        {
            case 0:
                current_mob = pet_fire_mob_list.mob[UnityEngine.Random.Range(0, pet_fire_mob_list.mob.Length)];
                break;
            case 1:
                current_mob = pet_water_mob_list.mob[UnityEngine.Random.Range(0, pet_water_mob_list.mob.Length)];
                break;
            case 2:
                current_mob = pet_earth_mob_list.mob[UnityEngine.Random.Range(0, pet_earth_mob_list.mob.Length)];
                break;
        }
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
        mob.txt_name.text = mob_data.current_mob_name;

        // The integer Random.Range gives a uniform scale from 11 to 16.
        int temp_random = UnityEngine.Random.Range(11, 17);
        mob.img.transform.localScale = new Vector3(temp_random, temp_random, 1f);
    }

    /// <summary>
    /// Spawns a food dungeon monster with 100 to 299 HP. Its model comes from the random world
    /// chosen in Setting.
    /// </summary>
    public void Refresh_Food_Dungeon()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.hp_origin = new BigInteger(UnityEngine.Random.Range(100, 300));
        mob.hp = mob.hp_origin;
        Set_Mob_Info();
        mob.txt_name.text = mob_data.current_mob_name;

        int temp_random = UnityEngine.Random.Range(11, 17);
        mob.img.transform.localScale = new Vector3(temp_random, temp_random, 1f);
    }

    /// <summary>
    /// The town monster's HP is taken from a fixed entry of gm.nc.NUM_K, and no debuff is applied.
    /// </summary>
    public void RefreshTownMonster()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.hp_origin = gm.nc.NUM_K[25].number;
        mob.hp = mob.hp_origin;
        Set_Mob_Info();
        mob.txt_name.text = mob_data.current_mob_name;

        int temp_random = UnityEngine.Random.Range(11, 17);
        mob.img.transform.localScale = new Vector3(temp_random, temp_random, 1f);
    }
    /// <summary>
    /// The tower monster's HP comes from TowerDungeonManager and is debuffed before hp is copied.
    /// The name comes from a fixed entry of ld_mob_name. Scale depends on the model, with 5 as the
    /// fallback.
    /// </summary>
    public void RefreshTowerDungeonMonster()
    {
        Player.instace.wait_mob.god = true;
        gm.player.encount = false;

        mob.hp_origin = TowerDungeonManager.instance.CurMonsterHp();
        Count_Mob_Hp_Debuff();

        mob.hp = mob.hp_origin;

        current_mob = TowerDungeonManager.instance.towerDungeonMonsters[UnityEngine.Random.Range(0, TowerDungeonManager.instance.towerDungeonMonsters.Length)];
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
        mob.txt_name.text = gm.LanguageChanger_v2(gm.ep.ld_mob_name, 73);

        int temp_random = 5;
        switch (current_mob)
        {
            case mob_list.mimic_rp:
                temp_random = 4;
                break;
            case mob_list.angel:
                temp_random = 5;
                break;
            case mob_list.towerGuard:
                temp_random = 7;
                break;
        }

        mob.img.transform.localScale = new Vector3(temp_random, temp_random, 1f);
    }


    /// <summary>
    /// Adds up HP cuts from the debuff artifact level, the player's HP-decrease stat, a global perk
    /// and the validated stat increment, then subtracts the total from hp_origin. Every cut is
    /// computed from the unreduced hp_origin, so the cuts add together rather than compound.
    /// </summary>
    void Count_Mob_Hp_Debuff()
    {
        debuff_hp = new BigInteger("0");

        if (gm.arti_debuff.lv > 0)
        {
            // Percent_Counter leaves its result in gm.nc.percent_answer, so each call must be read
            // right away, before the next call overwrites it.
            gm.nc.Percent_Counter(mob.hp_origin, 1, gm.arti_debuff.lv);
            debuff_hp = debuff_hp + gm.nc.percent_answer;
        }

        if (gm.pm.stat_mob_hp_decrease > 0)
        {
            gm.nc.Percent_Counter(mob.hp_origin, 1, (int)gm.pm.stat_mob_hp_decrease);
            debuff_hp = debuff_hp + gm.nc.percent_answer;
        }

        if (gm.perkSuperMgr.IsPerkActive(EPerkType.Global, 2))
        {
            gm.nc.Percent_Counter(mob.hp_origin, 1, gm.perkSuperMgr.GetAmount<int>(EPerkType.Global, 2));
            debuff_hp = debuff_hp + gm.nc.percent_answer;
        }

        debuff_hp += StatValidater.Instance.GetValidatedIncrement(StatType.Field_Mob_Hp_Decrease, mob.hp_origin);

        mob.hp_origin = mob.hp_origin - debuff_hp;
    }

    /// <summary>
    /// Picks a random model from the current world's list and applies it to the mob's animator.
    /// </summary>
    void Set_Mob_Info()
    {
        current_mob = wml[world].mob[UnityEngine.Random.Range(0, wml[world].mob.Length)];
        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
    }

    /// <summary>
    /// Tests the stage being cleared, before it is incremented. At stage 1000 or below, 990 and
    /// 1000 set the flag. Above 1000, only multiples of 100 such as 1100 do, so 1050 does not.
    /// </summary>
    void CheckWorldThemeChange()
    {
        if (monster_lv > 0)
        {
            if (monster_lv > WORLD_CHANGE_STANDARD)
            {
                if (monster_lv % WORLD_CHANGE_GAP_AFTER_STANDARD == 0)
                {
                    change_world = true;
                }
            }
            else
            {
                if (monster_lv % WORLD_CHANGE_GAP_BEFORE_STANDARD == 0)
                {
                    change_world = true;
                }
            }
        }
    }
    /// <summary>
    /// Post-kill handling for each mode: counters, rewards, stage advance and the next spawn. After
    /// the switch, every mode updates the daily-quest, quest and total kill counts, plays a death
    /// sound and hides the monster info panel.
    /// </summary>
    public void Mob_Dead()
    {
        switch (gt)
        {
            case game_type.field:
                change_world = false;

                // Kill counts advance only while the training loop is off. A successful skip roll
                // counts double, so 8 goes to 10 and the next spawn is the boss.
                if (spawn_loop == false)
                {
                    float success_lotto_int = Random.Range(0f, 100f);
                    gm.Count_Monster_Skip_Chance();

                    // 몹 스킵 성공 시
                    if (success_lotto_int <= gm.monster_skip_chance)
                    {
                        // 몹 2마리 처치로 간주
                        kill_count += 2;
                    }
                    else
                    {
                        kill_count++;
                    }
                }


                // Reads the monster that just died. The stage advances only when it was a boss.
                if (Player.instace.mob.is_boss)
                {
                    // The keeper disguise is removed and the boss view is shown again, ready for
                    // the next spawn.
                    if(keeper.IsActive)
                    {
                        keeper.Hide();

                        // Mobボスは元の状態に戻ってる前提
                        Player.instace.mob.Show();
                    }

                    gm.perkSuperMgr.Add_exp();

                    if (highest_lv >= 750)
                    {
                        // The integer overload returns 0 to 99, so 50 of those 100 values pass the
                        // test below.
                        float success_percent = Random.Range(0, 100);
                        if (success_percent >= 50f)
                        {
                            gm.exp += 100;
                            gm.Effect_Get_Item("exp");
                        }
                    }

                    // This check has to come before the increment, because it tests the stage
                    // being left.
                    CheckWorldThemeChange();

                    monster_lv++;
                    // A jump is only possible while the new stage is at least two below the
                    // record, so with a record of 100, stage 97 can jump to 98 and 98 cannot jump.
                    // A jump therefore never creates a new record.
                    if ((monster_lv < highest_lv - 1) && (gm.stage_jump_chance > 0f))
                    {
                        // The roll is a float in 0..100, so a fractional jump chance counts as it is.
                        float success_jump_chance = Random.Range(0f, 100f);

                        if (success_jump_chance < gm.stage_jump_chance)
                        {
                            // The skipped stage is tested too, so a jump across a theme boundary
                            // still sets change_world.
                            CheckWorldThemeChange();
                            monster_lv++;

                            GameEventDetector.Instance.OnEventInvoke(GameEventType.OnStageJump);
                        }
                    }

                    // Saved before the Refresh below, which reads this key for mob.lv.
                    PlayerPrefs.SetInt(currentStage_savename, monster_lv);

                    gm.info.total_boss_kill++;
                    gm.info.total_stage++;

                    gm.daily_quest.count[(int)daily_quest.stage_clear]++;
                    gm.qc.Add_Clear_Stage_Count();

                    gm.daily_quest.count[(int)daily_quest.boss_kill]++;
                    gm.qc.Add_Boss_Kill_Count();

                    // After a boss the count starts again at 1.
                    kill_count = 1;

                    // Only a new record gets here. For example, clearing into 301 with a record of
                    // 300 logs the event user_stage_renew_301 because 300 % 100 is 0, and it also
                    // runs the crown reward check because 300 % 10 is 0.
                    if (monster_lv > highest_lv)
                    {
                        highest_lv = monster_lv;

                        PlayerPrefs.SetInt(highestStage_savename, highest_lv);
                        gm.info.info_highest_stage.text = string.Format("{0}", highest_lv);

                        if (gm.qc.win_quest.activeSelf)
                        {
                            gm.qc.Open_Window();
                        }

                        if ((monster_lv - 1) % 100 == 0)
                        {
                            FirebaseAnalytics.LogEvent("user_stage_renew_" + monster_lv);
                        }

                        // 왕관보상 체크
                        if ((monster_lv - 1) % GHOST_RANKER_SHOW_PERCENT == 0)
                        {
                            gm.king_reward.CheckKingsReward();
                        }

                        UnlockContents.instance.CheckUnlockContents(monster_lv);
                    }

                    // On a theme change, the cover is shown and the world is recalculated first.
                    // The background is loaded once the cover is fully opaque, and then the cover
                    // fades out. Otherwise only the stage label is redrawn.
                    if (change_world)
                    {
                        gm.mm.win_rebirth.SetActive(false);
                        img_cover.gameObject.SetActive(true);
                        Count_World();
                        StartCoroutine(Cor_Cover_On(gm.bm.Load_Background));
                    }
                    else
                    {
                        gm.Language_Changer(gm.ep.ld_map_field_name, world, ref str_world_name);
                        txt_stage.text = string.Format(gm.lm.stage + " {0} {1}", monster_lv, str_world_name);
                    }


                }
                // This runs for every field kill, boss or not. The waiting monster becomes the
                // current mob and is respawned.
                gm.sm.mob = Player.instace.wait_mob;
                gm.sm.Refresh();

                // Soul is added per kill only while no rebirth is active.
                if (!gm.rebirth_mgr.rebirth_active)
                {
                    gm.Count_Drop_Soul();
                    gm.soul = gm.soul + gm.drop_soul;
                }

                gm.rebirth_mgr.RefreshInfo();
                break;
            case game_type.rift:
                // The count is clamped at clear_num, so the clear test below passes on the final
                // kill and on any kill after it. get_rift_reward is what stops the reward from
                // being paid twice.
                rift_kill_count++;
                if (rift_kill_count >= gm.rift_mgr.clear_num && get_rift_reward == false)
                {
                    gm.dungeon_mgr.CloseExitWindow();

                    gm.rift_mgr.Stop_Timer();
                    gm.Effect_Get_Item("rfp");
                    gm.rift_mgr.win_rift_clear.SetActive(true);
                    gm.rift_mgr.txt_rift_stage_clear.text = string.Format("- {0} -", gm.rift_mgr.rift_stage);
                    // The reward is 5 plus the rift stage, so stage 12 pays 17. The same value is
                    // added to rfp on the next line.
                    gm.rift_mgr.txt_rift_reward.text = string.Format("+{0:N0}", 5 + gm.rift_mgr.rift_stage);
                    gm.rift_mgr.rfp = gm.rift_mgr.rfp + 5 + gm.rift_mgr.rift_stage;

                    gm.qc.Add_Dungeon_Count();
                    gm.qc.Add_Boss_Kill_Count();

                    gm.info.totalDungeonClear++;

                    gm.player.ps = player_state.idle;

                    mob.obj_monster_info.SetActive(false);
                    gm.rift_mgr.btn_rift_exit.SetActive(false);
                    gm.dungeon_over = true;

                    // The rift record is only written when the cleared stage beats the stored
                    // highest_rift_stage.
                    if (gm.rift_mgr.rift_stage > gm.rift_mgr.highest_rift_stage)
                    {
                        PlayerPrefs.SetInt(gm.rift_mgr.highest_rift_stage_savename, gm.rift_mgr.rift_stage);
                    }

                    if (gm.rift_mgr.rift_stage >= gm.rift_mgr.rift_stage_max)
                    {
                        gm.rift_mgr.btn_next_stage.SetActive(false);
                    }

                    get_rift_reward = true;

                    // With dungeon loop on, the rift is entered again while tickets remain. With
                    // no tickets, it goes back to the main screen only if auto exit is on.
                    if (gm.dungeon_mgr.dungeon_loop)
                    {
                        if (gm.rift_mgr.rift_ticket > 0)
                        {
                            gm.dungeon_mgr.Wait_And_Enter(gm.rift_mgr.Enter_Rift_Dungeon);
                        }
                        else
                        {
                            if (gm.dungeon_mgr.auto_exit)
                            {
                                gm.dungeon_mgr.Wait_And_GotoMain(null);
                            }
                        }
                    }
                }

                // Once the reward is paid, no further rift monster spawns.
                if(!get_rift_reward)
                {
                    gm.sm.mob = Player.instace.wait_mob;
                    gm.sm.Refresh_Rift();
                }
                break;
            case game_type.rp_dungeon:
                // Reward_Check decides whether the run is over, and a new monster spawns only
                // while rewarded is false.
                gm.rp_dun_mgr.rp_dun_kill_count++;
                gm.rp_dun_mgr.Reward_Check();

                if (!gm.rp_dun_mgr.rewarded)
                {
                    mob = Player.instace.wait_mob;
                    Refresh_rp_dungeon();
                }
                break;
            case game_type.bounty_hunt:
                gm.bhm.Bounty_Target_Kill();
                break;
            case game_type.jewel_dungeon:
                // Each kill adds 0.1 to the jewel gauge, so ten kills make a full gauge. The pet
                // dungeon below adds 0.05, which takes twenty kills.
                gm.jd.img_gauge.fillAmount = gm.jd.img_gauge.fillAmount + 0.1f;
                gm.jd.Get_Reward();

                if (!gm.jd.rewarded)
                {
                    mob = Player.instace.wait_mob;
                    Refresh_Jewel_Dungeon();
                }
                break;
            case game_type.pet_dungeon:
                gm.pet_dun.img_gauge.fillAmount = gm.pet_dun.img_gauge.fillAmount + 0.05f;
                gm.pet_dun.Get_Reward();

                if (!gm.pet_dun.rewarded)
                {
                    mob = Player.instace.wait_mob;
                    Refresh_Pet_Dungeon();
                }
                break;
            case game_type.food_dungeon:
                gm.food_mgr.kill_count++;
                txt_killcount.text = string.Format("{0} / 10", gm.food_mgr.kill_count);
                gm.food_mgr.Get_Drop_Reward();

                if (!gm.food_mgr.is_rewarded)
                {
                    // Below 10 kills the next monster spawns. At 10 the clear reward is paid
                    // instead.
                    if (gm.food_mgr.kill_count < GHOST_RANKER_SHOW_PERCENT)
                    {
                        mob = Player.instace.wait_mob;
                        Refresh_Food_Dungeon();
                    }
                    else
                    {
                        gm.food_mgr.Get_Clear_Reward();
                    }
                }
                break;

            case game_type.tower:
                // The tower manager counts kills and decides clearing. A new monster spawns only
                // while isRewarded is false.
                TowerDungeonManager.instance.killCount++;
                TowerDungeonManager.instance.CheckDungeonClear();

                if (!TowerDungeonManager.instance.isRewarded)
                {
                    mob = Player.instace.wait_mob;
                    RefreshTowerDungeonMonster();
                }
                break;


        }


        gm.daily_quest.count[(int)daily_quest.mob_kill]++;

        gm.qc.Add_Mob_Kill_Count();

        gm.info.total_mob_kill++;

        PlaySoundEffectDead();

        gm.mob.obj_monster_info.SetActive(false);
    }

    /// <summary>
    /// Picks a death sound index from 0 to 2 that differs from the previous one. On the first call
    /// b is 0, so index 1 or 2 plays. The clip is loaded from Resources as Sounds/Dead_ plus the
    /// index onto the matching gm.as_dead source, so gm.as_dead needs at least three entries.
    /// </summary>
    void PlaySoundEffectDead()
    {
        a = UnityEngine.Random.Range(0, 3);

        while (a == b)
        {
            a = UnityEngine.Random.Range(0, 3);
        }

        if (a != b)
        {
            c = a;
        }

        b = c;

        gm.as_dead[c].clip = (AudioClip)Resources.Load("Sounds/Dead_" + c);
        gm.as_dead[c].Play();
    }

    /// <summary>
    /// Fades the cover to black by adding 0.1 alpha every 0.01 seconds, starting a new coroutine
    /// for each step. From an alpha of 0 this takes roughly ten steps. At full opacity it runs the
    /// callback while the screen is covered, then starts the fade-out.
    /// </summary>
    IEnumerator Cor_Cover_On(System.Action callback)
    {
        img_cover.color = new Color(0f, 0f, 0f, img_cover.color.a + 0.1f);
        yield return new WaitForSeconds(0.01f);
        if (img_cover.color.a >= 1f)
        {
            callback();
            StartCoroutine(Cor_Cover_Off());
        }
        else
        {
            StartCoroutine(Cor_Cover_On(callback));
        }
    }

    /// <summary>
    /// Lowers alpha by 0.1 every 0.05 seconds and deactivates the cover once alpha reaches 0 or
    /// below.
    /// </summary>
    IEnumerator Cor_Cover_Off()
    {
        img_cover.color = new Color(0f, 0f, 0f, img_cover.color.a - 0.1f);
        yield return new WaitForSeconds(0.05f);
        if (img_cover.color.a <= 0f)
        {
            img_cover.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(Cor_Cover_Off());
        }
    }



    /// <summary>
    /// Reports highest_lv as the score to the active social platform, under the leaderboard ID
    /// given in the call. The callback's result does not feed into anything here.
    /// </summary>
    public void RankingCheck()
    {
        Social.Active.ReportScore(gm.sm.highest_lv, "YOUR_LEADERBOARD_ID", (bool success) =>
        {
            success = true;
        });
    }

    public void Add_Kill_Count()
    {
        Debug.Log("KILL++");
    }

    /// <summary>
    /// Counts whole real-time seconds, unaffected by time scale, by starting a fresh coroutine each
    /// second. The newest enumerator is stored so Stop_Dev_Time can halt the chain at whichever
    /// link is currently running.
    /// </summary>
    private IEnumerator Cor_Dev_Timer()
    {
        // Update every 1 seconds
        yield return new WaitForSecondsRealtime(1f);
        dev_time++;
        Cor_Current_Dev_Timer = Cor_Dev_Timer();
        StartCoroutine(Cor_Current_Dev_Timer);
    }

    public float dev_time;
    private IEnumerator Cor_Current_Dev_Timer;

    /// <summary>
    /// Resets the counter to 0 and starts the one-second chain.
    /// </summary>
    public void Start_Dev_Time()
    {
        dev_time = 0;
        Cor_Current_Dev_Timer = Cor_Dev_Timer();
        StartCoroutine(Cor_Current_Dev_Timer);
    }

    public void Stop_Dev_Time()
    {
        if (Cor_Current_Dev_Timer != null)
        {
            StopCoroutine(Cor_Current_Dev_Timer);
        }
    }

    public Coroutine Cor_Keeper_Chat;
    /// <summary>
    /// Waits 0.25 seconds, says the appearance line, then repeats a random line while the keeper
    /// stays active. The first repeat waits 3 seconds and later ones wait 3 to 4 seconds. The loop
    /// ends within one wait after the keeper hides.
    /// </summary>
    public IEnumerator Loop_Keeper_Chat()
    {
        yield return new WaitForSeconds(0.25f);

        keeper.Chat(keeper.appearRandomChat);
        float nextChatDelay = 3f;
        while (keeper.IsActive)
        {
            yield return new WaitForSeconds(nextChatDelay);
            keeper.Chat(keeper.repeatRandomChat);
            nextChatDelay = UnityEngine.Random.Range(3f, 4f);
        }
    }

    /// <summary>
    /// Decides whether the boss appears as a ranked player. The flags are cleared first so an
    /// earlier disguise does not carry over. If rank data is not downloaded yet, it only starts the
    /// download, so disguises can apply from a later boss onward.
    /// </summary>
    void Check_Keeper_Appear()
    {
        isRanker = false;
        isRankerShadow = false;
        int clearStageLevel = PlayerPrefs.GetInt(currentStage_savename);

        if (gm.rank_mgr.IsDownloadedRankData)
        {
            // 최고 스테이지 갱신일 경우
            if (clearStageLevel == PlayerPrefs.GetInt(highestStage_savename))
            {
                // 100위 내에 있을 경우
                if (gm.rank_mgr.curMyRankNum <= 101)
                {
                    // When the player's rank number is 101 or better and the player is on the
                    // record stage, the ranker just above is shown. This happens only if that
                    // ranker's score equals the current stage exactly.
                    Ranker justHigherRanker = gm.rank_mgr.GetJustHigherRanker(clearStageLevel);

                    if (justHigherRanker != null)
                    {
                        Debug.LogWarning("Rank: " + justHigherRanker.rank_num + "/" + justHigherRanker.ranker_name + "/" + justHigherRanker.rank_score);
                    }

                    if ( justHigherRanker != null && clearStageLevel == justHigherRanker.rank_score)
                    {
                        isRanker = true;
                        isRankerShadow = false;

                        // 등장
                        keeper.SetPosition(mob.transform.position);
                        keeper.Show();
                        keeper.SetColor(Color.white);
                        mob.Hide();
                        // The keeper is attached to the mob image and the mob is hidden. mob_name
                        // then takes the keeper's info string, so Refresh's name label shows the
                        // ranker.
                        keeper.Attach(mob.img.gameObject.transform);
                        keeper.Renew(justHigherRanker.ranker_name, justHigherRanker.rankger_costume, "Lv." + justHigherRanker.rank_score);
                        mob.mob_name = keeper.InfoString;
                    }
                }
                else // 100위권 내에 없을 경우, 보스 몹에 확률적으로 최초의 100명으로 변장한 몹이 등장
                {
                    // The integer roll gives 0 to 100, so 11 of the 101 outcomes pass the test.
                    // That chance applies only from stage 1000 on.
                    int randomProbability = UnityEngine.Random.Range(0, 101);
                    if (clearStageLevel >= 1000 && randomProbability <= 10)
                    {
                        Debug.LogWarning("Active keeper Boss");
                        isRanker = true;
                        isRankerShadow = true;

                        Ranker randomRanker = gm.rank_mgr.GetRandomRanker();

                        // 등장
                        keeper.SetPosition(mob.transform.position);
                        keeper.Show();
                        // The shadow variant uses a random ranker and a grey tint, while the
                        // exact-match variant above uses white.
                        keeper.SetColor(new Color(0.75f, 0.75f, 0.75f, 1.0f));
                        mob.Hide();
                        keeper.Attach(mob.img.gameObject.transform);
                        keeper.Renew(randomRanker.ranker_name, randomRanker.rankger_costume, "Lv." + randomRanker.rank_score);
                        mob.mob_name = keeper.InfoString;
                    }
                }
            }
        }
        else
        {
            gm.rank_mgr.DownloadRankData();
            Debug.LogWarning("GetRankerData");
        }
    }
}
