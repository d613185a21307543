using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ultimate stone mine: ten kills fill the gauge and pay ultimate stones once per run.
/// </summary>
public class JewelDungeonManager : MonoBehaviour
{
    private GameManager gm;

    public Image img_gauge;
    public bool rewarded;
    public int reward_ultimate_stone = 10;

    public int jd_ticket_max;
    public string jd_ticket_savename = "jd_ticket";
    public Text txt_jd_ticket;

    public int jd_ticket_lv;
    public int jd_ticket_default_lv = 1;
    public string jd_ticket_lv_savename = "jd_ticket_lv";

    private int _jd_ticket;
    public int jd_ticket
    {
        get
        {
            return _jd_ticket;
        }
        set
        {
            _jd_ticket = value;
            PlayerPrefs.SetInt(jd_ticket_savename, _jd_ticket);
            txt_jd_ticket.text = string.Format("{0} / {1}", _jd_ticket, jd_ticket_max);
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        if (!PlayerPrefs.HasKey(jd_ticket_lv_savename))
        {
            PlayerPrefs.SetInt(jd_ticket_lv_savename, jd_ticket_default_lv);
        }
        jd_ticket_lv = PlayerPrefs.GetInt(jd_ticket_lv_savename);
        jd_ticket_max = jd_ticket_lv * 2;

        if (!PlayerPrefs.HasKey(jd_ticket_savename))
        {
            PlayerPrefs.SetInt(jd_ticket_savename, jd_ticket_max);
        }
        jd_ticket = PlayerPrefs.GetInt(jd_ticket_savename);
    }

    void Start()
    {
        if (gm.sm.gt == SpawnManager.game_type.jewel_dungeon)
        {
            img_gauge.fillAmount = 0f;
            rewarded = false;
        }
    }

    /// <summary>
    /// Shows the tickets after a ticket package changed the level and the maximum.
    /// </summary>
    public void Refresh_Jewel_Package()
    {
        txt_jd_ticket.text = string.Format("{0} / {1}", jd_ticket, jd_ticket_max);
    }

    public void Enter_Jewel_Dungeon()
    {
        if (jd_ticket > 0)
        {
            jd_ticket--;
            PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.jewel_dungeon);
            gm.GoToMain();
        }
    }

    /// <summary>
    /// After each kill (the gauge rises 0.1 a kill): a full gauge pays once.
    /// </summary>
    public void Get_Reward()
    {
        if (img_gauge.fillAmount >= 0.99f && !rewarded)
        {
            rewarded = true;
            gm.ultimate_stone += reward_ultimate_stone;
            gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", reward_ultimate_stone), Enter_Jewel_Dungeon, jd_ticket > 0);
        }
    }
}
