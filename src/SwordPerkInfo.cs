/// <summary>A perk of an epic sword: its id (also its icon name) and its highest level.</summary>
public class SwordPerkInfo
{
    public string id;
    public int max_lv;
}
