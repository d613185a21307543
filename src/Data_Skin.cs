/// <summary>
/// Row i of the skin table: skin i of each category. Stats are percents; costs are decimal text.
/// </summary>
public class Data_Skin
{
    public int helmet_stat;
    public Cost_Type helmet_cost_type;
    public string helmet_cost;

    public int costume_stat;
    public Cost_Type costume_cost_type;
    public string costume_cost;

    public int back_stat;
    public Cost_Type back_cost_type;
    public string back_cost;

    public Cost_Type effect_cost_type;
    public string effect_cost;
    public string effect_name;
}
