/// <summary>
/// Helper classes; MainScene assigns necro and temporal to two helpers.
/// </summary>
public enum Helper_Class
{
    swordman,
    necro,
    temporal
}
