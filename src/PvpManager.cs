/*
 * Saves the pvp game type under gm.gt_savename in PlayerPrefs, then calls gm.GoToMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpManager : MonoBehaviour
{
    GameManager gm;

    private void Awake()
    {
        gm = GameManager.instance;
    }

    public void Enter_Pvp()
    {
        PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.pvp);
        gm.GoToMain();
    }
}
