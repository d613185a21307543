/// <summary>
/// The monster row of one stage (also the rift stage). Its values are decimal text, worked out from
/// monster_rule.csv when read.
/// </summary>
public class Data_ZipMonster
{
    ExcelParser ep;
    int lv;

    public Data_ZipMonster(ExcelParser ep, int lv)
    {
        this.ep = ep;
        this.lv = lv;
    }

    public string hp { get { return ep.Monster_Value(lv, "hp"); } }
    public string hp_boss { get { return ep.Monster_Value(lv, "hp_boss"); } }
    public string drop_soul { get { return ep.Monster_Value(lv, "drop_soul"); } }
    public string rift_mob_hp { get { return ep.Monster_Value(lv, "rift_mob_hp"); } }
    public string rift_boss_hp { get { return ep.Monster_Value(lv, "rift_boss_hp"); } }
}
