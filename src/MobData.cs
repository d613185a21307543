using UnityEngine;

/// <summary>
/// Turns a monster kind into its name and its animation; the monster that owns the animator takes
/// the name (a boss or a keeper name is set over it afterwards).
/// </summary>
public class MobData : MonoBehaviour
{
    public string current_mob_name;

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    public void Chance_Mob_Data(mob_list kind, Animator ani)
    {
        current_mob_name = gm.LanguageChanger_v2(gm.ep.ld_mob_name, (int)kind);
        ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Monster/" + kind);
        ani.GetComponentInParent<Monster>().mob_name = current_mob_name;
    }
}
