using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The helper box: locked below its stage requirement; shows each newly unlocked helper.
/// </summary>
public class HelperBoxManager : MonoBehaviour
{
    public int lv_require = 450;
    public GameObject obj_box_locker;

    public GameObject win_unlock_helper;
    public Image img_unlock_helper;
    public Text txt_unlock_helper_name;

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    void Start()
    {
        Check_Lv_reuqire();
    }

    public void Check_Lv_reuqire()
    {
        obj_box_locker.SetActive(gm.sm.highest_lv < lv_require);
    }

    /// <summary>
    /// Shows the helper that helper_mgr has just unlocked (its selected helper), and counts its
    /// grade 1 upgrade and level costs for its card and its open info window.
    /// </summary>
    public void Do_Unlock_Helper(HelperManager helper_mgr)
    {
        helper_mgr.Count_Upgrade_Cost(helper_mgr.select_helper);
        helper_mgr.select_helper.Refresh_Card();
        if (helper_mgr.win_info.activeSelf)
        {
            helper_mgr.Open_Info(helper_mgr.select_helper_num);
        }

        string path = "helper/range_";
        if (helper_mgr.helper_type == Helper_Type.melee)
        {
            path = "helper/melee_";
        }

        img_unlock_helper.sprite = Resources.Load<Sprite>(path + helper_mgr.select_helper_num);
        txt_unlock_helper_name.text = helper_mgr.data_helper_name[helper_mgr.select_helper_num];
        win_unlock_helper.SetActive(true);
    }
}
