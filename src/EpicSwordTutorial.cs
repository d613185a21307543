using UnityEngine;

/// <summary>
/// Unlocks the epic sword content (its menu button) once the highest stage reaches unlock_stage;
/// the unlock is saved.
/// </summary>
public class EpicSwordTutorial : MonoBehaviour
{
    public static EpicSwordTutorial instance;

    public GameObject btn_epic_sword;
    public int unlock_stage = 750;
    public string unlock_savename = "epic_sword_unlock";

    private GameManager gm { get { return GameManager.instance; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CheckEpicSwordUnlockState();
    }

    public void CheckEpicSwordUnlockState()
    {
        if (PlayerPrefs.GetInt(unlock_savename) == 0 && gm.sm.highest_lv >= unlock_stage)
        {
            PlayerPrefs.SetInt(unlock_savename, 1);
            gm.mm.Pop_Message("마검이 해금되었습니다");
        }
        btn_epic_sword.SetActive(PlayerPrefs.GetInt(unlock_savename) == 1);
    }
}
