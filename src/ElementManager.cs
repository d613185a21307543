/*
 * Holds the fire, water and earth element counts, each saved under its own PlayerPrefs key on
 * every set. Awake loads the counts through GameManager.Load_Int_v2 straight into the backing
 * fields, so the setters do not run while loading. stat_mob_hp_decrease turns the sum of the three
 * counts into a percent.
 */
using UnityEngine;

/// <summary>
/// The three elements, saved. Every element_per_percent elements held lower the field monsters' hp
/// by 1% (SpawnManager's hp debuff).
/// </summary>
public class ElementManager : MonoBehaviour
{
    public string fire_element_savename = "fire_element";
    public string water_element_savename = "water_element";
    public string earth_element_savename = "earth_element";

    public int element_per_percent = 100;

    private int _fire_element;
    public int fire_element
    {
        get { return _fire_element; }
        set
        {
            _fire_element = value;
            PlayerPrefs.SetInt(fire_element_savename, _fire_element);
        }
    }

    private int _water_element;
    public int water_element
    {
        get { return _water_element; }
        set
        {
            _water_element = value;
            PlayerPrefs.SetInt(water_element_savename, _water_element);
        }
    }

    private int _earth_element;
    public int earth_element
    {
        get { return _earth_element; }
        set
        {
            _earth_element = value;
            PlayerPrefs.SetInt(earth_element_savename, _earth_element);
        }
    }

    public float stat_mob_hp_decrease
    {
        // The result is not rounded. With the default of 100 per percent, 150 + 40 + 60 = 250
        // elements give 2.5.
        get { return (fire_element + water_element + earth_element) / (float)element_per_percent; }
    }

    private GameManager gm;

    void Awake()
    {
        // GameManager.instance must already be set when this Awake runs.
        gm = GameManager.instance;
        gm.Load_Int_v2(ref fire_element_savename, ref _fire_element, 0);
        gm.Load_Int_v2(ref water_element_savename, ref _water_element, 0);
        gm.Load_Int_v2(ref earth_element_savename, ref _earth_element, 0);
    }
}
