/// <summary>
/// One bounty target; its remaining hp is kept between runs under mob_hp_savename.
/// </summary>
[System.Serializable]
public class Bounty
{
    public string mob_hp_savename;

    public Bounty(string mob_hp_savename)
    {
        this.mob_hp_savename = mob_hp_savename;
    }
}
