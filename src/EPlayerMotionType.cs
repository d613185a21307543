/// <summary>
/// The player's motions: standing or being hit.
/// </summary>
public enum EPlayerMotionType
{
    Stand,
    Hit
}
