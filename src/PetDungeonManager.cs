using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The elemental rift: fire (0), water (1) or earth (2); twenty kills fill the gauge and pay that
/// element once per run.
/// </summary>
public class PetDungeonManager : MonoBehaviour
{
    private GameManager gm;

    public int current_dungeon;
    public string current_dungeon_savename = "pet_current_dungeon";

    public Image img_gauge;
    public bool rewarded;
    public int reward_element = 10;

    public int default_ticket_ea = 3;
    public int[] data_extra_ticket = { 0, 1, 2, 3 };
    public int pet_ticket_max;
    public string pet_ticket_savename = "pet_ticket";
    public Text txt_pet_ticket;

    public int pet_ticket_lv;
    public string pet_ticket_lv_savename = "pet_ticket_lv";

    private int _pet_ticket;
    public int pet_ticket
    {
        get
        {
            return _pet_ticket;
        }
        set
        {
            _pet_ticket = value;
            PlayerPrefs.SetInt(pet_ticket_savename, _pet_ticket);
            txt_pet_ticket.text = string.Format("{0} / {1}", _pet_ticket, pet_ticket_max);
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        current_dungeon = PlayerPrefs.GetInt(current_dungeon_savename);

        pet_ticket_lv = PlayerPrefs.GetInt(pet_ticket_lv_savename);
        pet_ticket_max = default_ticket_ea + data_extra_ticket[pet_ticket_lv];

        if (!PlayerPrefs.HasKey(pet_ticket_savename))
        {
            PlayerPrefs.SetInt(pet_ticket_savename, pet_ticket_max);
        }
        pet_ticket = PlayerPrefs.GetInt(pet_ticket_savename);
    }

    /// <summary>
    /// Recomputes the ticket maximum from the ticket package level.
    /// </summary>
    public void Refresh_Pet_Package()
    {
        pet_ticket_max = default_ticket_ea + data_extra_ticket[pet_ticket_lv];
        txt_pet_ticket.text = string.Format("{0} / {1}", pet_ticket, pet_ticket_max);
    }

    /// <summary>
    /// dungeon: 0 fire, 1 water, 2 earth.
    /// </summary>
    public void Enter_Pet_Dungeon(int dungeon)
    {
        if (pet_ticket > 0)
        {
            pet_ticket--;
            current_dungeon = dungeon;
            PlayerPrefs.SetInt(current_dungeon_savename, current_dungeon);
            PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.pet_dungeon);
            gm.GoToMain();
        }
    }

    void Enter_Again()
    {
        Enter_Pet_Dungeon(current_dungeon);
    }

    /// <summary>
    /// Start of a run (SpawnManager.Setting): empty gauge, nothing paid yet.
    /// </summary>
    public void Setting()
    {
        img_gauge.fillAmount = 0f;
        rewarded = false;
    }

    /// <summary>
    /// After each kill (the gauge rises 0.05 a kill): a full gauge pays the element once.
    /// </summary>
    public void Get_Reward()
    {
        if (img_gauge.fillAmount >= 0.99f && !rewarded)
        {
            rewarded = true;
            switch (current_dungeon)
            {
                case 0:
                    gm.pm.fire_element += reward_element;
                    break;
                case 1:
                    gm.pm.water_element += reward_element;
                    break;
                case 2:
                    gm.pm.earth_element += reward_element;
                    break;
            }
            gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", reward_element), Enter_Again, pet_ticket > 0);
        }
    }
}
