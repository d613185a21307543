/// <summary>
/// Skill kinds deal and buff; the values match helper_skill_type's, but the types are distinct.
/// </summary>
public enum skill_type
{
    deal,
    buff
}
