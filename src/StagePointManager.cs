/*
 * Keeps stage points and the stage point boost as ints that are saved to PlayerPrefs on every set.
 * Awake fills both backing fields through GameManager.Load_Int_v2 with default 0, so
 * GameManager.instance must already be set.
 */
using UnityEngine;

/// <summary>Stage points (spent on helper levels) and the stage point boost, both saved.</summary>
public class StagePointManager : MonoBehaviour
{
    public string stage_point_savename = "stage_point";
    public string sp_boost_savename = "sp_boost";

    /// <summary>
    /// This field is public, so writing it directly skips the save that the stage_point setter
    /// does.
    /// </summary>
    public int _stage_point;
    public int stage_point
    {
        get { return _stage_point; }
        set
        {
            _stage_point = value;
            PlayerPrefs.SetInt(stage_point_savename, _stage_point);
        }
    }

    private int _sp_boost;
    public int sp_boost
    {
        get { return _sp_boost; }
        set
        {
            _sp_boost = value;
            PlayerPrefs.SetInt(sp_boost_savename, _sp_boost);
        }
    }

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        gm.Load_Int_v2(ref stage_point_savename, ref _stage_point, 0);
        gm.Load_Int_v2(ref sp_boost_savename, ref _sp_boost, 0);
    }
}
