/*
 * Keeps the battle background sprite in step with current_world. Every set of current_world saves
 * it and redraws the sprite. Awake restores the saved world, or "0" when none is saved. Start then
 * lets a field game follow SpawnManager's world, while other game types just redraw the restored
 * one.
 */
using UnityEngine;

/// <summary>The battle background. current_world (the world number as text) is saved.</summary>
public class BackgroundManager : MonoBehaviour
{
    public SpriteRenderer img_background;
    public string current_world_savename = "current_world";

    private string _current_world;
    public string current_world
    {
        get { return _current_world; }
        set
        {
            _current_world = value;
            PlayerPrefs.SetString(current_world_savename, _current_world);
            Draw_Background();
        }
    }

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        // Goes through the setter, so the loaded value is written back to PlayerPrefs and drawn at
        // once.
        current_world = PlayerPrefs.HasKey(current_world_savename) ? PlayerPrefs.GetString(current_world_savename) : "0";
    }

    void Start()
    {
        Load_Background();
    }

    /// <summary>In the field the background follows SpawnManager's world; elsewhere it reloads current_world.</summary>
    public void Load_Background()
    {
        if (gm.sm.gt == SpawnManager.game_type.field)
        {
            // Setting the property saves and draws, so this branch needs no explicit
            // Draw_Background.
            current_world = gm.sm.world.ToString();
        }
        else
        {
            Draw_Background();
        }
    }

    void Draw_Background()
    {
        // Builds the path from the world text. World 3 loads Background/world_3 from Resources.
        img_background.sprite = Resources.Load<Sprite>("Background/world_" + _current_world);
    }
}
