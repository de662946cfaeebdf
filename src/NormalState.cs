/*
 * On entry it runs the base handler, then plays actioName with both other arguments set to 0, as
 * MoveState does; the update override only calls the base.
 */
using UnityEngine;

public class NormalState : StateMachineBehaviour
{
    public string actioName = "zoulu";
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        animator.GetComponent<HCharacterController>().PlayAnimation(actioName, 0, 0);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
    }
}
