using UnityEngine;

/// <summary>
/// Plays a figure's motions through the triggers of its Animator.
/// </summary>
public class PvpAnimController
{
    private Animator ani;

    public PvpAnimController(Animator ani)
    {
        this.ani = ani;
    }

    public void PlayMotion(EPlayerMotionType motion)
    {
        Play_Trigger(motion.ToString());
    }

    public void Play_Attack()
    {
        Play_Trigger("Attack");
    }

    void Play_Trigger(string motion)
    {
        ani.SetTrigger(motion);
    }
}
