/// <summary>
/// The sword ranks that the sheet's rank column is matched against.
/// </summary>
public enum EpicSwordRankType
{
    S
}
