using System;

/// <summary>
/// One sub-perk of a perk set: its row of perk_data (unlock level, amount) and its level.
/// </summary>
[Serializable]
public class Perk
{
    public int unlock_lv;
    public string amount;

    // Set levels gained since the sub-perk unlocked (0 while locked).
    public int lv;
    public string amount_2;
}
