/// <summary>
/// Serializable pair of cost strings for sword level-up and tap soul.
/// </summary>
[System.Serializable]
public class Soul
{
    public string sword_lvup_cost;
    public string tap_soul_cost;
}
