using System.Collections;
using UnityEngine;

/// <summary>
/// Range helper 3's grade 5 perk: while it is equipped, a monster at or below execute_percent of
/// its hp is finished off.
/// </summary>
public class Perk_Execute : PerkManager
{
    GameManager gm
    {
        get { return GameManager.instance; }
    }

    const int EXECUTE_HELPER_NUM = 3;
    public int execute_percent = 10;
    IEnumerator cor_execute;

    public void Check_Execute()
    {
        if (gm.range_helper_mgr.IsPerk1_On(EXECUTE_HELPER_NUM))
        {
            cor_execute = Cor_Execute();
            StartCoroutine(cor_execute);
        }
    }

    public void Disable_Execute()
    {
        if (cor_execute != null)
        {
            StopCoroutine(cor_execute);
        }
    }

    IEnumerator Cor_Execute()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (gm.player.ps == player_state.battle)
            {
                Monster mob = gm.player.mob;
                if (mob.hp > 0 && mob.hp * 100 <= mob.hp_origin * execute_percent)
                {
                    gm.Draw_Damage(mob.hp, true, gm.clr_helper);
                }
            }
        }
    }
}
