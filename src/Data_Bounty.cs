/// <summary>
/// One bounty sheet row: the bounty monster's hp, kept as text.
/// </summary>
public class Data_Bounty
{
    public string bounty_mob_hp;
}
