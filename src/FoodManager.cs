/*
 * Keeps the food dungeon's entry count and food material in PlayerPrefs, and each property setter
 * writes the new value as it changes. Enter_Food_Dungeon spends an entry, saves the food dungeon
 * as the game type and hands off to GameManager.GoToMain. Kills then call Get_Drop_Reward, and
 * Get_Clear_Reward pays the clear reward once and offers re-entry through DungeonManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The food dungeon: ten entries, each kill drops food material, ten kills pay the clear reward.
/// </summary>
public class FoodManager : MonoBehaviour
{
    private GameManager gm;

    public int kill_count;
    public bool is_rewarded;

    public int dungeon_enter_max = 10;
    public string dungeon_enter_count_savename = "food_dungeon_enter_count";

    public int drop_food = 1;
    public int clear_food = 10;

    public string food_material_savename = "food_material";
    public Text txt_food_material;

    private int _dungeon_enter_count;
    public int dungeon_enter_count
    {
        get
        {
            return _dungeon_enter_count;
        }
        set
        {
            _dungeon_enter_count = value;
            PlayerPrefs.SetInt(dungeon_enter_count_savename, _dungeon_enter_count);
        }
    }

    private int _food_material;
    public int food_material
    {
        get
        {
            return _food_material;
        }
        set
        {
            _food_material = value;
            PlayerPrefs.SetInt(food_material_savename, _food_material);
            // The N0 format adds thousands separators, so 12345 shows as 12,345 under an English
            // culture.
            txt_food_material.text = string.Format("{0:N0}", _food_material);
        }
    }

    void Awake()
    {
        gm = GameManager.instance;

        // GetInt returns 0 for a missing key, so a first run starts with zero entries and zero
        // food; the setters also write the loaded values back.
        dungeon_enter_count = PlayerPrefs.GetInt(dungeon_enter_count_savename);
        food_material = PlayerPrefs.GetInt(food_material_savename);
    }

    public void Enter_Food_Dungeon()
    {
        // At 10 of 10 entries this call does nothing.
        if (dungeon_enter_count < dungeon_enter_max)
        {
            dungeon_enter_count++;
            PlayerPrefs.SetInt(gm.gt_savename, (int)SpawnManager.game_type.food_dungeon);
            gm.GoToMain();
        }
    }

    public void Get_Drop_Reward()
    {
        food_material += drop_food;
    }

    /// <summary>
    /// The tenth kill: the clear reward, once per run.
    /// </summary>
    public void Get_Clear_Reward()
    {
        if (!is_rewarded)
        {
            is_rewarded = true;
            food_material += clear_food;
            // The last argument tells whether another entry remains; after the tenth entry it is
            // false.
            gm.dungeon_mgr.Dungeon_Clear(string.Format("+{0:N0}", clear_food), Enter_Food_Dungeon, dungeon_enter_count < dungeon_enter_max);
        }
    }
}
