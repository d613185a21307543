using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Push attack (the gauntlet): Send_Item's "gauntlet" code unlocks it, turns it on and saves both
/// states; they are loaded here.
/// </summary>
public class AttackManager : MonoBehaviour
{
    public GameObject btn_push_atk;
    public bool push_atk_on;
    public int touch_limit;
    public Text txt_push_atk;

    private GameManager gm { get { return GameManager.instance; } }

    void Awake()
    {
        btn_push_atk.SetActive(PlayerPrefs.GetInt("push_attack") == 1);
        push_atk_on = PlayerPrefs.GetInt("push_atk_state") == 1;
        Refresh_Push_Atk();
    }

    /// <summary>Applies the saved on/off state of the push attack to the game, touch limit and label.</summary>
    void Refresh_Push_Atk()
    {
        gm.push_attack = push_atk_on;
        touch_limit = push_atk_on ? 1 : 0;
        txt_push_atk.text = push_atk_on ? "끄기" : "켜기";
    }
}
