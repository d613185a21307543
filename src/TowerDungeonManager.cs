using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

/// <summary>
/// The tower: each floor is ten kills of monsters as strong as field stage floor x 10; a cleared
/// floor pays ruby once and opens the next floor.
/// </summary>
public class TowerDungeonManager : MonoBehaviour
{
    public static TowerDungeonManager instance;

    private GameManager gm;

    public mob_list[] towerDungeonMonsters = { mob_list.mimic_rp, mob_list.angel, mob_list.towerGuard };

    public int floor;
    public int floor_max = 3000;
    public string floor_savename = "tower_floor";

    public int clear_kill = 10;
    public int killCount;
    public bool isRewarded;

    public int reward_ruby = 5;

    void Awake()
    {
        instance = this;
        gm = GameManager.instance;

        if (!PlayerPrefs.HasKey(floor_savename))
        {
            PlayerPrefs.SetInt(floor_savename, 1);
        }
        floor = PlayerPrefs.GetInt(floor_savename);
    }

    public void Enter_Tower()
    {
        PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.tower);
        gm.GoToMain();
    }

    public void DungeonSetting()
    {
        killCount = 0;
        isRewarded = false;
        gm.sm.txt_stage.text = string.Format("{0}F", floor);
        gm.sm.txt_killcount.text = string.Format("{0} / {1}", killCount, clear_kill);
    }

    /// <summary>
    /// The first monster, then the ready banner, then battle.
    /// </summary>
    public void ReadyAndStart()
    {
        gm.sm.RefreshTowerDungeonMonster();
        StartCoroutine(Cor_Ready());
    }

    IEnumerator Cor_Ready()
    {
        gm.sm.obj_ready.SetActive(true);
        yield return new WaitForSeconds(2f * gm.time_mult);
        Player.instace.ps = player_state.battle;
        gm.sm.obj_ready.SetActive(false);
    }

    public BigInteger CurMonsterHp()
    {
        return new BigInteger(gm.ep.list_zip_data_monster[floor * 10].hp);
    }

    /// <summary>
    /// After each kill: the floor is cleared at clear_kill kills, once.
    /// </summary>
    public void CheckDungeonClear()
    {
        gm.sm.txt_killcount.text = string.Format("{0} / {1}", killCount, clear_kill);

        if (killCount >= clear_kill && !isRewarded)
        {
            isRewarded = true;
            gm.ruby += reward_ruby;

            floor = Mathf.Min(floor + 1, floor_max);
            PlayerPrefs.SetInt(floor_savename, floor);

            gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", reward_ruby), Enter_Tower, true);
        }
    }
}
