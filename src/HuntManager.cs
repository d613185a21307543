using UnityEngine;
using Keiwando.BigInteger;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The bounty hunt (gm.bhm): its targets, bp, tickets and the hunt run.
/// </summary>
public class HuntManager : MonoBehaviour {
	
    private GameManager gm;

    public Bounty[] bounty;
    public Vector3[] mob_size;

    public int current_lv;
    public string current_lv_savename = "bounty_current_lv";

    public string bp_savename = "bp";
    public Text txt_bp;
    public int reward_bp_per_lv = 10;

    public int max_ticket;
    public int default_ticket_lv = 3;
    public string ticket_savename = "bounty_ticket";
    public Text txt_ticket;

    public int ticket_lv;
    public string ticket_lv_savename = "bounty_ticket_lv";

    public float bounty_time_limit = 30f;
    public float bounty_time;
    public Text txt_bounty_time;
    private Coroutine cor_bounty_timer;

    // Set when the run ends (target killed or time up): nothing more is saved or paid.
    private bool run_over;

    private BigInteger _bp;
    public BigInteger bp
    {
        get
        {
            return _bp;
        }
        set
        {
            _bp = value;
            PlayerPrefs.SetString(bp_savename, _bp.ToString());
            txt_bp.text = string.Format("{0:N0}", _bp);
        }
    }

    private int _ticket;
    public int ticket
    {
        get
        {
            return _ticket;
        }
        set
        {
            _ticket = value;
            PlayerPrefs.SetInt(ticket_savename, _ticket);
            txt_ticket.text = string.Format("{0} / {1}", _ticket, max_ticket);
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        // One target per row of the bounty table; each starts at full hp and grows in size.
        bounty = new Bounty[gm.ep.data_bounty.Count];
        mob_size = new Vector3[bounty.Length];
        for (int i = 0; i < bounty.Length; i++)
        {
            bounty[i] = new Bounty("bounty_mob_hp_" + i);
            if (!PlayerPrefs.HasKey(bounty[i].mob_hp_savename))
            {
                PlayerPrefs.SetString(bounty[i].mob_hp_savename, gm.ep.data_bounty[i].bounty_mob_hp);
            }
            mob_size[i] = new Vector3(10f + i, 10f + i, 1f);
        }

        current_lv = PlayerPrefs.GetInt(current_lv_savename);
        PlayerPrefs.SetInt(current_lv_savename, current_lv);

        bp = PlayerPrefs.HasKey(bp_savename) ? new BigInteger(PlayerPrefs.GetString(bp_savename)) : new BigInteger(0);

        if (!PlayerPrefs.HasKey(ticket_lv_savename))
        {
            PlayerPrefs.SetInt(ticket_lv_savename, default_ticket_lv);
        }
        ticket_lv = PlayerPrefs.GetInt(ticket_lv_savename);
        max_ticket = ticket_lv;

        if (!PlayerPrefs.HasKey(ticket_savename))
        {
            PlayerPrefs.SetInt(ticket_savename, max_ticket);
        }
        ticket = PlayerPrefs.GetInt(ticket_savename);
    }

    public void Enter_Bounty_Hunt()
    {
        if (ticket > 0)
        {
            ticket--;
            PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.bounty_hunt);
            gm.GoToMain();
        }
    }

    /// <summary>
    /// Shows the tickets after a hunter package changed the level and the maximum.
    /// </summary>
    public void Refresh_Bounty_Package()
    {
        txt_ticket.text = string.Format("{0} / {1}", ticket, max_ticket);
    }

    public void Bounty_Timer_Start()
    {
        bounty_time = bounty_time_limit;
        txt_bounty_time.text = string.Format("{0}", (int)bounty_time);
        cor_bounty_timer = StartCoroutine(Cor_Bounty_Timer());
    }

    IEnumerator Cor_Bounty_Timer()
    {
        while (bounty_time > 0f)
        {
            yield return new WaitForSeconds(1f);
            bounty_time--;
            txt_bounty_time.text = string.Format("{0}", (int)bounty_time);
        }
        cor_bounty_timer = null;

        // Time is up: the target keeps the damage done and the run ends without reward.
        Save_Target_Hp();
        run_over = true;
        gm.sm.mob.obj_monster_info.SetActive(false);
        gm.dungeon_mgr.Dungeon_Fail();
    }

    public void Save_Target_Hp()
    {
        if (!run_over)
        {
            PlayerPrefs.SetString(bounty[current_lv].mob_hp_savename, gm.sm.mob.hp.ToString());
        }
    }

    /// <summary>
    /// The target died: bp by its level, the next target, and the run ends.
    /// </summary>
    public void Bounty_Target_Kill()
    {
        if (run_over)
        {
            return;
        }

        if (cor_bounty_timer != null)
        {
            StopCoroutine(cor_bounty_timer);
            cor_bounty_timer = null;
        }
        run_over = true;

        BigInteger reward = new BigInteger(reward_bp_per_lv * (current_lv + 1));
        bp += reward;

        // The killed target is whole again for a later hunt; the hunt moves on to the next one.
        PlayerPrefs.SetString(bounty[current_lv].mob_hp_savename, gm.ep.data_bounty[current_lv].bounty_mob_hp);
        current_lv = Mathf.Min(current_lv + 1, bounty.Length - 1);
        PlayerPrefs.SetInt(current_lv_savename, current_lv);

        gm.sm.txt_killcount.text = "1 / 1";
        gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", reward), Enter_Bounty_Hunt, ticket > 0);
    }
}
