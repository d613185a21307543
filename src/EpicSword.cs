using System.Collections.Generic;

/// <summary>An owned epic sword: grade (upgrade), level, mastery and the points invested in each perk.</summary>
public class EpicSword
{
    public string Id;
    public int grade;
    public int level = 1;
    public int mastery;
    public int[] perk_level;

    public EpicSword(string id, int perk_count)
    {
        Id = id;
        perk_level = new int[perk_count];
    }

    /// <summary>
    /// A copy of the perk levels, so a panel can invest while it walks through them.
    /// </summary>
    public List<int> Perk_Level
    {
        get { return new List<int>(perk_level); }
    }

    public int Invested_Perk_Point()
    {
        int sum = 0;
        foreach (int lv in perk_level)
            sum += lv;
        return sum;
    }
}
