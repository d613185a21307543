/*
 * Drives another player's on-screen figure. Initialize builds the animation and skin helpers from
 * the serialized Animator and sprite renderers, and the motion methods forward to
 * PvpAnimController. Initialize must therefore run before either motion method.
 */
using UnityEngine;

/// <summary>
/// The figure of another player (ranker keeper, bot checker): its motions and its look.
/// </summary>
public class PvpAvatar : MonoBehaviour
{
    public Animator ani;
    public SpriteRenderer img_helmet;
    public SpriteRenderer img_costume;
    public SpriteRenderer img_back;
    public SpriteRenderer img_sword;

    /// <summary>
    /// Compared with Random.value (0 to 1) on each call: 0.3 starts an attack on about three calls
    /// in ten, 0 never does, and anything above 1 always does.
    /// </summary>
    public float attack_chance = 0.3f;

    public PvpAnimController AnimController;
    public PvpSkinController SkinController;

    public void Initialize()
    {
        AnimController = new PvpAnimController(ani);
        SkinController = new PvpSkinController(img_helmet, img_costume, img_back, img_sword);
    }

    public void PlayIdleMotion()
    {
        AnimController.PlayMotion(EPlayerMotionType.Stand);
    }

    public void PlayAttackMotionOnlyRandomly()
    {
        if (Random.value < attack_chance)
        {
            AnimController.Play_Attack();
        }
    }
}
