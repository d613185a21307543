/*
 * Drives one family of helper companions, melee or range as chosen by helper_type. Awake reads the
 * shared helper_data CSV and the saved progress into each Helper, and Start equips the saved
 * helper and starts its attack loop. Index 0 of helper is the empty slot: per-helper setup, paging
 * and the info refreshes skip it, and current_helper_num 0 means nothing is equipped. Grade (0 to
 * 10) picks stat rows and unlocks skills, and level (capped at grade × 10) picks inheritance rows;
 * both feed the damage computed in Count_Dmg. The info window works on select_helper, so Open_Info
 * must set it before any Refresh_* page or upgrade button runs.
 */
using DG.Tweening;
using Keiwando.BigInteger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance serves each helper family; GameManager holds a melee and a range instance, and
/// Count_Lv_Atk adds their level attack together.
/// </summary>
public class HelperManager : MonoBehaviour
{
    /// <summary>
    /// Picks the save-key prefixes, CSV column suffixes and resource paths in Setting,
    /// Set_Current_Helper, Open_Info and Refresh_Skill_Page; those switches have branches only for
    /// melee and range.
    /// </summary>
    public Helper_Type helper_type;

    public Helper current_helper;
    /// <summary>
    /// Holds the helper that was equipped before the latest Set_Current_Helper call, so that
    /// helper's skill buffs can be refreshed and its skill stopped.
    /// </summary>
    public Helper void_helper;
    /// <summary>
    /// The helper shown in the info window; Open_Info sets it, and every Refresh_* page and the
    /// upgrade, level-up and unlock actions read it.
    /// </summary>
    public Helper select_helper;
    public Animator ani_helper;

    public GameObject win_info;
    public GameObject eff_skill_base;
    public Color color_helper_dmg;
    public GameObject eff_touch;
    public GameObject eff_slash;
    public GameObject obj_active_skill;
    public Image gauge_skill_cool;
    public Image img_active_skill;
    public GameObject effSpell;
    private string info_img_path;
    public Text txt_name; // 헬퍼 이름
    public Text txt_class; // 헬퍼 직업
    public Text txt_dmg; // 헬퍼 데미지
    public Text txt_crit_dmg; // 헬퍼 치명타 데미지
    public Text txt_crit_chance; // 헬퍼 치명타 확률
    public Text txt_atk_speed; // 헬퍼 공격속도
    public Text txt_current_crit_chance; // 치명타 확률
    public Text txt_current_crit_mult; // 치명타 데미지 배율
    public Text txt_current_atk_speed; // 헬퍼 공격속도
    public Text txt_current_global_passive; // 전역 패시브
    public Text txt_current_skill_cooltime; // 스킬 쿨타임
    public Text txt_current_indie_atk; // 개별 공격력 증가율
    public Text txt_current_max_lv; // 최대 레벨
    public Text txt_next_crit_chance; // 다음 치명타 확률
    public Text txt_next_crit_mult; // 다음 치명타 데미지 배율
    public Text txt_next_atk_speed; // 다음 헬퍼 공격속도
    public Text txt_next_global_passive; // 다음 전역 패시브
    public Text txt_next_skill_cooltime; // 다음 스킬 쿨타임
    public Text txt_next_indie_atk; // 다음 개별 공격력 증가율
    public Text txt_next_max_lv; // 다음 최대 레벨
    public Text txt_current_crit_inherit; // 적중 유산 보정
    public Text txt_current_soul_inherit; // 영혼 유산 보정
    public Text txt_next_crit_inherit; // 다음 적중 유산 보정
    public Text txt_next_soul_inherit; // 다음 영혼 유산 보정
    public Text txt_lv_atk; // 레벨 공격력

    public Image img_helper;
    /// <summary>
    /// Star images of the info window's upgrade page, recolored by Refresh_Star.
    /// </summary>
    public Image[] star;
    public Image piece_gauge;
    public Text txt_piece;
    public Text txt_stage_point;
    public Image stage_point_gauge;
    public Text txt_lvup_cost; // 경험치 비용 텍스트
    public Text txt_upgrade_cost; // 업그레이드 경험치 비용 텍스트
    public Button btn_upgrade;
    public Button btn_lvup;
    public Button btn_next_helper;
    public Button btn_prev_helper;
    public Image img_piece;
    public GameObject obj_chat_bubble;
    public Text txt_chat_bubble;
    public Button[] btn_skill;
    public GameObject[] skill_locker;
    public GameObject obj_check_mark;
    public GameObject eff_lvup;
    /// <summary>
    /// Two sources let consecutive attack sounds overlap; Do_Atk plays on whichever one is idle and
    /// falls back to the first.
    /// </summary>
    public AudioSource[] helper_audio;
    public AudioSource skill_audio;
    public Text txt_skill_name;
    public Text txt_skill_type;
    public Text txt_skill_info;
    public Button btn_portrait;

    /// <summary>
    /// Index into helper of the helper shown in the info window; paging keeps it within 1 to
    /// helper.Length - 1.
    /// </summary>
    public int select_helper_num { get; set; }
    /// <summary>
    /// Helper slots, where index 0 is the empty slot used when nothing is equipped; ui_helper must
    /// line up with this array index for index.
    /// </summary>
    public Helper[] helper;
    public GameObject[] ui_helper;
    /// <summary>
    /// Piece cost of raising a helper from each grade; Count_Upgrade_Cost reads it by grade 0 to 9.
    /// </summary>
    public int[] upgrade_cost;
    /// <summary>
    /// Exp cost per grade; Setting overwrites each entry from the upgrade_exp column of the CSV row
    /// with the same index.
    /// </summary>
    public int[] upgrade_exp;
    /// <summary>
    /// Shared attack bonus by grade. Setting fills the first upgrade_exp.Length entries from the
    /// upgrade_power column, and Count_Indie_Atk and the upgrade page index it by grade.
    /// </summary>
    public int[] data_helper_indie_atk;
    public ulong[] data_helper_lv_atk;
    /// <summary>
    /// Sum of the grade bonus over all helpers, rebuilt by Count_Indie_Atk.
    /// </summary>
    public int helper_indie_atk;
    /// <summary>
    /// Sum of lv_atk over this manager's helpers, rebuilt by Count_Lv_Atk.
    /// </summary>
    public int helper_lv_atk;
    public string[] data_active_skill_name;
    public string[] data_global_skill_name;
    public string[] data_perk_1_name;
    public string[] data_perk_2_name;
    public string[] data_helper_name;
    public string[] data_class_name;
    /// <summary>
    /// PlayerPrefs key that stores current_helper_num.
    /// </summary>
    public string current_helper_savename;
    private string helper_piece_savename_origin;
    private string helper_grade_savename_origin;
    private string helper_lv_savename_origin;
    private string csv_data_inherit_path;
    private string csv_data_stat_path;
    private string piece_icon_path;
    public string str_active_skill;
    public string str_active_skill_info;
    public string str_passive;
    public string str_passive_info;
    public string str_perk_1;
    public string str_perk_2;
    public string str_perk_info;

    /// <summary>
    /// Rows of helper_data. The row index works as the grade for stat columns and as the level for
    /// inheritance and level-up columns.
    /// </summary>
    public List<Dictionary<string, object>> csv_data = new List<Dictionary<string, object>>();
    private GameManager gm;
    private BigInteger helper_dmg_origin;
    private BigInteger helper_dmg;
    private BigInteger helper_crit_dmg;
    private string animation_path;
    /// <summary>
    /// Swing index of the previous attack, kept so Do_Atk can avoid repeating it.
    /// </summary>
    private int last_atk_num = 0;
    private bool is_crit;
    public BigInteger current_dmg;
    /// <summary>
    /// The latest attack coroutine. Cor_Atk replaces it every cycle, so Stop_Atk stops the one that
    /// is running.
    /// </summary>
    private IEnumerator Cor_Current_Atk;
    /// <summary>
    /// Alternates between 0 and 1, so Dash triggers dash_0 and dash_1 in turn.
    /// </summary>
    private int dash_num;

    /// <summary>
    /// Index of the equipped helper, persisted under current_helper_savename; 0 means no helper is
    /// equipped.
    /// </summary>
    public int current_helper_num;
    
    string skill_icon_path;

    /// <summary>
    /// Setting runs in Awake, so every Helper is loaded before Start equips current_helper.
    /// </summary>
    private void Awake()
    {
        gm = GameManager.instance;

        Setting();
    }

    /// <summary>
    /// Passing true starts the equipped helper's skill cool timer from the beginning on load.
    /// </summary>
    void Start()
    {
        Set_Current_Helper(true);
    }

    /// <summary>
    /// Builds all per-helper data once, in this order: paths by type, CSV tables, localized names,
    /// UI wiring, saved progress, then derived stats. Order matters inside the per-helper loop,
    /// because the inheritance and stat tables must be filled, and lv and grade loaded, before
    /// Count_Inherit and Count_Stat index them.
    /// </summary>
    private void Setting()
    {
        // Name arrays are sized to helper.Length so names can be indexed by helper number; slot 0
        // stays null.
        data_active_skill_name = new string[helper.Length];
        data_global_skill_name = new string[helper.Length];
        data_perk_1_name = new string[helper.Length];
        data_perk_2_name = new string[helper.Length];
        data_helper_name = new string[helper.Length];
        data_class_name = new string[helper.Length];

        switch (helper_type) // 헬퍼 타입에 따라 변수들 설정
        {
            case Helper_Type.melee:
                current_helper_savename = "current_helper_melee";
                helper_piece_savename_origin = "melee_helper_piece_";
                helper_grade_savename_origin = "melee_helper_grade_";
                helper_lv_savename_origin = "melee_helper_lv_";
                csv_data_inherit_path = "melee_";
                csv_data_stat_path = "m";
                skill_icon_path = "Icon/_helper_skill/meele_";
                piece_icon_path = "Icon/melee_helper";
                break;

            case Helper_Type.range:
                current_helper_savename = "current_helper_range";
                helper_piece_savename_origin = "range_helper_piece_";
                helper_grade_savename_origin = "range_helper_grade_";
                helper_lv_savename_origin = "range_helper_lv_";
                csv_data_inherit_path = "range_";
                csv_data_stat_path = "r";
                skill_icon_path = "Icon/_helper_skill/range_";
                piece_icon_path = "Icon/range_helper";
                break;
        }
        // One CSV feeds every table below. Stat lookups use rows 0 to 10 and inheritance lookups
        // rows 0 to 100, so the file needs at least 101 rows.
        csv_data = CSVReader.Read("helper_data");
        // The loop bound comes from upgrade_exp.Length, so that array's length decides how many
        // grade costs are read.
        for (int i = 0; i < upgrade_exp.Length; i++) //경험치 조각 가격 설정 부분
        {
            // These values go through ToString and int.Parse, unlike the later (int) casts, so
            // they parse whether the reader stored the cell as a number or as text.
            upgrade_exp[i] = int.Parse(csv_data[i]["upgrade_exp"].ToString());
            data_helper_indie_atk[i] = int.Parse(csv_data[i]["upgrade_power"].ToString());
        }

        gm.Language_Changer(gm.ep.ld_helper, 26, ref str_active_skill); // 액티브 스킬
        gm.Language_Changer(gm.ep.ld_helper, 27, ref str_active_skill_info); // 액티브 스킬 설명
        gm.Language_Changer(gm.ep.ld_helper, 28, ref str_passive); // 패시브 스킬
        gm.Language_Changer(gm.ep.ld_helper, 29, ref str_passive_info); // 패시브 스킬 설명
        gm.Language_Changer(gm.ep.ld_helper, 30, ref str_perk_1); // 특성 1
        gm.Language_Changer(gm.ep.ld_helper, 31, ref str_perk_2); // 특성 2
        gm.Language_Changer(gm.ep.ld_helper, 32, ref str_perk_info); // 해금조건

        // Starts at 1 because slot 0 has no name or skill text.
        for (int i = 1; i < helper.Length; i++) // 헬퍼와 스킬의 이름 설정
        {
            Helper devH = helper[i];

            switch (helper_type)
            {
                case Helper_Type.melee:
                    gm.Language_Changer(gm.ep.ld_helper_melee_name, i, ref data_helper_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_melee_class, i, ref data_class_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_melee_skill_name, i, ref data_active_skill_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_melee_passive_name, i, ref data_global_skill_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_melee_perk_1_name, i, ref data_perk_1_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_melee_perk_2_name, i, ref data_perk_2_name[i]);
                    // Description strings are written straight into the helper's skill object, so
                    // every slot from 1 up needs its skill assigned.
                    gm.Language_Changer(gm.ep.ld_helper_melee_skill_info, i, ref devH.skill.active_skill_info);
                    gm.Language_Changer(gm.ep.ld_helper_melee_passive_info, i, ref devH.skill.global_skill_info);
                    gm.Language_Changer(gm.ep.ld_helper_melee_perk_1_info, i, ref devH.skill.perk_1_info);
                    gm.Language_Changer(gm.ep.ld_helper_melee_perk_2_info, i, ref devH.skill.perk_2_info);
                    break;
                case Helper_Type.range:
                    gm.Language_Changer(gm.ep.ld_helper_range_name, i, ref data_helper_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_range_class, i, ref data_class_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_range_skill_name, i, ref data_active_skill_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_range_passive_name, i, ref data_global_skill_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_range_perk_1_name, i, ref data_perk_1_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_range_perk_2_name, i, ref data_perk_2_name[i]);
                    gm.Language_Changer(gm.ep.ld_helper_range_skill_info, i, ref devH.skill.active_skill_info);
                    gm.Language_Changer(gm.ep.ld_helper_range_passive_info, i, ref devH.skill.global_skill_info);
                    gm.Language_Changer(gm.ep.ld_helper_range_perk_1_info, i, ref devH.skill.perk_1_info);
                    gm.Language_Changer(gm.ep.ld_helper_range_perk_2_info, i, ref devH.skill.perk_2_info);
                    break;
            }
        }

        // Each helper i takes its number, its piece sprite and its UI parts from ui_helper[i]. The
        // parts are found by child name, so renaming those children makes Find return null and
        // stops this loop.
        for (int i = 1; i < helper.Length; i++) // 헬퍼들의 정보들을 설정시키는 부분
        {
            Helper devH = helper[i];
            devH.helper_mgr = this;
            devH.num = i;
            devH.img_piece = Resources.Load<Sprite>(piece_icon_path + i);
            helper[i].piece_gauge = ui_helper[i].transform.Find("Gauge_Bar").GetComponent<Image>();
            helper[i].txt_piece = ui_helper[i].transform.Find("Gauge_Txt").GetComponent<Text>();

            // Star children are looked up as star (0), star (1) and so on, one for each entry
            // already in helper[i].star.
            for (int j = 0; j < helper[i].star.Length; j++)
            {
                helper[i].star[j] = ui_helper[i].transform.Find("star (" + j + ")").GetComponent<Image>();
            }

            helper[i].txt_equip = ui_helper[i].transform.Find("Button_Equip").transform.GetChild(0).GetComponent<Text>();
            // Every card starts with the summon label; Set_Current_Helper later switches the
            // equipped one to unsummon.
            helper[i].txt_equip.text = gm.lm.summon;
            if (helper[i].skill != null)
            {
                helper[i].skill.helper = helper[i];
            }

            // 101 entries cover levels 0 to 100. The column name joins the type prefix and the
            // helper number, e.g. crit_inherit_melee_3 for melee helper 3.
            devH.crit_inherit = new int[101];
            devH.soul_inherit = new int[101];
            for (int j = 0; j < 101; j++)
            {
                // A direct (int) cast needs the CSV reader to have boxed the cell as an int; any
                // other boxed type throws InvalidCastException.
                devH.crit_inherit[j] = (int)csv_data[j]["crit_inherit_" + csv_data_inherit_path + i];
                devH.soul_inherit[j] = (int)csv_data[j]["soul_inherit_" + csv_data_inherit_path + i];
            }

            // 11 rows give one stat set per grade, 0 to 10. Columns take the suffix set in the
            // switch, e.g. atk_spd_r2 for range helper 2.
            for (int j = 0; j < 11; j++)
            {
                devH.data_atk_speed[j] = float.Parse(csv_data[j]["atk_spd_" + csv_data_stat_path + i].ToString());
                devH.data_crit_chance[j] = int.Parse(csv_data[j]["crit_chance_" + csv_data_stat_path + i].ToString());
                devH.data_crit_mult[j] = int.Parse(csv_data[j]["crit_mult_" + csv_data_stat_path + i].ToString());         
                devH.data_global_skill[j] = int.Parse(csv_data[j]["global_skill_" + csv_data_stat_path + i].ToString());
                devH.data_skill_cool[j] = float.Parse(csv_data[j]["skill_cool_" + csv_data_stat_path + i].ToString());
            }

            // Save keys join the type prefix and the number, e.g. melee_helper_piece_2. Each value
            // is loaded into its backing field with 0 passed as the default.
            helper[i].piece_savename = helper_piece_savename_origin + i;
            gm.Load_Int_v2(ref helper[i].piece_savename, ref helper[i]._piece, 0);

            helper[i].grade_savename = helper_grade_savename_origin + i;
            gm.Load_Int_v2(ref helper[i].grade_savename, ref helper[i]._grade, 0);

            helper[i].lv_savename = helper_lv_savename_origin + i;
            gm.Load_Int_v2(ref helper[i].lv_savename, ref helper[i]._lv, 0);

            // These steps need the lv and grade just loaded: inheritance comes from level, stats
            // from grade, then the card, cost and piece gauge follow.
            Count_Inherit(devH);
            Count_Stat(devH);
            helper[i].Refresh_Card();
            Count_Upgrade_Cost(helper[i]);
            // The gauge reads upgrade_cost, so Count_Upgrade_Cost has to run before it.
            Refresh_Piece_Gauge(helper[i].txt_piece, helper[i].piece_gauge, ref helper[i]._piece, ref helper[i].upgrade_cost);

            devH.CountLvAtkAmount();
            devH.CountGradeAtkAmount();
        }

        // Totals are computed once after every helper is loaded, because each one sums over all
        // helpers.
        Count_Indie_Atk();
        Count_Lv_Atk();

        // A first launch stores 0, so the saved slot stays the empty helper until the player
        // equips one.
        if (!PlayerPrefs.HasKey(current_helper_savename))
        {
            PlayerPrefs.SetInt(current_helper_savename, 0);
        }
        current_helper_num = PlayerPrefs.GetInt(current_helper_savename);
        current_helper = helper[current_helper_num];
    }

    /// <summary>
    /// Rebuilds helper_indie_atk from every helper's grade. Once GameManager has done its first
    /// count, it also asks GameManager to recompute attack power.
    /// </summary>
    public void Count_Indie_Atk()
    {
        helper_indie_atk = 0;

        for (int i = 0; i < helper.Length; i++)
        {
            // The loop starts at 0, so helper[0].grade is read too. Example: helpers at grades 0,
            // 2 and 5 add entries 0, 2 and 5 of data_helper_indie_atk and store each entry as that
            // helper's grade_atk.
            helper[i].grade_atk = data_helper_indie_atk[helper[i].grade];
            helper_indie_atk += data_helper_indie_atk[helper[i].grade];
        }

        // While gm.first_count is false, the totals are only stored and no recompute happens.
        if (gm.first_count)
        {
            gm.Count_Attack_Power();
        }
    }

    private void CountHelperHaveAtkPercent(Helper targetHelper)
    {
        targetHelper.CountGradeAtkAmount();
        targetHelper.CountLvAtkAmount();
        targetHelper.CountTotalAtkAmount();
    }

    /// <summary>
    /// Fills a helper's base, normal and critical damage for the current game type, then lets its
    /// skill add extra damage. In the default branch, damage scales from the player's unbuffed
    /// critical and soul damage by the helper's inheritance percents. The four dungeon modes use a
    /// fixed 50 normal and 100 critical.
    /// </summary>
    public void Count_Dmg(Helper helper)
    {
        // All three start at zero, so in the default branch a helper with no inheritance percent
        // deals 0.
        helper.helper_dmg_origin = new BigInteger("0");
        helper.helper_dmg = new BigInteger("0");
        helper.helper_crit_dmg = new BigInteger("0");

        switch (gm.sm.gt)
        {
            default:
                // 치명타 데미지 보정치
                if (helper.crit_dmg_percent > 0)
                {
                    // Percent_Counter_v3 leaves its result in the shared gm.nc.percent_answer, so
                    // each read has to follow its own call before the next call overwrites it.
                    gm.nc.Percent_Counter_v3(gm.non_buffed_crit_dmg, 1, helper.crit_dmg_percent);
                    helper.helper_dmg_origin += gm.nc.percent_answer;
                }
                // 영혼 데미지 보정치
                if (helper.soul_dmg_percent > 0)
                {
                    gm.nc.Percent_Counter_v3(gm.no_buffed_soulatk_dmg, 1, helper.soul_dmg_percent);
                    helper.helper_dmg_origin += gm.nc.percent_answer;
                }

                helper.helper_dmg = helper.helper_dmg_origin;

                // crit_mult_percent / 10 is integer division on a ulong, so a multiplier of 155
                // passes 15 (with 10). The result is added to normal damage to give critical
                // damage.
                gm.nc.Percent_Counter_v3(helper.helper_dmg, 10, helper.crit_mult_percent / 10);
                helper.helper_crit_dmg = gm.nc.percent_answer + helper.helper_dmg;
                break;
            // Dungeon modes ignore inheritance and use fixed values, with critical damage double
            // the normal damage.
            case SpawnManager.game_type.pet_dungeon:
                helper.helper_dmg_origin = 50;
                helper.helper_dmg = 50;
                helper.helper_crit_dmg = 100;
                break;
            case SpawnManager.game_type.food_dungeon:
                helper.helper_dmg_origin = 50;
                helper.helper_dmg = 50;
                helper.helper_crit_dmg = 100;
                break;
            case SpawnManager.game_type.jewel_dungeon:
                helper.helper_dmg_origin = 50;
                helper.helper_dmg = 50;
                helper.helper_crit_dmg = 100;
                break;
            case SpawnManager.game_type.rp_dungeon:
                helper.helper_dmg_origin = 50;
                helper.helper_dmg = 50;
                helper.helper_crit_dmg = 100;
                break;
        }

        // Runs after every branch, dungeon modes included.
        if (helper.skill != null)
        {
            helper.skill.Count_Extra_Dmg();
        }
    }

    /// <summary>
    /// Applies current_helper_num: swaps the animator, moves skill buffs from the old helper to the
    /// new one, recomputes damage and restarts the attack loop. Callers change current_helper_num
    /// first; current_helper still points at the previous helper on entry, which is how void_helper
    /// captures it. With reset_skill_cool false the skill resumes, and a buff skill with no
    /// cooldown left fires at once.
    /// </summary>
    public void Set_Current_Helper(bool reset_skill_cool)
    {
        // The running loop is stopped first, so the old helper's attack can't fire after the swap.
        Stop_Atk();

        switch (helper_type)
        {
            case Helper_Type.melee:
                animation_path = "helper/melee_";
                break;

            case Helper_Type.range:
                animation_path = "helper/range_";
                break;
        }

        ani_helper.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animation_path + current_helper_num);
        // Turning the object off and then on restarts the effect. The same toggle replays the
        // touch and level-up effects elsewhere.
        eff_skill_base.SetActive(false);
        eff_skill_base.SetActive(true);

        // On the first call from Start, Setting has already set current_helper, so void_helper
        // ends up as the same helper as the new one.
        if (current_helper != null)
        {
            void_helper = current_helper;
            current_helper = helper[current_helper_num];

        }

        // 이전에 장착한 헬퍼에 궁극기의 버프 (체력비례 계열 제외) 적용 제거
        if (void_helper.skill != null)
        {
            void_helper.skill.Refresh_Grade_5_Skill();
            void_helper.skill.Refresh_Grade_10_Skill();
            void_helper.skill.Stop_Skill();
        }


        // Slot 0 hides the sprite and the skill button and starts no attack loop; Dash and Stand
        // also do nothing while it is set.
        if (current_helper_num == 0)
        {
            ani_helper.gameObject.GetComponent<SpriteRenderer>().sprite = null;
            obj_active_skill.SetActive(false);

            current_helper = helper[current_helper_num];
        }
        else
        {
            current_helper = helper[current_helper_num];

            // 새로운 헬퍼에 궁극기의 버프 (체력비례 계열 제외) 적용
            if (current_helper.skill != null)
            {
                current_helper.skill.Refresh_Grade_5_Skill();
                current_helper.skill.Refresh_Grade_10_Skill();
            }

            Count_Dmg(current_helper);

            current_helper.txt_equip.text = gm.lm.unsummon;
            obj_active_skill.SetActive(true);
            // Skill icons are named by helper number plus _0, e.g. Icon/_helper_skill/range_2_0,
            // the same icon Refresh_Skill_Page puts on btn_skill[0], the active-skill button.
            img_active_skill.sprite = Resources.Load<Sprite>(skill_icon_path + current_helper_num + "_0");

            // The loop waits one atk_speed interval before the first attack.
            Cor_Current_Atk = Cor_Atk();
            StartCoroutine(Cor_Current_Atk);

            if (reset_skill_cool)
            {
                if (current_helper.skill != null)
                {
                    current_helper.skill.Start_Cool_Timer(); // 새로 헬퍼 장착 후 스킬 쿨타임 만큼 기다려서 스킬 사용
                }
            }
            else
            {
                if (current_helper.skill != null)
                {
                    // Without a reset, a buff skill whose cooldown has reached zero resumes at
                    // once; every other case continues the remaining cooldown.
                    if (current_helper.skill.skill_type == helper_skill_type.buff)
                    {
                        if (current_helper.skill.cooltime <= 0)
                        {
                            current_helper.skill.Resume_Skill(); // 쿨타임이 없다면 헬퍼 장착시 바로 사용
                        }
                        else
                        {
                            current_helper.skill.Resume_Cool_Timer();
                        }
                    }
                    else
                    {
                        current_helper.skill.Resume_Cool_Timer();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits for the equipped helper's atk_speed, attacks, then starts a fresh copy of itself.
    /// atk_speed is read again each cycle, so a grade change takes effect from the next wait.
    /// Example: atk_speed 1.5 gives one Do_Atk call about every 1.5 seconds.
    /// </summary>
    private IEnumerator Cor_Atk()
    {
        yield return new WaitForSeconds(current_helper.atk_speed);

        Do_Atk();

        // The new enumerator is stored before it starts, so Stop_Atk and Start_Atk target the live
        // cycle and not this finished one.
        Cor_Current_Atk = Cor_Atk();
        StartCoroutine(Cor_Current_Atk);
    }

    /// <summary>
    /// Resolves one hit while the player is in battle: rolls a critical, reports the damage, picks
    /// a swing animation, moves the hit effects and plays a sound. Outside battle the cycle keeps
    /// running but the call does nothing.
    /// </summary>
    public void Do_Atk()
    {
        if (gm.player.ps == player_state.battle)
        {
            current_dmg = new BigInteger("0");
            // Random.Range with int arguments returns 0 to 99, so crit_chance works as a whole
            // percent. With crit_chance 25, rolls 0 to 24 crit, which is a 25% chance.
            float rand_crit = UnityEngine.Random.Range(0, 100);

            if (rand_crit < current_helper.crit_chance)
            {
                is_crit = true;
                // Damage comes from values precomputed by Count_Dmg and stays fixed until
                // Count_Dmg runs again.
                current_dmg = current_helper.helper_crit_dmg;
            }
            else
            {
                is_crit = false;
                current_dmg = current_helper.helper_dmg;
            }
            gm.Draw_Damage(current_dmg, is_crit, color_helper_dmg);

            // With three or more swings, the roll repeats until it differs from the last one. With
            // one or two swings a repeat is allowed, which also stops a single-swing helper from
            // looping forever.
            int rand_atk = UnityEngine.Random.Range(0, current_helper.swing.Length);
            if (current_helper.swing.Length > 2)
            {
                while (rand_atk == last_atk_num)
                {
                    rand_atk = UnityEngine.Random.Range(0, current_helper.swing.Length);
                }
            }
            last_atk_num = rand_atk;
            ani_helper.SetTrigger("atk_" + rand_atk);
            eff_touch.SetActive(false);
            eff_touch.SetActive(true);
            // The touch effect goes to a random local offset, x 1 to 2 and y -3 to -1, and the
            // slash gets a random whole-degree rotation.
            eff_touch.transform.localPosition = new Vector2(UnityEngine.Random.Range(1f, 2f), UnityEngine.Random.Range(-3f, -1f));
            eff_slash.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-360, 360));

            if (current_helper.sound_atk.Length > 0)
            {
                int rand_sound = 0;
                // A fixed sound reuses the swing index, so sound_atk then needs at least as many
                // clips as swing.
                if (current_helper.fixedAttackSound)
                {
                    rand_sound = rand_atk;
                }
                else
                {
                    rand_sound = UnityEngine.Random.Range(0, current_helper.sound_atk.Length);
                }
                
                // Plays on the first idle source, otherwise the second. If both are busy, the
                // first is cut off and restarted with the new clip.
                if (!helper_audio[0].isPlaying)
                {
                    helper_audio[0].clip = current_helper.sound_atk[rand_sound];
                    helper_audio[0].Play();
                }
                else if (!helper_audio[1].isPlaying)
                {
                    helper_audio[1].clip = current_helper.sound_atk[rand_sound];
                    helper_audio[1].Play();
                }
                else
                {
                    helper_audio[0].clip = current_helper.sound_atk[rand_sound];
                    helper_audio[0].Play();
                }
            }
        }
    }

    /// <summary>
    /// Restarts the loop from a full wait. Any running cycle is stopped first, so this call leaves
    /// a single loop.
    /// </summary>
    public void Start_Atk()
    {
        if (Cor_Current_Atk != null)
        {
            StopCoroutine(Cor_Current_Atk);
        }

        Cor_Current_Atk = Cor_Atk();
        StartCoroutine(Cor_Current_Atk);
    }

    /// <summary>
    /// Stops only the stored cycle; since Cor_Atk replaces that reference every round, it is the
    /// live one.
    /// </summary>
    public void Stop_Atk()
    {
        if (Cor_Current_Atk != null)
        {
            StopCoroutine(Cor_Current_Atk);
        }
    }

    /// <summary>
    /// While a helper is equipped, triggers dash_0 and dash_1 alternately; dash_num stays 0 or 1.
    /// </summary>
    public void Dash()
    {
        if (current_helper_num != 0)
        {
            ani_helper.SetTrigger("dash_" + dash_num);
            switch (dash_num)
            {
                case 0:
                    dash_num = 1;
                    break;

                case 1:
                    dash_num = 0;
                    break;
            }
        }
    }

    public void Stand()
    {
        if (current_helper_num != 0)
        {
            ani_helper.SetTrigger("stand");
        }
    }


    public void Open_Info(int select_num) // 헬퍼 체크 리스트 ui_helper[] num
    {
        select_helper_num = select_num;
        select_helper = helper[select_helper_num];

        // The escape handler is registered only while the window is closed, so reopening or paging
        // while it is open doesn't stack handlers.
        if (!win_info.activeSelf)
        {
            OnEsc esc = new OnEsc();
            esc.AddListener(() =>
            {
                win_info.SetActive(false);
            });
            EscapeKeyHandler.instance.AddEscDelgate(esc);
        }
        win_info.SetActive(true);

        // Portrait and piece images load by number; Setting's piece icons use the same
        // Icon/melee_helper or Icon/range_helper prefix.
        switch (helper_type)
        {
            case Helper_Type.melee:
                info_img_path = "helper/melee_";
                img_piece.sprite = Resources.Load<Sprite>("Icon/melee_helper" + select_helper_num);
                break;

            case Helper_Type.range:
                info_img_path = "helper/range_";
                img_piece.sprite = Resources.Load<Sprite>("Icon/range_helper" + select_helper_num);
                break;
        }

        img_helper.sprite = Resources.Load<Sprite>(info_img_path + select_helper_num);


        txt_name.text = data_helper_name[select_helper_num];
        txt_class.text = data_class_name[select_helper_num];

        // These refreshes read select_helper, which is why it is set at the top of the method.
        Refresh_Info_Page();
        Refresh_Upgrade_Page();
        Refresh_LvUp_Page();

        // RemoveAllListeners before each AddListener keeps one handler per button, however often
        // the window opens.
        btn_upgrade.onClick.RemoveAllListeners();
        btn_upgrade.onClick.AddListener(() => Upgrade_Helper());
        btn_lvup.onClick.RemoveAllListeners();
        btn_lvup.onClick.AddListener(() => LvUp_Helper());
        btn_next_helper.onClick.RemoveAllListeners();
        btn_next_helper.onClick.AddListener(() => Open_Info_Next());
        btn_prev_helper.onClick.RemoveAllListeners();
        btn_prev_helper.onClick.AddListener(() => Open_Info_Prev());

        //케릭터 스킬 버튼 체크창
        for (int i = 0; i < btn_skill.Length; i++)
        {
            btn_skill[i].onClick.RemoveAllListeners();
        }
        // Skill buttons bind to the selected helper's skill, so every slot from 1 needs a skill,
        // and indexes 0 to 3 need at least four buttons.
        btn_skill[0].onClick.AddListener(select_helper.skill.Select_Skill_Active);
        btn_skill[1].onClick.AddListener(select_helper.skill.Select_Skill_Global);
        btn_skill[2].onClick.AddListener(select_helper.skill.Select_Skill_Perk_1);
        btn_skill[3].onClick.AddListener(select_helper.skill.Select_Skill_Perk_2);

        Refresh_Skill_Page();

        btn_portrait.onClick.RemoveAllListeners();
        btn_portrait.onClick.AddListener(() => Open_Portrait());

        // The portrait stays hidden until the helper is unlocked, i.e. grade above 0.
        if (select_helper.grade > 0)
        {
            btn_portrait.gameObject.SetActive(true);
        }
        else
        {
            btn_portrait.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes inheritance and damage for the selected helper before showing them, so the page
    /// reflects the current level and game mode. Slot 0 is skipped.
    /// </summary>
    public void Refresh_Info_Page()
    {
        if (select_helper != helper[0])
        {
            Count_Inherit(select_helper);
            Count_Dmg(select_helper);
            gm.nc.Changer(null, select_helper.helper_dmg, txt_dmg);
            gm.nc.Changer(null, select_helper.helper_crit_dmg, txt_crit_dmg);
            // {0:N1} shows one decimal, e.g. 12.5%.
            txt_crit_chance.text = string.Format("{0:N1}%", select_helper.crit_chance);
            txt_atk_speed.text = string.Format("{0:N1}" + gm.lm.sec, select_helper.atk_speed);
        }
    }

    /// <summary>
    /// Paging stops at the last helper and, in Open_Info_Prev, at 1, so the empty slot 0 is never
    /// shown.
    /// </summary>
    public void Open_Info_Next()
    {
        if (select_helper_num < helper.Length - 1)
        {
            Open_Info(select_helper_num + 1);
        }
    }

    public void Open_Info_Prev()
    {
        if (select_helper_num > 1)
        {
            Open_Info(select_helper_num - 1);
        }
    }

    /// <summary>
    /// Toggles the selected helper. It equips another unlocked helper, unequips the current one
    /// back to slot 0, or tries to unlock a grade 0 helper instead. The result is saved and
    /// Set_Current_Helper(true) reapplies it, so even an unlock attempt restarts the equipped
    /// helper's skill cooldown.
    /// </summary>
    public void Equip_Helper()
    {
        select_helper = helper[select_helper_num];
        if (current_helper_num != select_helper_num)
        {
            if (helper[select_helper_num].grade > 0)
            {
                // current_helper may be slot 0, whose txt_equip Setting does not assign, hence the
                // null check. The new card gets unsummon inside Set_Current_Helper.
                if (current_helper.txt_equip != null)
                {
                    current_helper.txt_equip.text = gm.lm.summon;
                }
                current_helper_num = select_helper_num;
            }
            else
            {
                Unlock_Helper();
            }
        }
        else
        {
            // Selecting the helper that is already equipped unequips it.
            current_helper.txt_equip.text = gm.lm.summon;
            current_helper_num = 0;
        }
        PlayerPrefs.SetInt(current_helper_savename, current_helper_num);
        Set_Current_Helper(true);
    }

    /// <summary>
    /// Looks up the piece and exp cost of the next grade from the current grade, e.g. grade 3 uses
    /// upgrade_cost[3] and upgrade_exp[3]. At grade 10, the cap, both become 0.
    /// </summary>
    public void Count_Upgrade_Cost(Helper helper)
    {
        if (helper.grade < 10)
        {
            helper.upgrade_cost = upgrade_cost[helper.grade];
            helper.upgrade_exp = upgrade_exp[helper.grade];
        }
        else
        {
            helper.upgrade_cost = 0;
            helper.upgrade_exp = 0;
        }
    }

    /// <summary>
    /// Shows current-grade stats next to next-grade stats from the helper's CSV tables, and leaves
    /// the next column blank at grade 10. Stats and costs are recomputed first so the gauge and
    /// cost text match the grade.
    /// </summary>
    public void Refresh_Upgrade_Page() // 헬퍼 업그래이드 창
    {
        Count_Stat(select_helper);
        Count_Upgrade_Cost(select_helper);
        Refresh_Star(ref star, helper[select_helper_num].grade);
        Refresh_Piece_Gauge(txt_piece, piece_gauge, ref select_helper._piece, ref select_helper.upgrade_cost);

        txt_upgrade_cost.text = string.Format("{0:N0}", select_helper.upgrade_exp);
        txt_current_crit_chance.text = string.Format("{0}%", select_helper.data_crit_chance[select_helper.grade]);
        txt_current_crit_mult.text = string.Format("{0}%", select_helper.data_crit_mult[select_helper.grade]);
        txt_current_atk_speed.text = string.Format("{0}", select_helper.data_atk_speed[select_helper.grade]);
        txt_current_global_passive.text = string.Format("{0}%", select_helper.data_global_skill[select_helper.grade]);
        txt_current_skill_cooltime.text = string.Format("{0}" + gm.lm.sec, select_helper.data_skill_cool[select_helper.grade]);
        txt_current_indie_atk.text = string.Format("{0:N0}%", data_helper_indie_atk[select_helper.grade]);
        // The level cap is grade × 10, e.g. grade 3 shows 30 and the next column 40; LvUp_Helper
        // enforces the same cap.
        txt_current_max_lv.text = string.Format("{0:N0}", select_helper.grade * 10);
        if (select_helper.grade < 10)
        {
            txt_next_crit_chance.text = string.Format("{0}%", select_helper.data_crit_chance[select_helper.grade + 1]);
            txt_next_crit_mult.text = string.Format("{0}%", select_helper.data_crit_mult[select_helper.grade + 1]);
            txt_next_atk_speed.text = string.Format("{0}", select_helper.data_atk_speed[select_helper.grade + 1]);
            txt_next_global_passive.text = string.Format("{0}%", select_helper.data_global_skill[select_helper.grade + 1]);
            txt_next_skill_cooltime.text = string.Format("{0}" + gm.lm.sec, select_helper.data_skill_cool[select_helper.grade + 1]);
            txt_next_indie_atk.text = string.Format("{0:N0}%", data_helper_indie_atk[select_helper.grade + 1]);
            txt_next_max_lv.text = string.Format("{0:N0}", (select_helper.grade + 1) * 10);
        }
        else
        {
            txt_next_crit_chance.text = null;
            txt_next_crit_mult.text = null;
            txt_next_atk_speed.text = null;
            txt_next_global_passive.text = null;
            txt_next_skill_cooltime.text = null;
            txt_next_indie_atk.text = null;
            txt_next_max_lv.text = null;
        }
    }

    /// <summary>
    /// Raises an unlocked helper one grade, up to grade 10, when it has enough pieces and the
    /// player enough exp, and spends both. Grade 0 helpers are unlocked through Equip_Helper
    /// instead. Only an exp shortage shows a message; too few pieces or grade 10 do nothing.
    /// </summary>
    public void Upgrade_Helper()
    {
        if (select_helper.grade > 0)
        {
            if (select_helper.piece >= select_helper.upgrade_cost)
            {
                if (gm.exp >= select_helper.upgrade_exp)
                {
                    if (select_helper.grade < 10)
                    {
                        select_helper.piece -= select_helper.upgrade_cost;
                        gm.exp -= select_helper.upgrade_exp;
                        // The pages refresh after the grade change so the new stats, stars, costs
                        // and unlocked skills appear; the card and the grade attack amount update
                        // as well.
                        select_helper.grade++;
                        Refresh_Upgrade_Page();
                        Refresh_Info_Page();
                        Refresh_Skill_Page();
                        select_helper.Refresh_Card();
                        select_helper.CountGradeAtkAmount();
                        // The global skill is refreshed only once GameManager has done its first
                        // count, and only if the helper has a skill.
                        if (gm.first_count && select_helper.skill != null)
                        {
                            select_helper.skill.Refresh_Global_Skill();
                        }
                        eff_lvup.SetActive(false);
                        eff_lvup.SetActive(true);

                        gm.Play_SoundEff("lvup");
                    }
                }
                else
                {
                    gm.mm.Pop_Message(gm.lm.not_enough_metarial);
                }
            }
        }
    }

    /// <summary>
    /// Copies the inheritance percents for the helper's level, and the level attack from the CSV
    /// row at that level. lv must stay 0 to 100 for the 101-entry tables. Example: lv 12 reads
    /// crit_inherit[12], soul_inherit[12] and the inherit_damage of row 12.
    /// </summary>
    public void Count_Inherit(Helper helper)
    {
        helper.crit_dmg_percent = (ulong)helper.crit_inherit[helper.lv];
        helper.soul_dmg_percent = (ulong)helper.soul_inherit[helper.lv];
        helper.lv_atk = (int)csv_data[helper.lv]["inherit_damage"];
    }

    /// <summary>
    /// Sums lv_atk over this manager's helpers, slot 0 included. It then stores the melee plus
    /// range total in GameManager, using whatever the other manager last computed.
    /// </summary>
    public void Count_Lv_Atk()
    {
        helper_lv_atk = 0;
        for (int i = 0; i < helper.Length; i++)
        {
            helper_lv_atk += helper[i].lv_atk;
        }

        gm.helper_lv_atk = gm.melee_helper_mgr.helper_lv_atk + gm.range_helper_mgr.helper_lv_atk;
        if (gm.first_count)
        {
            gm.Count_Attack_Power();
        }
    }

    /// <summary>
    /// Copies the stat row for the helper's grade into its live stats, then lets the skill apply
    /// its extras on top. grade must stay 0 to 10 for the 11-entry tables.
    /// </summary>
    public void Count_Stat(Helper helper)
    {
        helper.atk_speed = helper.data_atk_speed[helper.grade];
        helper.crit_chance = helper.data_crit_chance[helper.grade];
        helper.crit_mult_percent = (ulong)helper.data_crit_mult[helper.grade];
        helper.global_skill = helper.data_global_skill[helper.grade];
        helper.skill_cool = helper.data_skill_cool[helper.grade];

        if (helper.skill != null)
        {
            helper.skill.Count_Extra_Stat();
        }
    }

    /// <summary>
    /// Loads the level-up cost, exp and level attack for the current level from the CSV. It shows
    /// them with the stage point gauge and the current and next inheritance.
    /// </summary>
    public void Refresh_LvUp_Page()
    {
        if (select_helper != helper[0])
        {
            select_helper.lvup_cost = (int)csv_data[select_helper.lv]["lvup_cost"];
            select_helper.lvup_exp = (int)csv_data[select_helper.lv]["lvup_exp"];
            select_helper.lv_atk = (int)csv_data[select_helper.lv]["inherit_damage"];

            // The level comes first, e.g. LV.12 followed by the name.
            txt_name.text = string.Format("LV.{1} {0}", data_helper_name[select_helper_num], select_helper.lv);
            Refresh_Sp_Gauge(txt_stage_point, stage_point_gauge, ref gm.stage_point_mgr._stage_point, ref select_helper.lvup_cost);
            txt_lvup_cost.text = string.Format("{0:N0}", select_helper.lvup_exp);
            txt_current_crit_inherit.text = string.Format("{0:N0}%", select_helper.crit_inherit[select_helper.lv]);
            txt_current_soul_inherit.text = string.Format("{0:N0}%", select_helper.soul_inherit[select_helper.lv]);
            // At Helper.max_lv the next column repeats the current values instead of reading one
            // entry further.
            if (select_helper.lv < Helper.max_lv)
            {
                txt_next_crit_inherit.text = string.Format("{0:N0}%", select_helper.crit_inherit[select_helper.lv + 1]);
                txt_next_soul_inherit.text = string.Format("{0:N0}%", select_helper.soul_inherit[select_helper.lv + 1]);
            }
            else
            {
                txt_next_crit_inherit.text = string.Format("{0:N0}%", select_helper.crit_inherit[select_helper.lv]);
                txt_next_soul_inherit.text = string.Format("{0:N0}%", select_helper.soul_inherit[select_helper.lv]);
            }
            txt_lv_atk.text = string.Format("{1} {0:N0}%", select_helper.lv_atk, gm.lm.lv_dmg);
        }
    }

    /// <summary>
    /// Raises an unlocked helper one level, spending stage points and exp. Checks run in order:
    /// stage points, exp, then the cap lv &lt; grade × 10, so grade 2 allows up to level 20. A
    /// level 0 (locked) helper gets no response; each other failure shows a message.
    /// </summary>
    public void LvUp_Helper()
    {
        if (select_helper.lv > 0)
        {
            if (gm.stage_point_mgr.stage_point >= select_helper.lvup_cost)
            {
                if (gm.exp >= select_helper.lvup_exp)
                {
                    if (select_helper.lv < select_helper.grade * 10)
                    {
                        gm.stage_point_mgr.stage_point -= select_helper.lvup_cost;
                        gm.exp -= select_helper.lvup_exp;
                        // lvup_cost and lvup_exp come from the last Refresh_LvUp_Page for this
                        // helper; refreshing again right after loads the next level's costs.
                        select_helper.lv++;
                        Refresh_LvUp_Page();
                        Refresh_Info_Page();
                        select_helper.CountLvAtkAmount();
                        eff_lvup.SetActive(false);
                        eff_lvup.SetActive(true);

                        gm.Play_SoundEff("lvup");
                    }
                    else
                    {
                        gm.mm.Pop_Message("등급을 더 올려야 합니다");
                    }
                }
                else
                {
                    gm.mm.Pop_Message(gm.lm.not_enough_metarial);
                }
            }
            else
            {
                gm.mm.Pop_Message( gm.lm.not_enough_metarial);
            }
        }
    }

    /// <summary>
    /// Loads the four skill icons, dims and locks them all, then unlocks by grade: active and
    /// global at grade 1, perk 1 at 5, perk 2 at 10, the same thresholds IsPerk1_On and IsPerk2_On
    /// check. It ends by refreshing the skill texts and selecting the active skill.
    /// </summary>
    public void Refresh_Skill_Page()
    {
        switch (helper_type)
        {
            case Helper_Type.melee:
                skill_icon_path = "Icon/_helper_skill/meele_";
                break;

            case Helper_Type.range:
                skill_icon_path = "Icon/_helper_skill/range_";
                break;
        }
        for (int i = 0; i < btn_skill.Length; i++)
        {
            // Icons are named by helper number and button index, e.g. Icon/_helper_skill/range_3_2
            // for the perk 1 button of range helper 3.
            btn_skill[i].image.sprite = Resources.Load<Sprite>(skill_icon_path + select_helper_num + "_" + i);
        }

        for (int i = 0; i < btn_skill.Length; i++)
        {
            // Grey 0.4 marks a locked skill; unlocked ones are set back to white below.
            btn_skill[i].image.color = new Color(0.4f, 0.4f, 0.4f);
            skill_locker[i].SetActive(true);
        }

        if (select_helper.grade > 0)
        {
            btn_skill[0].image.color = Color.white;
            btn_skill[1].image.color = Color.white;
            skill_locker[0].SetActive(false);
            skill_locker[1].SetActive(false);
            if (select_helper.grade >= 5)
            {
                btn_skill[2].image.color = Color.white;
                skill_locker[2].SetActive(false);
            }
            if (select_helper.grade >= 10)
            {
                btn_skill[3].image.color = Color.white;
                skill_locker[3].SetActive(false);
            }
        }
        select_helper.skill.Refresh_active_Info();
        select_helper.skill.Refresh_global_Info();
        select_helper.skill.Refresh_Perk_1_Info();
        select_helper.skill.Refresh_Perk_2_Info();
        select_helper.skill.Select_Skill_Active();
    }

    public void Add_Friendship()
    {
    }

    public void Play_Talk() // 캐릭터 대사
    {
    }

    /// <summary>
    /// Blackens every star, then lights stars by grade. Grades 1 to 5 light that many normal stars;
    /// grades 6 to 10 light grade − 5 red stars. Example: grade 7 shows two red stars and the rest
    /// black; unlit stars keep their last sprite but are drawn black.
    /// </summary>
    public void Refresh_Star(ref Image[] star, int grade)
    {
        for (int i = 0; i < star.Length; i++)
        {
            star[i].color = Color.black;
        }

        if (grade > 0)
        {
            if (grade <= 5)
            {
                for (int i = 0; i < grade; i++)
                {
                    star[i].sprite = Resources.Load<Sprite>("Icon/star");
                    star[i].color = Color.white;
                }
            }
            else
            {
                for (int i = 0; i < grade - 5; i++)
                {
                    star[i].sprite = Resources.Load<Sprite>("Icon/star_red");
                    star[i].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Shows pieces over cost as text and as a fill ratio, e.g. 30 / 60 fills half.
    /// Image.fillAmount is clamped to 0..1, so more pieces than needed show a full bar.
    /// </summary>
    public void Refresh_Piece_Gauge(Text txt_piece, Image piece_gauge, ref int piece, ref int upgrade_cost)
    {

        txt_piece.text = string.Format("{0} / {1}", piece, upgrade_cost);
        piece_gauge.fillAmount = (float)piece / upgrade_cost;
    }

    /// <summary>
    /// Same display for stage points against the level-up cost.
    /// </summary>
    public void Refresh_Sp_Gauge(Text txt_stage_point, Image stage_point_gauge, ref int stage_point, ref int lvup_cost)
    {

        txt_stage_point.text = string.Format("{0} / {1}", stage_point, lvup_cost);
        stage_point_gauge.fillAmount = (float)stage_point / lvup_cost;
    }

    /// <summary>
    /// Spends the grade-0 piece cost and starts the helper at grade 1, level 1 without any exp
    /// cost. Stats, inherit and damage are then recomputed.
    /// </summary>
    private void Unlock_Helper()
    {
        // upgrade_cost here is the grade 0 entry, set by Count_Upgrade_Cost when Setting or the
        // upgrade page runs for this helper.
        if (helper[select_helper_num].piece >= helper[select_helper_num].upgrade_cost)
        {
            helper[select_helper_num].piece -= helper[select_helper_num].upgrade_cost;
            select_helper.grade = 1;
            // Level 1 is what LvUp_Helper and IsPassiveSkill_On treat as unlocked, and with grade
            // 1 it caps levelling at 10.
            select_helper.lv = 1;
            Count_Stat(select_helper);
            Count_Inherit(select_helper);
            Count_Dmg(select_helper);
            select_helper.CountGradeAtkAmount();
            select_helper.CountLvAtkAmount();
            if (gm.first_count && select_helper.skill != null)
            {
                select_helper.skill.Refresh_Global_Skill();
            }
            gm.helper_box_mgr.Do_Unlock_Helper(this);

        }
        else
        {
            gm.mm.Pop_Message(gm.lm.not_enough_metarial);
        }
    }

    public void Play_Skill_Effect_Base()
    {
        eff_skill_base.SetActive(false);
        eff_skill_base.SetActive(true);
    }

    public void Open_Portrait()
    {
        // The portrait path uses helper_class, not the helper number.
        gm.mm.Open_Portrait("Dialog/portrait_" + select_helper.helper_class);
    }

    /// <summary>
    /// True for any unlocked helper (level above 0), whether or not it is equipped.
    /// </summary>
    public bool IsPassiveSkill_On(int helper_num)
    {
        if (helper[helper_num].lv > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Perk 1 counts only for the equipped helper at grade 5 or more; the Helper_Class overload
    /// matches by class instead of by number.
    /// </summary>
    public bool IsPerk1_On(int helper_num)
    {
        if (current_helper_num == helper_num && current_helper.grade>=5)
        {
            return true;
        }

        return false;
    }

    public bool IsPerk1_On(Helper_Class helperClass)
    {
        if (current_helper.helper_class == helperClass && current_helper.grade >= 5)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Perk 2 likewise needs the equipped helper at grade 10.
    /// </summary>
    public bool IsPerk2_On(int helper_num)
    {
        if (current_helper_num == helper_num && current_helper.grade >= 10)
        {
            return true;
        }

        return false;
    }

    public bool IsPerk2_On(Helper_Class helperClass)
    {
        if (current_helper.helper_class == helperClass && current_helper.grade >= 10)
        {
            return true;
        }

        return false;
    }
}
