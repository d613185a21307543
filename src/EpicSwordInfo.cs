/// <summary>One row of the epic sword sheet (Resources/epic_sword.csv).</summary>
public class EpicSwordInfo
{
    public string id;
    public string rank;
    public string sword_perk_1;
    public string sword_perk_2;
    public string sword_perk_3;
    public string sword_perk_4;
    public int perk_max_lv;
    public int upgrade_cost;   // hon per grade step, times the next grade
    public int levelup_cost;   // hon per level step, times the current level
    public int mastery_cost;   // hon per mastery step, times the next mastery
}
