/*
 * Animator state behaviour that, on entering its state, clears the controller's currentState and
 * then plays downName with the isloop and frame values.
 */
using UnityEngine;

public class DownState : StateMachineBehaviour
{

    public uint frame = 23;
    public string downName = "tiaoyue";
    public int isloop;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<HCharacterController>().currentState = null;
        animator.GetComponent<HCharacterController>().PlayAnimation(downName,isloop,frame);

    }


    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
