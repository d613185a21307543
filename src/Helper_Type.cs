/// <summary>
/// Helper kinds; MainScene builds one HelperManager for each kind.
/// </summary>
public enum Helper_Type
{
    melee,
    range
}
