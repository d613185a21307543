/// <summary>The boss of one field world: its kind and its name.</summary>
[System.Serializable]
public class BossInfo
{
    public mob_list mob_kind;
    public string mob_name;
}
