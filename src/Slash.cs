/*
 * Animator state behaviour that logs OVER each time its state exits.
 */
using UnityEngine;

public class Slash : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("OVER");
    }
}
