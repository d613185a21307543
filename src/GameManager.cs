using System.Collections.Generic;
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's hub: references to every manager (set by the scene), the currencies it owns, and the
/// player's battle stats worked out from everything that feeds them.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public ExcelParser ep;

    public string gt_savename = "game_type";
    public string soul_savename = "soul";
    public string ruby_savename = "ruby";
    public string exp_savename = "exp";
    public string ultimate_stone_savename = "ultimate_stone";

    // managers
    public SpawnManager sm;
    public Player player;
    public InfoManager info;
    public QuestControl qc;
    public BotChecker_Avatar bc;
    public LanguageManager lm;
    public MessageManager mm;
    public NumberCounter nc;
    public BigIntStringfier bigIntStringfier;
    public DialogManager dm;
    public BackgroundManager bm;
    public ArtifactManager artifact_mgr;
    public AttackManager am;
    public HuntManager bhm;
    public CashManager cash_mgr;
    public Cheat cheat;
    public CloudManager cloud;
    public DailyCheck daily_check;
    public DailyQuest daily_quest;
    public DailyReward dr;
    public DevManager dev_mgr;
    public DungeonManager dungeon_mgr;
    public FoodManager food_mgr;
    public HelperBoxManager helper_box_mgr;
    public InstantStatManager instant_stat_mgr;
    public JewelDungeonManager jd;
    public KingReward king_reward;
    public MailManager mail_mgr;
    public HelperManager melee_helper_mgr;
    public HelperManager range_helper_mgr;
    public OptionManager om;
    public PerkSuperManager perkSuperMgr;
    public PetDungeonManager pet_dun;
    public ElementManager pm;
    public Purchaser purchaser;
    public RaidManager raid;
    public RankManager rank_mgr;
    public RebirthManager rebirth_mgr;
    public RiftManager rift_mgr;
    public RpManager rm;
    public RpDungeonManager rp_dun_mgr;
    public ServerManager server;
    public SkillManager skill_mgr;
    public SkillManager buff_skill_mgr;
    public SkinManager skin_helmet;
    public SkinManager skin_costume;
    public SkinManager skin_back;
    public SkinManager skin_effect;
    public SwordSkinManager skm;
    public SkinUpgradeManager skinUpgrade_mgr;
    public StagePointManager stage_point_mgr;
    public Buff buff_pwup;
    public Stat st_crit_mult;
    public Stat st_soulatk_mult;

    // artifacts, granted at the stage milestones
    public Artifact arti_slavepower;
    public Artifact arti_swordsmanship;
    public Artifact arti_atkmult;
    public Artifact arti_understagepowerup;
    public Artifact arti_debuff;
    public Artifact arti_atkmult_2;
    public Artifact arti_soulmult;
    public Artifact arti_bosstime;
    public Artifact arti_rpmult;
    public Artifact arti_rpatk;
    public Artifact arti_stage_skip;
    public Artifact arti_atkmult_3;
    public Artifact arti_stage_jump;
    public Artifact arti_rpmult_2;

    // scene objects
    public Animator p_ani;
    public Toggle tgl_auto_atk;
    public AudioSource[] as_dead;
    public AudioSource as_sound_eff;
    public GameObject eff_attack;
    public GameObject eff_get_item;
    public Image img_get_item;
    public Text txt_dmg;
    public Text txt_soul;
    public Text txt_ruby;

    public Color clr_atk = Color.white;
    public Color clr_crit = Color.red;
    public Color clr_helper;
    public Color clr_skill;

    // inspector values of the stats
    public int atk_origin = 5;
    public float crit_chance_origin = 10f;
    public float crit_mult_origin = 200f;
    public float soulatk_mult_origin = 500f;
    public float dash_crit_chance_origin = 20f;
    public int dash_crit_bonus = 100;
    public float boss_time_origin = 30f;

    public float time_mult = 1f;

    public bool first_count;
    public bool push_attack;
    public bool dungeon_over;

    // stats
    public BigInteger atk = new BigInteger(0);
    public BigInteger no_buffed_atk = new BigInteger(0);
    public float crit_chance;
    public BigInteger crit_dmg = new BigInteger(0);
    public BigInteger non_buffed_crit_dmg = new BigInteger(0);
    public float dash_crit_chance;
    public BigInteger crit_dmg_dash = new BigInteger(0);
    public BigInteger soulatk_dmg = new BigInteger(0);
    public BigInteger no_buffed_soulatk_dmg = new BigInteger(0);
    public float soulatk_crit_chance;
    public int get_soul_percent;
    public BigInteger drop_soul = new BigInteger(0);
    public BigInteger no_buffed_drop_soul = new BigInteger(0);
    public float monster_skip_chance;
    public float stage_jump_chance;
    public int helper_lv_atk;
    public BigInteger result_rp = new BigInteger(0);

    // ruby change tracking: gap_ruby is how far ruby moved from last_ruby while ruby_check is on
    public bool ruby_check;
    public int last_ruby;
    public int gap_ruby;

    private int counted_stage;

    private BigInteger _soul;
    public BigInteger soul
    {
        get { return _soul; }
        set
        {
            _soul = value;
            PlayerPrefs.SetString(soul_savename, _soul.ToString());
            txt_soul.text = string.Format("{0:N0}", _soul);
        }
    }

    private int _ruby;
    public int ruby
    {
        get { return _ruby; }
        set
        {
            _ruby = value;
            if (ruby_check)
            {
                gap_ruby = _ruby - last_ruby;
            }
            PlayerPrefs.SetInt(ruby_savename, _ruby);
            txt_ruby.text = string.Format("{0:N0}", _ruby);
        }
    }

    private int _exp;
    public int exp
    {
        get { return _exp; }
        set
        {
            _exp = value;
            PlayerPrefs.SetInt(exp_savename, _exp);
        }
    }

    private int _ultimate_stone;
    public int ultimate_stone
    {
        get { return _ultimate_stone; }
        set
        {
            _ultimate_stone = value;
            PlayerPrefs.SetInt(ultimate_stone_savename, _ultimate_stone);
        }
    }

    /// <summary>The monster being fought (the one just killed, until the player reaches the next).</summary>
    public Monster mob
    {
        get { return player.mob; }
    }

    void Awake()
    {
        instance = this;
        ep = new ExcelParser();

        if (PlayerPrefs.HasKey(gt_savename))
        {
            sm.gt = (SpawnManager.game_type)PlayerPrefs.GetInt(gt_savename);
        }
        else
        {
            sm.gt = SpawnManager.game_type.field;
        }

        Load();
        Setting_Artifact();
        st_crit_mult.Setting(crit_mult_origin, range_helper_mgr, new int[] { 3, 6 });
        st_soulatk_mult.Setting(soulatk_mult_origin, melee_helper_mgr, new int[] { 7 });
    }

    void Start()
    {
        // Every manager is awake now, so the stats can be counted from all their values.
        first_count = true;
        Refresh_Stats();
        // The monster chat window is on while the scene wakes, so the keeper takes its text; it shows once a keeper chats.
        sm.Window_Chat_Monster.SetActive(false);
    }

    void Update()
    {
        // The under-stage power-up depends on the stage, so a stage change recounts the attack.
        if (sm.monster_lv != counted_stage)
        {
            Count_Attack_Power();
        }
    }

    void Load()
    {
        soul = new BigInteger(PlayerPrefs.HasKey(soul_savename) ? PlayerPrefs.GetString(soul_savename) : "0");
        ruby = Load_Int_v3(ruby_savename, 0);
        exp = Load_Int_v3(exp_savename, 0);
        ultimate_stone = Load_Int_v3(ultimate_stone_savename, 0);

        last_ruby = ruby;
        gap_ruby = 0;
        ruby_check = true;
    }

    /// <summary>Names each artifact's keys and its amount per level, and loads its level.</summary>
    void Setting_Artifact()
    {
        arti_slavepower.Setting("arti_slavepower", 50);
        arti_swordsmanship.Setting("arti_swordsmanship", 5);
        arti_atkmult.Setting("arti_atkmult", 100);
        arti_understagepowerup.Setting("arti_understagepowerup", 200);
        arti_debuff.Setting("arti_debuff", 1);
        arti_atkmult_2.Setting("arti_atkmult_2", 200);
        arti_soulmult.Setting("arti_soulmult", 100);
        arti_bosstime.Setting("arti_bosstime", 10);
        arti_rpmult.Setting("arti_rpmult", 50);
        arti_rpatk.Setting("arti_rpatk", 100);
        arti_stage_skip.Setting("arti_stage_skip", 10);
        arti_atkmult_3.Setting("arti_atkmult_3", 300);
        arti_stage_jump.Setting("arti_stage_jump", 10);
        arti_rpmult_2.Setting("arti_rpmult_2", 100);
    }

    /// <summary>Counts every stat from scratch.</summary>
    public void Refresh_Stats()
    {
        st_crit_mult.Refresh();
        st_soulatk_mult.Refresh();
        Count_SoulAtk_Crit_Chance();
        Count_Monster_Skip_Chance();
        Count_Stage_Jump_Chance();
        Count_Get_Soul();
        Count_Attack_Power();
        info.info_swordsmanship_lv.text = string.Format("{0}", arti_swordsmanship.lv);
    }

    // ---------------------------------------------------------------- attack

    /// <summary>
    /// Attack = base attack x (100 + every attack percent) / 100 + the flat attack of owned effect
    /// skins; the power-up buff adds its percent on top. The damage stats that derive from it follow.
    /// </summary>
    public void Count_Attack_Power()
    {
        artifact_mgr.Count_Total_Arti_Lv();

        int percent = 100;
        // Each helper's grade and level attack as it stands now, so an unlock, upgrade or level-up counts at once.
        foreach (HelperManager helper_mgr in new HelperManager[] { melee_helper_mgr, range_helper_mgr })
        {
            foreach (Helper helper in helper_mgr.helper)
            {
                percent += helper.grade_atk + helper.lv_atk;
            }
        }
        percent += skin_helmet.skin_stat_repeat;
        percent += Sword_Upgrade_Percent();
        percent += arti_atkmult.total + arti_atkmult_2.total + arti_atkmult_3.total + arti_rpatk.total;
        if (sm.monster_lv < sm.highest_lv)
        {
            percent += arti_understagepowerup.total;
        }
        if (range_helper_mgr.IsPassiveSkill_On(5))
        {
            percent += range_helper_mgr.helper[5].global_skill * artifact_mgr.total_lv;
        }
        if (range_helper_mgr.IsPerk2_On(5))
        {
            percent += range_helper_mgr.helper[5].global_skill;
        }

        no_buffed_atk = new BigInteger(atk_origin) * percent / 100 + skin_effect.skin_stat_repeat;
        atk = no_buffed_atk;
        if (buff_pwup.is_on)
        {
            int buff_percent = buff_pwup.power_percent;
            if (range_helper_mgr.IsPerk2_On(4))
            {
                buff_percent *= 2;
            }
            atk = atk + atk * buff_percent / 100;
        }
        // A running buff skill adds its percent too; soul rush (buff skill 3) raises the soul attack instead.
        Skill buff_skill = buff_skill_mgr.current_skill;
        if (buff_skill.is_behaviour_on && buff_skill != buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL])
        {
            atk = atk + atk * buff_skill.buff_amount / 100;
        }
        counted_stage = sm.monster_lv;

        nc.Changer(null, atk, info.info_atk_power);

        Count_Critical_Damage_Atk();
        Count_Critical_Damage_Dash();
        Count_SoulAtk();
    }

    int Sword_Upgrade_Percent()
    {
        int percent = 0;
        for (int i = 0; i < skinUpgrade_mgr.skin_upgrade.Length; i++)
        {
            if (skinUpgrade_mgr.skin_upgrade[i].st == Skin_Type.sword)
            {
                percent += skinUpgrade_mgr.skin_upgrade[i].total_percent;
            }
        }
        return percent;
    }

    /// <summary>Critical multiplier in percent: the crit stat, back skins, rift blade stacks, range helper 3 and 6 grade 10.</summary>
    int Count_Crit_Mult()
    {
        int mult = (int)st_crit_mult.total + skin_back.skin_stat_repeat + DuelBlade_Atk_Stat_Mult();
        if (range_helper_mgr.IsPerk2_On(3))
        {
            mult += range_helper_mgr.helper[3].global_skill;
        }
        if (range_helper_mgr.IsPerk2_On(6))
        {
            mult += range_helper_mgr.helper[6].global_skill;
        }
        return mult;
    }

    int DuelBlade_Atk_Stat_Mult()
    {
        if (perkSuperMgr.IsPerkActive(EPerkType.DuelBlade, 4))
        {
            return perkSuperMgr.perk_DuelBlade.atkStatMult;
        }
        return 0;
    }

    public void Count_Critical_Damage_Atk()
    {
        int mult = Count_Crit_Mult();
        crit_dmg = atk * mult / 100;
        // The unbuffed values are what helpers take their share from; the slave power artifact raises them.
        non_buffed_crit_dmg = no_buffed_atk * mult / 100 * (100 + arti_slavepower.total) / 100;
        crit_chance = crit_chance_origin + arti_swordsmanship.total;

        info.info_crit_chance.text = string.Format("{0:N1}%", crit_chance);
        nc.Changer(null, crit_dmg, info.info_crit_dmg);

        Refresh_Helper_Dmg();
    }

    public void Count_Critical_Damage_Dash()
    {
        crit_dmg_dash = atk * (Count_Crit_Mult() + dash_crit_bonus) / 100;
        dash_crit_chance = dash_crit_chance_origin;

        nc.Changer(null, crit_dmg_dash, info.info_dash_atk);
        info.txt_dash_crit_chance.text = string.Format("{0:N1}%", dash_crit_chance);
    }

    public void Count_SoulAtk()
    {
        int mult = (int)st_soulatk_mult.total + DuelBlade_Atk_Stat_Mult();
        soulatk_dmg = atk * mult / 100;
        if (buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL].is_behaviour_on)
        {
            soulatk_dmg = soulatk_dmg + soulatk_dmg * buff_skill_mgr.skill[Skill.SOUL_RUSH_SKILL].buff_amount / 100;
        }
        no_buffed_soulatk_dmg = no_buffed_atk * mult / 100 * (100 + arti_slavepower.total) / 100;

        nc.Changer(null, soulatk_dmg, info.txt_soulatk_dmg);

        Refresh_Helper_Dmg();
        if (first_count)
        {
            perkSuperMgr.perk_shadow.CountAttackDamage();
        }
    }

    public void Count_SoulAtk_Crit_Chance()
    {
        soulatk_crit_chance = 0f;
        if (perkSuperMgr.IsPerkActive(EPerkType.SoulCrit, 0))
        {
            soulatk_crit_chance = perkSuperMgr.GetAmount<float>(EPerkType.SoulCrit, 0);
        }
    }

    /// <summary>Helper damage is a share of the player's crit and soul damage, so it follows them.</summary>
    void Refresh_Helper_Dmg()
    {
        melee_helper_mgr.Count_Dmg(melee_helper_mgr.current_helper);
        range_helper_mgr.Count_Dmg(range_helper_mgr.current_helper);
    }

    // ---------------------------------------------------------------- soul, rp, chances

    /// <summary>Soul bonus in percent: costume skins and the soul artifact.</summary>
    public void Count_Get_Soul()
    {
        get_soul_percent = skin_costume.skin_stat_repeat + arti_soulmult.total;
        info.info_tap_soul.text = string.Format("+{0:N0}%", get_soul_percent);
        Count_Drop_Soul();
    }

    /// <summary>Soul paid for the current monster: its drop plus the soul bonus.</summary>
    public void Count_Drop_Soul()
    {
        no_buffed_drop_soul = mob.drop_soul * (100 + get_soul_percent) / 100;
        drop_soul = no_buffed_drop_soul;
    }

    public void Count_Monster_Skip_Chance()
    {
        monster_skip_chance = arti_stage_skip.total;
    }

    void Count_Stage_Jump_Chance()
    {
        stage_jump_chance = arti_stage_jump.total;
        info.txt_stage_jump_chance.text = string.Format("{0:N0}%", stage_jump_chance);
    }

    public void Count_Rp_Reward(BigInteger rp)
    {
        result_rp = rp * (100 + arti_rpmult.total + arti_rpmult_2.total) / 100;
    }

    // ---------------------------------------------------------------- battle

    /// <summary>
    /// Takes dmg off the monster being fought. At 0 hp it dies into SpawnManager.Mob_Dead, which
    /// makes the waiting monster the next one; the player reaches it in Player.Update.
    /// </summary>
    public void Draw_Damage(BigInteger dmg, bool crit, Color clr)
    {
        Monster target = player.mob;
        if (target.god)
        {
            return;
        }

        target.hp = target.hp - dmg;
        nc.Changer(null, dmg, txt_dmg);
        txt_dmg.color = clr;

        if (target.hp <= 0)
        {
            target.hp = 0;
            target.god = true;
            target.Stop_Boss_Timer();
            // The kill by size: a named boss is big, another boss medium, any other monster small.
            if (target.named)
                qc.Add_Big_Mob_Count();
            else if (target.is_boss)
                qc.Add_Medium_Mob_Count();
            else
                qc.Add_Small_Mob_Count();
            sm.Mob_Dead();
        }
    }

    public void Atk_Motion_3()
    {
        p_ani.SetTrigger("atk_3");
    }

    public void PlayAttackEffect()
    {
        eff_attack.SetActive(false);
        eff_attack.SetActive(true);
    }

    /// <summary>Shows the icon of the item just gained.</summary>
    public void Effect_Get_Item(string item)
    {
        img_get_item.sprite = Resources.Load<Sprite>("Icon/" + item);
        eff_get_item.SetActive(false);
        eff_get_item.SetActive(true);
    }

    public void Empty_Action()
    {
    }

    public void Play_SoundEff(string sound_name)
    {
        as_sound_eff.clip = Resources.Load<AudioClip>("Sounds/" + sound_name);
        as_sound_eff.Play();
    }

    public void Close_Buy_Message()
    {
        mm.Close_Buy_Message();
    }

    public void GoToMain()
    {
        info.Save();
        SceneManager.LoadScene("Main");
    }

    // ---------------------------------------------------------------- language and saves

    public void Language_Changer(List<Language_Data> list, int index, ref string str)
    {
        str = LanguageChanger_v2(list, index);
    }

    public string LanguageChanger_v2(List<Language_Data> list, int index)
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            return list[index].kor;
        }
        return list[index].eng;
    }

    /// <summary>Loads the int saved under key into value; a missing key is saved with the default first.</summary>
    public void Load_Int_v2(ref string key, ref int value, int default_value)
    {
        value = Load_Int_v3(key, default_value);
    }

    public int Load_Int_v3(string key, int default_value)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, default_value);
        }
        return PlayerPrefs.GetInt(key);
    }
}
