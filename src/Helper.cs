using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;
using DG.Tweening;

public class Helper : MonoBehaviour {

    public GameManager gm;
    public HelperManager helper_mgr;

    public HelperSkill skill;

    public Helper_Class helper_class;
    public int num;
    public string helper_name;
    public int friendship;

    //도우미의 공격 속도, 크리내성, 소울내성, 크리티컬 데미지
    public float atk_speed;
    public ulong crit_dmg_percent;
    public ulong soul_dmg_percent;

    //용사데미지
    public int totalAtkPercent;
    public int grade_atk;
    public int lv_atk;

    //크리 확률, 크리 배율
    public float crit_chance;
    public ulong crit_mult_percent;
    
    //화력 각성 여부 
    public int global_skill;   
    public float skill_cool;   //용사 각성 쿨타임


    public Text txt_equip, txt_piece;
    public Image piece_gauge;
    public Image [] star;
    public Animator[] swing; //swing 애니메이션 컨트롤러

    public Sprite img_piece; //도우미 조각 이미지

    //설정 값
    public BigInteger helper_dmg_origin; //원본 영웅 한방 공격력.
    public BigInteger helper_dmg; //한방 도우미 피해량.
    public BigInteger helper_crit_dmg; //크리 추가 데미지.

    //데이터 저장 정수
    public string piece_savename, grade_savename, lv_savename;
    public int lvup_cost, lvup_exp; //강화소모 및 획득 경험치
    public int upgrade_cost, upgrade_exp; //각성소모 및 획득 경험치

    public bool fixedAttackSound; //시작무기 고정의 경우.(-3 ~ -6)
    public AudioClip [] sound_atk; //공격 소리.


    //csv 데이터 연동
    public int [] crit_inherit; //크리유전
    public int [] soul_inherit; //소울유전

    //csv 데이터 연동
    public float [] data_atk_speed; //공격속도
    public int [] data_crit_chance; //치명타 확률
    public int [] data_crit_mult; //치명타 배수

    //배틀 스킬
    public int [] data_global_skill; //도우미 버프
    public float [] data_skill_cool; //스킬 사용 간격

    public string[] dialog_name; //피스 시 출력 캐릭터 이름


    public int piece {
        get { 
            return _piece; 
        }
        set {
            // Stored shard count stays within 0 to 99999, and the clamped value is what gets saved
            // and shown.
            _piece = Mathf.Clamp (value, 0, 99999);
            PlayerPrefs.SetInt (piece_savename, piece);

            // The backing field and upgrade_cost go in by ref, so the manager can change both.
            GameManager.instance.melee_helper_mgr.Refresh_Piece_Gauge (txt_piece, piece_gauge, ref _piece, ref upgrade_cost);
        }
    }

    public int grade {
        get { 
            return _grade; 
        }
        set {
            // Grade is clamped to 0..10 before saving, and setting it also redraws the stars and
            // shard gauge.
            _grade = Mathf.Clamp (value, 0, 10);
            PlayerPrefs.SetInt (grade_savename, grade);

            Refresh_Card ();
            // The grade 5 and grade 10 skills are refreshed only when a skill is attached.
            if (skill != null) {
                skill.Refresh_Grade_5_Skill ();
                skill.Refresh_Grade_10_Skill ();
            }
        }
    }

    public int lv {
        get { 
            return _lv; 
        }
        set {
            // Level is clamped to 0..max_lv, so the csv_data lookup in CountLvAtkAmount needs a
            // row for every level up to max_lv.
            _lv = Mathf.Clamp (value, 0, max_lv);
            PlayerPrefs.SetInt (lv_savename, lv);

            // Inheritance is counted before damage on each level change.
            GameManager.instance.melee_helper_mgr.Count_Inherit (this.GetComponent<Helper>());
            GameManager.instance.melee_helper_mgr.Count_Dmg (this.GetComponent<Helper>());
        }
    }

    public void Refresh_Card () {
        GameManager.instance.melee_helper_mgr.Refresh_Star (ref star, grade);
        GameManager.instance.melee_helper_mgr.Refresh_Piece_Gauge (txt_piece, piece_gauge, ref _piece, ref upgrade_cost);
    }

    public void CountGradeAtkAmount()
    {
        // Grade indexes the table directly, so data_helper_indie_atk needs entries for grades 0
        // through 10.
        grade_atk = helper_mgr.data_helper_indie_atk[grade];
        // Attack power is only recalculated once gm.first_count is set.
        if (gm.first_count)
        {
            gm.Count_Attack_Power();
        }
    }

    public void CountLvAtkAmount()
    {
        lv_atk = (int)helper_mgr.csv_data[lv]["inherit_damage"];
        if (gm.first_count)
        {
            gm.Count_Attack_Power();
        }
    }

    public void CountTotalAtkAmount()
    {
        // grade_atk is scaled by lv_atk read as a percent, and the product is truncated to int;
        // e.g. grade_atk 300 with lv_atk 150 gives 450, and 7 with 10 gives 0.
        totalAtkPercent = (int)(grade_atk * (lv_atk * 0.01f));
    }

    public const int max_lv = 100;
    public int _piece;

    public int _grade;
    public int _lv;
}
