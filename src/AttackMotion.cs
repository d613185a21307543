/// <summary>Plays one of the player's attack motions.</summary>
public static class AttackMotion
{
    public static void PlayAttackMotion(string motion)
    {
        GameManager.instance.p_ani.SetTrigger(motion);
    }
}
