/// <summary>
/// Which language table a text lookup reads from.
/// </summary>
public enum ELanguageDataTpye
{
    global,
    epicSword
}
