/*
 * On entering its state, plays actionName with 1 as the second argument and startFrame as the
 * third, where the walking states pass 0.
 */
using UnityEngine;

public class JumpState : StateMachineBehaviour
{
    public string actionName = "tiaoyue";
    public uint startFrame=10;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<HCharacterController>().PlayAnimation(actionName, 1,startFrame);

    }
}
