/// <summary>
/// Two helper skill kinds, deal and buff, valued 0 and 1.
/// </summary>
public enum helper_skill_type
{
    deal,
    buff
}
