using UnityEngine;

/// <summary>
/// Animator state behaviour whose only member writes a debug log.
/// </summary>
public class Slash : StateMachineBehaviour
{
    void OnStateExit()
    {
        Debug.Log("OVER");
    }
}
