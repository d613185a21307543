/// <summary>A perk of an epic sword: its id (also its icon name), its sword and its highest level.</summary>
public class SwordPerkInfo
{
    public string id;
    public string sword_id;
    public int max_lv;
}
