/// <summary>
/// Perk groups, with None for no perk.
/// </summary>
public enum EPerkType
{
    None,
    Global,
    DuelBlade,
    Shadow,
    SoulCrit
}
