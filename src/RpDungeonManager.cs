using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

/// <summary>
/// The rp dungeon (cave of essence): ten kills before the time gauge fills pay rp.
/// </summary>
public class RpDungeonManager : MonoBehaviour
{
    private GameManager gm;

    public int rp_dun_kill_count;
    public int rp_dun_clear_num = 10;
    public bool rewarded;
    public int rp_dun_max_lv;

    public Image img_time_gauge;
    public float rp_dun_time_limit = 30f;
    private float rp_dun_time;
    private bool running;

    public int rp_ticket_cost = 100;
    public int rp_ticket_default_max = 5;
    public int rp_ticket_max;
    public string rp_ticket_savename = "rp_ticket";
    public Text txt_rp_ticket;

    public int rp_ticket_lv;
    public string rp_ticket_lv_savename = "rp_ticket_lv";

    private int _rp_ticket;
    public int rp_ticket
    {
        get
        {
            return _rp_ticket;
        }
        set
        {
            _rp_ticket = value;
            PlayerPrefs.SetInt(rp_ticket_savename, _rp_ticket);
            txt_rp_ticket.text = string.Format("{0} / {1}", _rp_ticket, rp_ticket_max);
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        rp_ticket_lv = PlayerPrefs.GetInt(rp_ticket_lv_savename);
        Refresh_Ticket_Max();

        if (!PlayerPrefs.HasKey(rp_ticket_savename))
        {
            PlayerPrefs.SetInt(rp_ticket_savename, rp_ticket_max);
        }
        rp_ticket = PlayerPrefs.GetInt(rp_ticket_savename);
    }

    void Start()
    {
        if (gm.sm.gt == SpawnManager.game_type.rp_dungeon)
        {
            rp_dun_time = 0f;
            img_time_gauge.fillAmount = 0f;
            running = true;
        }
    }

    void Update()
    {
        if (running)
        {
            rp_dun_time += Time.deltaTime;
            img_time_gauge.fillAmount = rp_dun_time / rp_dun_time_limit;
            if (rp_dun_time >= rp_dun_time_limit)
            {
                running = false;
                // Time is up: no reward, and the flag stops further spawns.
                rewarded = true;
                gm.dungeon_mgr.Dungeon_Fail();
            }
        }
    }

    /// <summary>
    /// The ticket maximum grows by one per ticket package level.
    /// </summary>
    public void Refresh_Ticket_Max()
    {
        rp_ticket_max = rp_ticket_default_max + rp_ticket_lv;
        txt_rp_ticket.text = string.Format("{0} / {1}", rp_ticket, rp_ticket_max);
    }

    public void Enter_Rp_Dungeon()
    {
        if (rp_ticket > 0)
        {
            rp_ticket--;
            PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.rp_dungeon);
            gm.GoToMain();
        }
    }

    /// <summary>
    /// After each kill: the tenth kill in time pays, once, what a quest pays at the record stage
    /// (a fifth of the rp earned up to it).
    /// </summary>
    public void Reward_Check()
    {
        if (rp_dun_kill_count >= rp_dun_clear_num && !rewarded && running)
        {
            running = false;
            rewarded = true;

            int lv = Mathf.Min(gm.sm.highest_lv, rp_dun_max_lv);
            gm.Count_Rp_Reward(new BigInteger(gm.ep.data_rp[lv].rp_acc) / 5);
            BigInteger reward = gm.result_rp;
            gm.rm.rp += reward;

            gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", reward), Enter_Rp_Dungeon, rp_ticket > 0);
        }
    }
}
