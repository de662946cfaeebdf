/*
 * On entering its state, plays actioName through HCharacterController with both other arguments
 * set to 0.
 */
using UnityEngine;

public class MoveState : StateMachineBehaviour
{
    public string actioName = "zoulu";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo , int layerIndex)
    {
        animator.GetComponent<HCharacterController>().PlayAnimation(actioName, 0, 0);


    }


}
