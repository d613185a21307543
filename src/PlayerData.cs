/// <summary>
/// A whole save as the server sends it (JSON); CloudManager.WriteDataToLocal puts it in place.
/// BigInteger amounts are decimal strings.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int ruby;
    public string soul = "0";
    public string rp = "0";
    public int ms;
    public int rfp;
    public int ultimate_stone;
    public int fire_element;
    public int water_element;
    public int earth_element;
    public int exp;
    public int stage_point;
    public int food_material;
    public string bp = "0";
    public int monster_lv;
    public int highest_lv;
}
