using UnityEngine;

/// <summary>
/// A percent stat (the critical or the soul attack multiplier): its base plus the passive skills of
/// the helpers that raise it. GameManager sets its base and sources when it wakes.
/// </summary>
public class Stat : MonoBehaviour
{
    public float origin;
    public float total;

    public HelperManager helper_mgr;
    public int[] helper_num;

    private GameManager gm
    {
        get { return GameManager.instance; }
    }

    public void Setting(float origin_value, HelperManager source_mgr, int[] source_num)
    {
        origin = origin_value;
        total = origin;
        helper_mgr = source_mgr;
        helper_num = source_num;
    }

    public void Refresh()
    {
        total = origin;
        for (int i = 0; i < helper_num.Length; i++)
        {
            if (helper_mgr.IsPassiveSkill_On(helper_num[i]))
            {
                total += helper_mgr.helper[helper_num[i]].global_skill;
            }
        }

        if (gm.first_count)
        {
            gm.Count_Critical_Damage_Atk();
            gm.Count_Critical_Damage_Dash();
            gm.Count_SoulAtk();
        }
    }
}
