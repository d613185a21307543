/// <summary>
/// Kinds of instant stats, from skills, helpers and perks.
/// </summary>
public enum EInstantStatType
{
    skill_soul_atk,
    helper_m7_active,
    perk_duel_1,
    perk_duel_3,
    perk_duel_4,
    perk_shadow_2,
    perk_shadow_4
}
