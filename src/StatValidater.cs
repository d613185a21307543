using Keiwando.BigInteger;
using UnityEngine;

/// <summary>
/// Keeps a stat within its allowed bound: the monster hp decrease at most mob_hp_decrease_max
/// percent, the rift blade damage at least 0, its cooldown at least riftblade_cool_min seconds.
/// </summary>
public class StatValidater
{
    private static StatValidater instance;
    public static StatValidater Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StatValidater();
            }
            return instance;
        }
    }

    public int mob_hp_decrease_max = 90;
    public float riftblade_cool_min = 1f;

    /// <summary>
    /// What to add to a stat counted on value so that it stays in bound. For the monster hp decrease,
    /// value is the monster's full hp and the percents of the artifact, the elements and the global
    /// perk are summed: above the maximum, the excess share of value comes back as a negative.
    /// </summary>
    public BigInteger GetValidatedIncrement(StatType type, BigInteger value)
    {
        switch (type)
        {
            case StatType.Field_Mob_Hp_Decrease:
                GameManager gm = GameManager.instance;
                int percent = gm.arti_debuff.lv + (int)gm.pm.stat_mob_hp_decrease;
                if (gm.perkSuperMgr.IsPerkActive(EPerkType.Global, 2))
                {
                    percent += gm.perkSuperMgr.GetAmount<int>(EPerkType.Global, 2);
                }
                if (percent > mob_hp_decrease_max)
                {
                    return value * (mob_hp_decrease_max - percent) / 100;
                }
                return new BigInteger(0);
            default:
                return new BigInteger(0);
        }
    }

    public BigInteger GetValidatedResult(StatType type, BigInteger value)
    {
        switch (type)
        {
            case StatType.Field_RiftBlade_Dmg:
                if (value <= 0)
                {
                    return new BigInteger(0);
                }
                return value;
            default:
                return value;
        }
    }

    public float GetValidatedResult(StatType type, float value)
    {
        switch (type)
        {
            case StatType.Field_RiftBlade_Cool:
                return Mathf.Max(value, riftblade_cool_min);
            default:
                return value;
        }
    }
}
