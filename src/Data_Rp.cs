/// <summary>
/// The rp row of one stage: rp_acc is the rp earned over stages 0..lv (decimal text, from rp_rule.csv).
/// </summary>
public class Data_Rp
{
    ExcelParser ep;
    int lv;

    public Data_Rp(ExcelParser ep, int lv)
    {
        this.ep = ep;
        this.lv = lv;
    }

    public string rp_acc { get { return ep.Rp_Acc(lv); } }
}
