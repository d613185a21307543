using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Leaving and re-entering the dungeon modes, the loop / auto exit options and the town entry.
/// </summary>
public class DungeonManager : MonoBehaviour
{
    private GameManager gm;

    public GameObject win_exit;
    public GameObject win_dungeon_clear;
    public Text txt_dungeon_reward;

    public Text txt_dungeon_loop;
    public Text txt_auto_exit;

    public float wait_time = 2f;

    public string dungeon_loop_savename = "dungeon_loop";
    public string auto_exit_savename = "auto_exit";

    private bool _dungeon_loop;
    public bool dungeon_loop
    {
        get
        {
            return _dungeon_loop;
        }
        set
        {
            _dungeon_loop = value;
            PlayerPrefs.SetInt(dungeon_loop_savename, _dungeon_loop ? 1 : 0);
            txt_dungeon_loop.text = _dungeon_loop ? "ON" : "OFF";
        }
    }

    private bool _auto_exit;
    public bool auto_exit
    {
        get
        {
            return _auto_exit;
        }
        set
        {
            _auto_exit = value;
            PlayerPrefs.SetInt(auto_exit_savename, _auto_exit ? 1 : 0);
            txt_auto_exit.text = _auto_exit ? "ON" : "OFF";
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        dungeon_loop = PlayerPrefs.GetInt(dungeon_loop_savename) == 1;
        auto_exit = PlayerPrefs.GetInt(auto_exit_savename) == 1;
    }

    public void Switch_Dungeon_Loop()
    {
        dungeon_loop = !dungeon_loop;
    }

    public void Switch_Auto_Exit()
    {
        auto_exit = !auto_exit;
    }

    public void Enter_Town()
    {
        PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.town);
        gm.GoToMain();
    }

    public void CloseExitWindow()
    {
        win_exit.SetActive(false);
    }

    /// <summary>
    /// Back to the field. A bounty target keeps the damage done so far.
    /// </summary>
    public void Exit_Dungeon()
    {
        if (gm.sm.gt == SpawnManager.game_type.bounty_hunt)
        {
            gm.bhm.Save_Target_Hp();
        }

        PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.field);
        gm.GoToMain();
    }

    public void Wait_And_GotoMain(UnityAction action)
    {
        StartCoroutine(Cor_Wait_And_GotoMain(action));
    }

    IEnumerator Cor_Wait_And_GotoMain(UnityAction action)
    {
        yield return new WaitForSeconds(wait_time);
        if (action != null)
        {
            action();
        }
        Exit_Dungeon();
    }

    public void Wait_And_Enter(UnityAction enter_action)
    {
        StartCoroutine(Cor_Wait_And_Enter(enter_action));
    }

    IEnumerator Cor_Wait_And_Enter(UnityAction enter_action)
    {
        yield return new WaitForSeconds(wait_time);
        enter_action();
    }

    /// <summary>
    /// A cleared run: the battle stops, the clear counts for quests and info, the reward is shown,
    /// then the loop enters again while it can, or auto exit leaves.
    /// </summary>
    public void Dungeon_Clear(string reward, UnityAction enter_again, bool can_enter_again)
    {
        CloseExitWindow();
        gm.dungeon_over = true;
        gm.player.ps = player_state.idle;

        gm.qc.Add_Dungeon_Count();
        gm.info.totalDungeonClear++;
        gm.info.Save();

        win_dungeon_clear.SetActive(true);
        txt_dungeon_reward.text = reward;

        if (dungeon_loop)
        {
            if (can_enter_again)
            {
                Wait_And_Enter(enter_again);
            }
            else if (auto_exit)
            {
                Wait_And_GotoMain(null);
            }
        }
    }

    /// <summary>
    /// A run that ran out of time: no reward, back to the field after a moment.
    /// </summary>
    public void Dungeon_Fail()
    {
        CloseExitWindow();
        gm.dungeon_over = true;
        gm.player.ps = player_state.idle;
        Wait_And_GotoMain(null);
    }
}
