/*
 * Keeps the rift dungeon's saved state in PlayerPrefs: tickets, current and highest stage, and
 * rift points. The ticket and point setters write through to storage and their labels at once.
 * Awake loads everything, giving rift_ticket_max tickets and stage 1 on a first run. Start resets
 * the clear window only in a rift run. Entering spends a ticket, saves rift as the game type and
 * calls GameManager.GoToMain. A run is timed by a once-a-second coroutine that ends in Time_Over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rift dungeon: tickets, stages, the run timer and rift points (rfp).
/// </summary>
public class RiftManager : MonoBehaviour
{
    private GameManager gm;

    public int rift_ticket_max = 10;
    public int rift_ticket_cost = 100;
    public string rift_ticket_savename = "rift_ticket";
    public Text txt_rift_ticket;

    public int rift_stage;
    public int rift_stage_max = 1000;
    public string rift_stage_savename = "rift_stage";

    public int highest_rift_stage;
    public string highest_rift_stage_savename = "highest_rift_stage";

    public int clear_num = 50;
    public Image img_kill_gauge;

    public float rift_time_limit = 60f;
    public float rift_time;
    public Text txt_rift_time;
    private Coroutine cor_rift_timer;

    public string rfp_savename = "rfp";
    public Text txt_rfp;

    public GameObject win_rift_clear;
    public Text txt_rift_reward;
    public Text txt_rift_stage_clear;
    public GameObject btn_next_stage;
    public GameObject btn_rift_exit;

    private int _rift_ticket;
    public int rift_ticket
    {
        get
        {
            return _rift_ticket;
        }
        // Every assignment, including the decrement on entry and the load in Awake, saves the
        // value and redraws the label as "count / max", e.g. "7 / 10".
        set
        {
            _rift_ticket = value;
            PlayerPrefs.SetInt(rift_ticket_savename, _rift_ticket);
            txt_rift_ticket.text = string.Format("{0} / {1}", _rift_ticket, rift_ticket_max);
        }
    }

    private int _rfp;
    public int rfp
    {
        get
        {
            return _rfp;
        }
        set
        {
            _rfp = value;
            PlayerPrefs.SetInt(rfp_savename, _rfp);
            txt_rfp.text = string.Format("{0:N0}", _rfp);
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        // Only on a first run does this seed the full ticket count.
        if (!PlayerPrefs.HasKey(rift_ticket_savename))
        {
            PlayerPrefs.SetInt(rift_ticket_savename, rift_ticket_max);
        }
        rift_ticket = PlayerPrefs.GetInt(rift_ticket_savename);

        if (!PlayerPrefs.HasKey(rift_stage_savename))
        {
            PlayerPrefs.SetInt(rift_stage_savename, 1);
        }
        rift_stage = PlayerPrefs.GetInt(rift_stage_savename);

        // GetInt gives 0 for a missing key, so both start at 0.
        highest_rift_stage = PlayerPrefs.GetInt(highest_rift_stage_savename);
        rfp = PlayerPrefs.GetInt(rfp_savename);
    }

    void Start()
    {
        if (gm.sm.gt == SpawnManager.game_type.rift)
        {
            img_kill_gauge.fillAmount = 0f;
            win_rift_clear.SetActive(false);
            btn_rift_exit.SetActive(true);
            btn_next_stage.SetActive(true);
        }
    }

    /// <summary>
    /// Spends a ticket and enters the saved rift stage.
    /// </summary>
    public void Enter_Rift_Dungeon()
    {
        if (rift_ticket > 0)
        {
            rift_ticket--;
            PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.rift);
            gm.GoToMain();
        }
    }

    /// <summary>
    /// From the clear window: the next stage, entered at once with a ticket.
    /// </summary>
    public void Next_Stage()
    {
        // At rift_stage_max, or with no tickets, this does nothing. Otherwise the stage is raised
        // and saved before Enter_Rift_Dungeon spends a ticket, e.g. stage 4 with 2 tickets becomes
        // stage 5 with 1.
        if (rift_stage < rift_stage_max && rift_ticket > 0)
        {
            rift_stage++;
            PlayerPrefs.SetInt(rift_stage_savename, rift_stage);
            Enter_Rift_Dungeon();
        }
    }

    public void Start_Rift_Timer()
    {
        rift_time = rift_time_limit;
        txt_rift_time.text = string.Format("{0}", (int)rift_time);
        cor_rift_timer = StartCoroutine(Cor_Rift_Timer());
    }

    IEnumerator Cor_Rift_Timer()
    {
        // Counts down in whole seconds: a 60 s limit shows 59, 58 and so on down to 0, then ends.
        // A limit of 59.5 ends after 60 ticks at -0.5, which shows as 0.
        while (rift_time > 0f)
        {
            yield return new WaitForSeconds(1f);
            rift_time--;
            txt_rift_time.text = string.Format("{0}", (int)rift_time);
        }
        // Cleared before Time_Over, so a later Stop_Timer finds nothing to stop.
        cor_rift_timer = null;
        Time_Over();
    }

    /// <summary>
    /// Stopping this way never reaches Time_Over. With no timer running it does nothing.
    /// </summary>
    public void Stop_Timer()
    {
        if (cor_rift_timer != null)
        {
            StopCoroutine(cor_rift_timer);
            cor_rift_timer = null;
        }
    }

    /// <summary>
    /// The run ends without reward: the reward flag is taken so a late kill pays nothing.
    /// </summary>
    void Time_Over()
    {
        gm.sm.get_rift_reward = true;
        gm.sm.mob.obj_monster_info.SetActive(false);
        btn_rift_exit.SetActive(false);
        gm.dungeon_mgr.Dungeon_Fail();
    }
}
