/*
 * Builds the whole main scene in code. Register hands Build to SceneManager under the name "Main",
 * and Build creates every object, attaches components, fills their fields and stores the managers
 * on the GameManager it creates first. That GameManager is kept in the static gm so the helper
 * methods can wire references back to it, so gm must be set before any helper that reads it. Obj,
 * Add, Rect, Values and Mobs do the repeated object, component and array work, and the larger
 * helpers each build one manager with its child objects and return it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The main scene in code, as the scene file would hold it: its objects, their components, the inspector values and the references between them.
/// </summary>
public class MainScene
{
    /// <summary>
    /// Set once at the start of Build; Player_Object, Helper and Quest_Control read it, so they
    /// throw on a null gm if called before that.
    /// </summary>
    static GameManager gm;

    public static void Register()
    {
        // Register itself creates nothing; it only hands Build over under the name "Main".
        SceneManager.RegisterScene("Main", Build);
    }

    /// <summary>
    /// Builds one avatar template. The root carries the SpriteRenderer, PvpAvatar and Animator, and
    /// the Back, Costume, Helmet and Sword children are wired into the avatar. Hand is created but
    /// nothing references it.
    /// </summary>
    static GameObject Avatar_Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        PvpAvatar avatar = go.AddComponent<PvpAvatar>();
        avatar.ani = go.AddComponent<Animator>();
        avatar.img_back = Add<SpriteRenderer>("Back", go.transform);
        avatar.img_costume = Add<SpriteRenderer>("Costume", go.transform);
        avatar.img_helmet = Add<SpriteRenderer>("Helmet", go.transform);
        avatar.img_sword = Add<SpriteRenderer>("Sword", go.transform);
        Add<SpriteRenderer>("Hand", go.transform);
        return go;
    }

    static void Build()
    {
        // Both avatar prefabs come from the same template and differ only by name. They are
        // registered before any manager is added.
        Resources.RegisterPrefab("AvatarPrefab/AvatarForRanking", Avatar_Prefab("AvatarForRanking"));
        Resources.RegisterPrefab("AvatarPrefab/AvatarForMonster", Avatar_Prefab("AvatarForMonster"));
        // Unity runs Awake inside AddComponent on an active object, so each component's Awake sees
        // only what was built before it; keep that in mind when reordering these lines.
        gm = Add<GameManager>("GameManager");
        // This AudioSource array is only sized, so its three entries stay null here, as do the
        // entries of the other sized component arrays in this builder.
        gm.as_dead = new AudioSource[3];
        gm.clr_helper = new Color(0.4f, 0.8f, 1f);
        gm.clr_skill = new Color(1f, 0.6f, 0.1f);

        gm.lm = Add<Language_Menu>("Language_Menu");

        Camera cam = Add<Camera>("Main Camera");
        // This shake moves the camera's own transform.
        cam.gameObject.AddComponent<Shake>().camTransform = cam.transform;
        Canvas canvas = Add<Canvas>("Canvas");
        canvas.worldCamera = cam;
        canvas.gameObject.AddComponent<RectTransform>();
        // The UI parts built below are parented under this canvas transform.
        Transform ui = canvas.transform;

        gm.nc = Add<NumberCounter>("NumberCounter");
        gm.bigIntStringfier = Add<BigIntStringfier>("BigIntStringfier");
        gm.mm = Message_Manager();
        gm.dm = Add<DialogManager>("DialogManager");
        Add<EscapeKeyHandler>("EscapeKeyHandler");
        Add<AudioManager>("AudioManager");
        gm.cloud = Add<CloudManager>("CloudManager");
        gm.server = Add<ServerManager>("ServerManager");
        gm.purchaser = Add<Purchaser>("Purchaser");
        gm.om = Add<OptionManager>("OptionManager");
        gm.daily_check = Add<DailyCheck>("DailyCheck");
        gm.dr = Add<DailyReward>("DailyReward");
        gm.daily_quest = Add<DailyQuest>("DailyQuest");
        gm.dev_mgr = Add<DevManager>("DevManager");
        gm.mail_mgr = Add<MailManager>("MailManager");
        gm.cash_mgr = Add<CashManager>("CashManager");
        gm.cheat = Add<Cheat>("Cheat");
        // Cheat exists in the scene but starts inactive.
        gm.cheat.gameObject.SetActive(false);
        gm.am = Add<AttackManager>("AttackManager");

        // currencies, dungeons and modes
        gm.rm = Add<RpManager>("RpManager");
        gm.pm = Add<ElementManager>("ElementManager");
        gm.stage_point_mgr = Add<StagePointManager>("StagePointManager");
        gm.rift_mgr = Add<RiftManager>("RiftManager");
        gm.rp_dun_mgr = Add<RpDungeonManager>("RpDungeonManager");
        gm.jd = Add<JewelDungeonManager>("JewelDungeonManager");
        gm.pet_dun = Add<PetDungeonManager>("PetDungeonManager");
        gm.food_mgr = Add<FoodManager>("FoodManager");
        gm.bhm = Add<HuntManager>("HuntManager");
        gm.raid = Add<RaidManager>("RaidManager");
        Add<TowerDungeonManager>("TowerDungeonManager");
        // FoodManager.Get_Clear_Reward calls gm.dungeon_mgr, which is set here.
        gm.dungeon_mgr = Add<DungeonManager>("DungeonManager");
        gm.rank_mgr = Add<RankManager>("RankManager");
        gm.rebirth_mgr = Add<RebirthManager>("RebirthManager");
        gm.king_reward = Add<KingReward>("KingReward");
        Add<PvpManager>("PvpManager");
        gm.bm = Add<BackgroundManager>("Background");
        // The background object also carries the menu control and a second shake, which moves the
        // background rather than the camera.
        gm.bm.img_background = gm.bm.gameObject.AddComponent<SpriteRenderer>();
        gm.bm.gameObject.AddComponent<MenuControl>();
        gm.bm.gameObject.AddComponent<Shake_v2>().camTransform = gm.bm.transform;

        // artifacts and stats
        gm.artifact_mgr = Add<ArtifactManager>("ArtifactManager");
        // Every artifact is a child of ArtifactManager; the stats and the buff after them are root
        // objects.
        Transform arti = gm.artifact_mgr.transform;
        gm.arti_slavepower = Add<Artifact>("arti_slavepower", arti);
        gm.arti_swordsmanship = Add<Artifact>("arti_swordsmanship", arti);
        gm.arti_atkmult = Add<Artifact>("arti_atkmult", arti);
        gm.arti_understagepowerup = Add<Artifact>("arti_understagepowerup", arti);
        gm.arti_debuff = Add<Artifact>("arti_debuff", arti);
        gm.arti_atkmult_2 = Add<Artifact>("arti_atkmult_2", arti);
        gm.arti_soulmult = Add<Artifact>("arti_soulmult", arti);
        gm.arti_bosstime = Add<Artifact>("arti_bosstime", arti);
        gm.arti_rpmult = Add<Artifact>("arti_rpmult", arti);
        gm.arti_rpatk = Add<Artifact>("arti_rpatk", arti);
        gm.arti_stage_skip = Add<Artifact>("arti_stage_skip", arti);
        gm.arti_atkmult_3 = Add<Artifact>("arti_atkmult_3", arti);
        gm.arti_stage_jump = Add<Artifact>("arti_stage_jump", arti);
        gm.arti_rpmult_2 = Add<Artifact>("arti_rpmult_2", arti);
        gm.st_crit_mult = Add<Stat>("st_crit_mult");
        gm.st_soulatk_mult = Add<Stat>("st_soulatk_mult");
        gm.buff_pwup = Add<Buff>("buff_pwup");

        gm.info = Add<InfoManager>("InfoManager");
        gm.info.txt_item_name = new Text[20];
        gm.instant_stat_mgr = Instant_Stat_Manager();

        // field
        gm.player = Player_Object();
        gm.sm = Spawn_Manager(ui);

        // One manager per Helper_Type, each with its own damage colour; the range colour matches
        // gm.clr_helper.
        gm.melee_helper_mgr = Helper_Manager("Helper_Melee", Helper_Type.melee, new Color(1f, 0.85f, 0.3f), ui);
        gm.range_helper_mgr = Helper_Manager("Helper_Range", Helper_Type.range, new Color(0.4f, 0.8f, 1f), ui);
        gm.helper_box_mgr = Add<HelperBoxManager>("HelperBoxManager");

        gm.skill_mgr = Skill_Manager("Skill_Deal", skill_type.deal, "deal");
        gm.buff_skill_mgr = Skill_Manager("Skill_Buff", skill_type.buff, "buff");
        gm.perkSuperMgr = Perk_Super_Manager();
        gm.tgl_auto_atk = Add<Toggle>("Tgl_Auto_Atk", ui);
        // Auto attack starts switched on.
        gm.tgl_auto_atk.isOn = true;

        // skins
        Transform win_skin = Add<SkinUiControl>("Win_Skin", ui).transform;
        // Every skin type gets one slot per row of the skin CSV, so all four managers and the hand
        // colour array share skin_count.
        int skin_count = CSVReader.Read_Text("skin").Count;
        gm.skin_helmet = Skin_Manager("Skin_Helmet", Skin_Type.helmet, "helmet", "Skin/Helmet/", skin_count, win_skin);
        gm.skin_costume = Skin_Manager("Skin_Costume", Skin_Type.costume, "costume", "Skin/Costume/", skin_count, win_skin);
        gm.skin_back = Skin_Manager("Skin_Back", Skin_Type.back, "back", "Skin/Back/", skin_count, win_skin);
        gm.skin_effect = Skin_Manager("Skin_Effect", Skin_Type.effect, "effect", "Skin/Effect/", skin_count, win_skin);
        gm.skm = Add<SwordSkinManager>("Skin_Sword", win_skin);
        // Sized to skin_count so every costume index has a hand colour; all of them are white.
        gm.skin_costume.data_hand_color = new Color[skin_count];
        for (int i = 0; i < skin_count; i++)
        {
            gm.skin_costume.data_hand_color[i] = Color.white;
        }
        gm.skinUpgrade_mgr = Skin_Upgrade_Manager(win_skin);

        gm.qc = Quest_Control(ui);
        Shop_Manager(ui);
        gm.bc = Bot_Checker(ui);

        // epic sword
        Add<EpicSwordManager>("EpicSwordManager");
        Add<EpicSwordTutorial>("EpicSwordTutorial");
        Add<EpicSwordTester>("EpicSwordTester");

        // the rest of the scene
        Add<UnlockContents>("UnlockContents");
        Add<VipManager>("VipManager");
        Add<CrashlyticsInit>("CrashlyticsInit");
        Add<Singleton>("Singleton");
        // SpecialEventCreater becomes a child of the SpecialEventManager object created in the
        // same line.
        Add<SpecialEventCreater>("SpecialEventCreater", Add<SpecialEventManager>("SpecialEventManager").transform);
        Add<RubyChanger>("RubyChanger", ui);
        Add<Version_Check>("Version_Check", ui);
        Send_Item();
        Ruby_Fly();
        Daily_Event(ui);
        Iap_Cost_Text_Manager(ui);
        World_Effect();
        Add<SoulAttack>("SoulAttack", ui).percent_origin = 100f;
        Labels(ui);
        Ui_Positions(ui);
        Button btn_sword = Add<Button>("Btn_Sword_Menu", ui);
        // The sword menu button plays the "click" sound through SoundEffect_Click.
        btn_sword.gameObject.AddComponent<SoundEffect_Click>().sound_name = "click";
    }

    // helpers

    static GameObject Obj(string name, Transform parent = null)
    {
        // With a parent the new object is attached to it; with null it stays at the scene root.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go;
    }

    /// <summary>
    /// Every Add call makes its own GameObject, so two components added this way never share an
    /// object. To put more components on one object, call AddComponent on its gameObject, as Build
    /// does.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Creates a new object with a RectTransform whose sizeDelta is width by height.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float width, float height)
    {
        RectTransform rect = Obj(name, parent).AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    /// <summary>
    /// Returns count ints from start, going up by step: Values(10, 10, 10) gives 10, 20, up to 100,
    /// and Values(11, 5, 1) gives 5 to 15. A count of 0 gives an empty array.
    /// </summary>
    static int[] Values(int count, int start, int step)
    {
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = start + step * i;
        }
        return values;
    }

    /// <summary>
    /// Wraps the mobs, in call order, into one world_mob_list.
    /// </summary>
    static world_mob_list Mobs(params mob_list[] mob)
    {
        return new world_mob_list { mob = mob };
    }

    // managers with their parts

    static MessageManager Message_Manager()
    {
        // Builds the sword window with its SWORD and SKILL tabs, sets it to reset to tab 0, and
        // hides it before returning.
        MessageManager mm = Add<MessageManager>("MessageManager");
        mm.win_sword = Obj("Win_Sword", mm.transform);
        Menu menu = mm.win_sword.AddComponent<Menu>();
        menu.windows = new GameObject[] { Obj("Tab_SWORD", mm.win_sword.transform), Obj("Tab_SKILL", mm.win_sword.transform) };
        menu.reset = true;
        menu.reset_num = 0;
        mm.win_sword.SetActive(false);
        return mm;
    }

    static InstantStatManager Instant_Stat_Manager()
    {
        InstantStatManager mgr = Add<InstantStatManager>("InstantStatManager");
        // One icon per EInstantStatType value, in declaration order, placed 60 units apart along
        // x: the third value sits at x = 120.
        EInstantStatType[] types = (EInstantStatType[])System.Enum.GetValues(typeof(EInstantStatType));
        mgr.icons = new InstantStat[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            mgr.icons[i] = Add<InstantStat>("InstantStat_" + types[i], mgr.transform);
            mgr.icons[i].type = types[i];
            mgr.icons[i].transform.localPosition = new Vector3(60f * i, 0f, 0f);
        }
        return mgr;
    }

    static Player Player_Object()
    {
        Player player = Add<Player>("Player");
        // The player's Animator is stored on the GameManager as p_ani, not on the player.
        gm.p_ani = player.gameObject.AddComponent<Animator>();
        player.img_back = Add<SpriteRenderer>("Back", player.transform);
        player.img_hand = Add<SpriteRenderer>("Hand", player.transform);
        player.img_helmet = Add<SpriteRenderer>("Helmet", player.transform);
        // Two monsters, A as player.mob and B as player.wait_mob, both at local x = 3 from the
        // player.
        player.mob = Monster("Monster_A", player.transform);
        player.wait_mob = Monster("Monster_B", player.transform);
        return player;
    }

    /// <summary>
    /// Builds a monster with its sprite, an Animator on the sprite child, and a panel with name and
    /// boss-time texts that starts hidden.
    /// </summary>
    static Monster Monster(string name, Transform parent)
    {
        Monster mob = Add<Monster>(name, parent);
        mob.transform.localPosition = new Vector3(3f, 0f, 0f);
        mob.img = Add<SpriteRenderer>("Img", mob.transform);
        mob.m_ani = mob.img.gameObject.AddComponent<Animator>();
        mob.obj_monster_info = Obj("Monster_Info", mob.transform);
        mob.txt_name = Add<Text>("txt_mob_name", mob.obj_monster_info.transform);
        mob.txt_boss_time = Add<Text>("txt_boss_time", mob.obj_monster_info.transform);
        mob.obj_monster_info.SetActive(false);
        return mob;
    }

    static SpawnManager Spawn_Manager(Transform ui)
    {
        SpawnManager sm = Add<SpawnManager>("SpawnManager");
        sm.mob_data = sm.gameObject.AddComponent<MobData>();
        // Uses the player's first monster instead of creating a new one.
        sm.mob = gm.player.mob;
        sm.txt_stage = Add<Text>("txt_stage", ui);
        sm.txt_killcount = Add<Text>("txt_killcount", ui);
        sm.Window_Chat_Monster = Obj("Window_Chat_Monster", ui);
        Add<Text>("txt_chat_monster", sm.Window_Chat_Monster.transform);

        // The ten worlds: world_name, world_color, wml and bossinfo each hold ten entries, listed
        // in the same world order.
        sm.world_name = new string[] { "Grassland", "Forest", "Desert", "Snowfield", "Volcano", "Swamp", "Ruins", "Dragon Peak", "Bone Graveyard", "Abyss" };
        sm.world_color = new Color[]
        {
            new Color(0.6f, 0.9f, 0.5f), new Color(0.3f, 0.6f, 0.3f), new Color(0.95f, 0.85f, 0.55f), new Color(0.85f, 0.95f, 1f), new Color(1f, 0.45f, 0.25f),
            new Color(0.45f, 0.55f, 0.35f), new Color(0.7f, 0.65f, 0.55f), new Color(0.8f, 0.35f, 0.3f), new Color(0.6f, 0.6f, 0.65f), new Color(0.35f, 0.25f, 0.5f)
        };
        sm.rift_color = new Color(0.6f, 0.3f, 0.9f);
        sm.wml = new world_mob_list[]
        {
            Mobs(mob_list.slime, mob_list.mushroom), Mobs(mob_list.bat, mob_list.spider), Mobs(mob_list.scorpion, mob_list.mummy),
            Mobs(mob_list.yeti, mob_list.ice_golem), Mobs(mob_list.imp, mob_list.fire_spirit), Mobs(mob_list.goblin, mob_list.orc),
            Mobs(mob_list.ghost, mob_list.wraith), Mobs(mob_list.wolf, mob_list.boar), Mobs(mob_list.skeleton, mob_list.zombie),
            Mobs(mob_list.gargoyle, mob_list.dark_knight)
        };
        sm.bossinfo = new BossInfo[]
        {
            new BossInfo { mob_kind = mob_list.king_slime, mob_name = "King Slime" },
            new BossInfo { mob_kind = mob_list.giant_spider, mob_name = "Giant Spider" },
            new BossInfo { mob_kind = mob_list.sand_worm, mob_name = "Sand Worm" },
            new BossInfo { mob_kind = mob_list.frost_giant, mob_name = "Frost Giant" },
            new BossInfo { mob_kind = mob_list.demon, mob_name = "Demon" },
            new BossInfo { mob_kind = mob_list.goblin_chief, mob_name = "Goblin Chief" },
            new BossInfo { mob_kind = mob_list.banshee, mob_name = "Banshee" },
            new BossInfo { mob_kind = mob_list.alpha_wolf, mob_name = "Alpha Wolf" },
            new BossInfo { mob_kind = mob_list.lich, mob_name = "Lich" },
            new BossInfo { mob_kind = mob_list.dark_lord, mob_name = "Dark Lord" }
        };
        // The rift and dungeon mob lists are each a single world_mob_list, not one per world.
        sm.rift_mob_list = Mobs(mob_list.rift_spirit, mob_list.rift_knight);
        sm.rp_dun_mob_list = Mobs(mob_list.rp_slime, mob_list.rp_bat);
        sm.jewel_mob_list = Mobs(mob_list.jewel_golem, mob_list.jewel_bat, mob_list.jewel_mole);
        sm.pet_fire_mob_list = Mobs(mob_list.fire_elemental, mob_list.salamander);
        sm.pet_water_mob_list = Mobs(mob_list.water_elemental, mob_list.undine);
        sm.pet_earth_mob_list = Mobs(mob_list.earth_elemental, mob_list.gnome);
        sm.bounty_mob_list = Mobs(mob_list.bounty_orc, mob_list.bounty_troll, mob_list.bounty_ogre, mob_list.bounty_minotaur, mob_list.bounty_hydra,
            mob_list.dragon_red, mob_list.king_skull, mob_list.dragon_black, mob_list.time_keeper, mob_list.hunter);
        return sm;
    }

    static HelperManager Helper_Manager(string name, Helper_Type type, Color color, Transform ui)
    {
        HelperManager mgr = Add<HelperManager>(name);
        mgr.helper_type = type;
        mgr.color_helper_dmg = color;
        mgr.ani_helper = Add<Animator>("Ani_Helper", mgr.transform);
        mgr.ani_helper.gameObject.AddComponent<SpriteRenderer>();
        mgr.star = new Image[5];
        mgr.btn_skill = new Button[4];
        mgr.skill_locker = new GameObject[4];
        mgr.helper_audio = new AudioSource[2];
        // Ten upgrade costs: 10, 20, up to 100. upgrade_exp and data_helper_indie_atk are eleven
        // zeros here.
        mgr.upgrade_cost = Values(10, 10, 10);
        mgr.upgrade_exp = new int[11];
        mgr.data_helper_indie_atk = new int[11];

        // Eleven helpers, numbered 0 to 10, each with a card under a name_List object on the
        // canvas; ui_helper[i] holds the card of helper[i].
        int count = 11;
        mgr.helper = new Helper[count];
        mgr.ui_helper = new GameObject[count];
        Transform list = Obj(name + "_List", ui).transform;
        for (int i = 0; i < count; i++)
        {
            mgr.helper[i] = Helper(mgr, type, i);
            mgr.ui_helper[i] = Helper_Card(i, list);
        }
        return mgr;
    }

    /// <summary>
    /// Builds helper num under its manager with eleven-entry data arrays, all zero. It then
    /// attaches the skill component chosen by type and number; helper 0 returns with no skill
    /// component at all.
    /// </summary>
    static Helper Helper(HelperManager mgr, Helper_Type type, int num)
    {
        GameObject go = Obj("Helper (" + num + ")", mgr.transform);
        Helper helper = go.AddComponent<Helper>();
        helper.gm = gm;
        helper.helper_mgr = mgr;
        helper.num = num;
        helper.star = new Image[5];
        helper.swing = new Animator[3];
        helper.data_atk_speed = new float[11];
        helper.data_crit_chance = new int[11];
        helper.data_crit_mult = new int[11];
        helper.data_global_skill = new int[11];
        helper.data_skill_cool = new float[11];
        if (num == 0)
        {
            return helper;
        }

        // Melee 7 and range 7 are the only helpers given a class here: necro and temporal.
        if (type == Helper_Type.melee && num == 7)
        {
            helper.helper_class = Helper_Class.necro;
            HelperSkill_Melee_7 skill = go.AddComponent<HelperSkill_Melee_7>();
            skill.skill_type = helper_skill_type.buff;
            // Eleven multipliers, 100, 120, up to 300, and eleven times from 10f to 20f.
            skill.data_active_skill_mult = Values(11, 100, 20);
            skill.data_active_skill_time = new float[11];
            for (int g = 0; g < 11; g++)
            {
                skill.data_active_skill_time[g] = 10f + g;
            }
            helper.skill = skill;
        }
        else if (type == Helper_Type.range && num == 3)
        {
            HelperSkill_Range_3 skill = go.AddComponent<HelperSkill_Range_3>();
            // Repeat counts rise by one every two entries, from 1 at index 0 to 6 at index 10.
            skill.active_skill_atk_repeat = new int[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6 };
            skill.eff_arrow = new GameObject[6];
            skill.active_skill_min_dmg = 300;
            skill.active_skill_max_dmg = 500;
            helper.skill = skill;
        }
        else if (type == Helper_Type.range && num == 4)
        {
            helper.skill = go.AddComponent<HelperSkill_Range_4>();
        }
        else if (type == Helper_Type.range && num == 5)
        {
            HelperSkill_Range_5 skill = go.AddComponent<HelperSkill_Range_5>();
            skill.skill_type = helper_skill_type.buff;
            // Eleven times, from 5 to 15.
            skill.data_active_skill_time = Values(11, 5, 1);
            helper.skill = skill;
        }
        else if (type == Helper_Type.range && num == 6)
        {
            HelperSkill_Range_6 skill = go.AddComponent<HelperSkill_Range_6>();
            // Range 6 and range 7 get the same multipliers: 10, 12, up to 30.
            skill.data_active_skill_mult = Values(11, 10, 2);
            helper.skill = skill;
        }
        else if (type == Helper_Type.range && num == 7)
        {
            helper.helper_class = Helper_Class.temporal;
            HelperSkill_Range_7 skill = go.AddComponent<HelperSkill_Range_7>();
            skill.data_active_skill_mult = Values(11, 10, 2);
            helper.skill = skill;
        }
        else
        {
            // Every other helper from 1 upward gets the plain HelperSkill.
            helper.skill = go.AddComponent<HelperSkill>();
        }
        return helper;
    }

    /// <summary>
    /// Builds a helper card: a gauge bar and text, five star images and an equip button with its
    /// label. These star images are not assigned to Helper.star.
    /// </summary>
    static GameObject Helper_Card(int num, Transform parent)
    {
        GameObject card = Obj("Card (" + num + ")", parent);
        Add<Image>("Gauge_Bar", card.transform);
        Add<Text>("Gauge_Txt", card.transform);
        for (int j = 0; j < 5; j++)
        {
            Add<Image>("star (" + j + ")", card.transform);
        }
        Button equip = Add<Button>("Button_Equip", card.transform);
        Add<Text>("Text", equip.transform);
        return card;
    }

    /// <summary>
    /// Builds ten skills for one skill_type and derives the save names from kind: "deal" gives
    /// current_deal_skill, deal_skill_cool_time and deal_rfp_skill. Both managers share
    /// buff_skill_open.
    /// </summary>
    static SkillManager Skill_Manager(string name, skill_type type, string kind)
    {
        SkillManager mgr = Add<SkillManager>(name);
        mgr.st = type;
        mgr.current_skill_savename = "current_" + kind + "_skill";
        mgr.buff_skill_open_savename = "buff_skill_open";
        mgr.cool_time_savename = kind + "_skill_cool_time";
        mgr.rfp_skill_savename = kind + "_rfp_skill";

        int count = 10;
        mgr.skill = new Skill[count];
        for (int i = 0; i < count; i++)
        {
            Skill skill = Add<Skill>("Skill (" + i + ")", mgr.transform);
            skill.skill_icon_path = kind + "_" + i;
            skill.skill_sound_path = "Skill";
            switch (type)
            {
                case skill_type.deal:
                    // Deal skill i has cooldown 30 + 5i and damage multiplier 20 + 10i, so skill 9
                    // has a cooldown of 75 and a multiplier of 110; runtime is 1 for every deal
                    // skill.
                    skill.cooltime_origin = 30f + 5f * i;
                    skill.runtime_origin = 1f;
                    skill.dmg_mult = 20 + 10 * i;
                    break;
                case skill_type.buff:
                    // Buff skills all share a cooldown of 120 and a runtime of 30, and dmg_mult is
                    // left unset.
                    skill.cooltime_origin = 120f;
                    skill.runtime_origin = 30f;
                    break;
            }
            mgr.skill[i] = skill;
        }
        if (type == skill_type.deal)
        {
            // The lockers over the buff skill, shown until it is unlocked.
            mgr.obj_locker = Obj("Obj_Locker", mgr.transform);
            mgr.obj_buff_locker = Obj("Obj_Buff_Locker", mgr.transform);
        }
        return mgr;
    }

    static PerkSuperManager Perk_Super_Manager()
    {
        // Each perk is a child of the manager. DuelBlade gets a stack object and a sub-sword
        // Animator with its own SpriteRenderer; Shadow gets a hidden shadow base; SoulCrit gets a
        // blade renderer and four sprite slots.
        PerkSuperManager mgr = Add<PerkSuperManager>("PerkSuperManager");
        mgr.perk_empty = Add<Perk_Empty>("Perk_Empty", mgr.transform);
        mgr.perk_global = Add<PerkManager>("Perk_Global", mgr.transform);
        mgr.perk_execute = Add<Perk_Execute>("Perk_Execute", mgr.transform);

        Perk_DuelBlade duel = Add<Perk_DuelBlade>("Perk_DuelBlade", mgr.transform);
        duel.objStack = Obj("Obj_Stack", duel.transform);
        duel.objStack.AddComponent<Animator>();
        duel.animSubSword = Add<Animator>("Sub_Sword", duel.transform);
        duel.imgSubSword = duel.animSubSword.gameObject.AddComponent<SpriteRenderer>();
        mgr.perk_DuelBlade = duel;

        Perk_Shadow shadow = Add<Perk_Shadow>("Perk_Shadow", mgr.transform);
        GameObject shadow_base = Obj("Shadow", shadow.transform);
        shadow.anim_shadow_monster = Add<Animator>("Shadow_Monster", shadow_base.transform);
        // The shadow base starts inactive, so anim_shadow_monster sits on an inactive object until
        // something activates it.
        shadow_base.SetActive(false);
        shadow.effAttack = new GameObject[3];
        mgr.perk_shadow = shadow;

        Perk_SoulCrit soulcrit = Add<Perk_SoulCrit>("Perk_SoulCrit", mgr.transform);
        soulcrit.img_blade = Add<SpriteRenderer>("Blade", soulcrit.transform);
        soulcrit.sprite_blade = new Sprite[4];
        mgr.perk_soulcrit = soulcrit;
        return mgr;
    }

    /// <summary>
    /// Builds one skin type's manager under the skin window, with count skins on a 450 by 90 base.
    /// Save names come from kind, so "helmet" gives skin_helmet_ and current_skin_helmet.
    /// </summary>
    static SkinManager Skin_Manager(string name, Skin_Type type, string kind, string route, int count, Transform parent)
    {
        SkinManager mgr = Add<SkinManager>(name, parent);
        mgr.st = type;
        mgr.skin_savename = "skin_" + kind + "_";
        mgr.current_skin_savename = "current_skin_" + kind;
        mgr.sprite_route = route;
        mgr.obj_base = Rect("Skin_Base", mgr.transform, 450f, 90f).gameObject;
        mgr.obj_base.AddComponent<ContentSizeFitter>();
        mgr.obj_base.AddComponent<GridLayoutGroup>();
        mgr.skin = new Skin[count];
        for (int i = 0; i < count; i++)
        {
            Skin skin = Add<Skin>(name + "_" + i, mgr.obj_base.transform);
            // Five skins per row, 90 apart, starting at x = -180. i / 5 is integer division, so
            // skin 7 sits at (0, -90).
            skin.transform.localPosition = new Vector3(-180f + 90f * (i % 5), -90f * (i / 5), 0f);
            skin.st = type;
            skin.sm = mgr;
            skin.img_icon = skin.gameObject.AddComponent<Image>();
            mgr.skin[i] = skin;
        }
        return mgr;
    }

    static SkinUpgradeManager Skin_Upgrade_Manager(Transform parent)
    {
        SkinUpgradeManager mgr = Add<SkinUpgradeManager>("SkinUpgradeManager", parent);
        // Four upgrade tracks, including sword, whose skins use SwordSkinManager rather than a
        // SkinManager; every track gets increase percents 1, 2 and 3.
        Skin_Type[] tracks = { Skin_Type.helmet, Skin_Type.costume, Skin_Type.back, Skin_Type.sword };
        mgr.skin_upgrade = new SkinUpgrade[tracks.Length];
        for (int i = 0; i < tracks.Length; i++)
        {
            SkinUpgrade track = Add<SkinUpgrade>("SkinUpgrade_" + tracks[i], mgr.transform);
            track.st = tracks[i];
            track.data_increase_percent = new int[] { 1, 2, 3 };
            mgr.skin_upgrade[i] = track;
        }
        return mgr;
    }

    static QuestControl Quest_Control(Transform ui)
    {
        QuestControl qc = Add<QuestControl>("QuestControl", ui);
        // data_name and count are sized by the number of Quest_Type values, while data_goal and
        // data_reward have their own fixed lengths of 11 and 8.
        int types = System.Enum.GetValues(typeof(Quest_Type)).Length;
        qc.data_name = new string[types];
        qc.count = new int[types];
        qc.data_goal = new int[] { 300, 100, 10, 10, 10, 3, 30, 3, 50, 30, 10 };
        qc.data_reward = new int[] { 0, 50, 100, 1, 10, 5, 5, 10 };
        // Three quest slots, each given the GameManager; quest_types has one entry per slot.
        qc.quest = new Quest[3];
        qc.quest_types = new int[qc.quest.Length];
        for (int i = 0; i < qc.quest.Length; i++)
        {
            qc.quest[i] = Add<Quest>("Quest_" + i, qc.transform);
            qc.quest[i].gm = gm;
        }
        return qc;
    }

    static void Shop_Manager(Transform ui)
    {
        ShopManager shop = Add<ShopManager>("ShopManager", ui);
        // Two sandwatch items whose name, cost and kill arrays line up by index: item 0 has cost
        // 50 and kill 100, item 1 has cost 200 and kill 500. The ShopManager is not stored on the
        // GameManager.
        shop.sandwatch = new Item[] { Add<Item>("Sandwatch (0)", shop.transform), Add<Item>("Sandwatch (1)", shop.transform) };
        shop.data_sandwatch_name = new string[] { "sand_watch_0", "sand_watch_1" };
        shop.data_sandwatch_cost = new int[] { 50, 200 };
        shop.data_sandwatch_kill = new int[] { 100, 500 };
    }

    static BotChecker_Avatar Bot_Checker(Transform ui)
    {
        BotChecker_Avatar bc = Add<BotChecker_Avatar>("BotChecker", ui);
        bc.gameObject.AddComponent<RectTransform>();
        // Four 150-wide slots across a 600-wide parent, at x = -225 + 150i: -225, -75, 75 and 225.
        // Each slot has a hidden Check child.
        bc.SelectionParentRect = Rect("Selections", bc.transform, 600f, 150f);
        for (int i = 0; i < 4; i++)
        {
            RectTransform slot = Rect("Selection (" + i + ")", bc.SelectionParentRect, 150f, 150f);
            slot.localPosition = new Vector3(-225f + 150f * i, 0f, 0f);
            Obj("Check", slot).SetActive(false);
        }
        // Example sits 200 units above the selections.
        bc.ExampleRect = Rect("Example", bc.transform, 300f, 150f);
        bc.ExampleRect.localPosition = new Vector3(0f, 200f, 0f);
        bc.DelayPanel = Obj("DelayPanel", bc.transform);
        Add<Text>("txt_delay", bc.DelayPanel.transform);
        // The checker is its own window, closed until a check opens it.
        bc.win_bot_checker = bc.gameObject;
        bc.gameObject.SetActive(false);
        return bc;
    }

    // the rest of the scene

    static void Send_Item()
    {
        Send_Item send = Add<Send_Item>("Send_Item");
        // Thirty-five item names. This Send_Item is not stored anywhere else, so the scene object
        // is its only reference.
        send.data_item_name = new string[]
        {
            "rp", "rfp", "us", "fire", "water", "earth", "hc", "sp", "sp_boost", "ruby", "food", "exp", "cash", "time", "gauntlet",
            "rpdun_0", "rpdun_1", "rpdun_2", "rpdun_3", "rpdun_4", "gemdun_1", "gemdun_2", "gemdun_3", "gemdun_4", "gemdun_5",
            "petdun_0", "petdun_1", "petdun_2", "petdun_3", "cheat", "bless", "resetpackage", "hon", "hunterpack", "data_overwrite"
        };
    }

    static void Ruby_Fly()
    {
        // The ruby fly animation, its particle effect and the round effect all start hidden;
        // obj_rubyfly is the Animator's own object.
        RubyFly fly = Add<RubyFly>("RubyFly");
        fly.ani_fly = Add<Animator>("Ruby_Fly", fly.transform);
        fly.obj_rubyfly = fly.ani_fly.gameObject;
        fly.obj_rubyfly.SetActive(false);
        fly.eff_ruby = Add<ParticleSystem>("Eff_Ruby", fly.transform);
        fly.eff_ruby.gameObject.SetActive(false);
        fly.eff_round = Obj("Eff_Round", fly.transform);
        fly.eff_round.SetActive(false);
    }

    static void Daily_Event(Transform ui)
    {
        // slotOrigin is a template holding a background, a day text and three Item_Icon and
        // Item_Ea pairs; obj_base is a separate, empty object.
        DailyEvent daily = Add<DailyEvent>("DailyEvent", ui);
        daily.obj_base = Obj("Slot_Base", daily.transform);
        daily.slotOrigin = Obj("Slot_Origin", daily.transform);
        Transform slot = daily.slotOrigin.transform;
        Add<Image>("Bg", slot);
        Add<Text>("Day", slot);
        for (int i = 0; i < 3; i++)
        {
            Add<Image>("Item_Icon (" + i + ")", slot);
            Add<Text>("Item_Ea (" + i + ")", slot);
        }
    }

    static void Iap_Cost_Text_Manager(Transform ui)
    {
        IapCostTextManager iap = Add<IapCostTextManager>("IapCostTextManager", ui);
        iap.Keys = new string[]
        {
            "ruby_60", "ruby_330", "ruby_700", "ruby_1500", "ruby_4000", "ruby_9000",
            "rift_pack_0", "rift_pack_1", "rift_pack_2", "rp_pack_0", "rp_pack_1", "rp_pack_2", "hunter_pack"
        };
        // Values lines up with Keys: entry i is a Text named after Keys[i], thirteen in all.
        iap.Values = new Text[iap.Keys.Length];
        for (int i = 0; i < iap.Keys.Length; i++)
        {
            iap.Values[i] = Add<Text>(iap.Keys[i], iap.transform);
        }
    }

    static void World_Effect()
    {
        WorldEffect effect = Add<WorldEffect>("WorldEffect");
        // effect[0] is the critical effect with the Critical sound, and effect[1] is the epic gold
        // effect; both start hidden.
        effect.effect = new GameObject[] { Obj("CriticalEffect", effect.transform), Obj("EpicGoldEffect", effect.transform) };
        effect.effect[0].AddComponent<SoundEffect>().sound_name = "Critical";
        effect.effect[0].SetActive(false);
        effect.effect[1].SetActive(false);
    }

    static void Labels(Transform ui)
    {
        Transform bar = Obj("Menu_Bar", ui).transform;
        Menu_v2 menu_bar = bar.gameObject.AddComponent<Menu_v2>();
        // The menu bar's texts, in order: global entries 0 to 3 and epic sword entry 0 through
        // LanguageTranslater, then skin and perk through LanguageSetter_List as entries 4 and 5 of
        // ld_global_info.
        menu_bar.obj = new Text[]
        {
            Translated("Lbl_Shop", ELanguageDataTpye.global, 0, bar),
            Translated("Lbl_Skill", ELanguageDataTpye.global, 1, bar),
            Translated("Lbl_Helper", ELanguageDataTpye.global, 2, bar),
            Translated("Lbl_Quest", ELanguageDataTpye.global, 3, bar),
            Translated("Lbl_Epic_Sword", ELanguageDataTpye.epicSword, 0, bar),
            Listed("Lbl_Skin", "ld_global_info", 4, bar),
            Listed("Lbl_Perk", "ld_global_info", 5, bar)
        };
        // Two labels outside the menu bar, parented straight to the canvas.
        Listed("Lbl_Highest_Stage", "ld_player_info", 1, ui);
        Listed("Lbl_Refresh_Quest", "ld_contract", 0, ui);
    }

    /// <summary>
    /// Adds a Text with a LanguageTranslater set to the given data type and number, and returns it
    /// so Labels can list it.
    /// </summary>
    static Text Translated(string name, ELanguageDataTpye type, int num, Transform parent)
    {
        Text text = Add<Text>(name, parent);
        LanguageTranslater translater = text.gameObject.AddComponent<LanguageTranslater>();
        translater.eLanguageDataTpye = type;
        translater.num = num;
        return text;
    }

    /// <summary>
    /// Adds a Text with a LanguageSetter_List set to the variable name and content number.
    /// </summary>
    static Text Listed(string name, string var_name, int content_num, Transform parent)
    {
        Text text = Add<Text>(name, parent);
        LanguageSetter_List setter = text.gameObject.AddComponent<LanguageSetter_List>();
        setter.var_name = var_name;
        setter.content_num = content_num;
        return text;
    }

    static void Ui_Positions(Transform ui)
    {
        // Reward row: three 150-wide items exactly fill the 450-wide base.
        UiPosition row = Add<UiPosition>("Reward_Row", ui);
        row.win_base = Rect("Reward_Base", row.transform, 450f, 160f).gameObject;
        row.obj_item = new GameObject[3];
        for (int i = 0; i < row.obj_item.Length; i++)
        {
            row.obj_item[i] = Rect("Reward (" + i + ")", row.win_base.transform, 150f, 160f).gameObject;
        }

        // Item grid: eight 74-unit cells, which fit four across and two down in the 300 by 150
        // base.
        UiPosition_List grid = Add<UiPosition_List>("Item_Grid", ui);
        grid.win_base = Rect("Item_Base", grid.transform, 300f, 150f).gameObject;
        grid.obj_item = new GameObject[8];
        for (int i = 0; i < grid.obj_item.Length; i++)
        {
            grid.obj_item[i] = Rect("Item (" + i + ")", grid.win_base.transform, 74f, 74f).gameObject;
        }
    }
}
