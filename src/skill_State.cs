/// <summary>
/// Skill states ready, run and cool, valued 0 to 2.
/// </summary>
public enum skill_State
{
    ready,
    run,
    cool
}
