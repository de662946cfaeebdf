/*
 * On entering its state, plays the first name in actionName through the HCharacterController, so
 * the array needs at least one element.
 */
using UnityEngine;

public class IdleState : StateMachineBehaviour
{
    public string[] actionName;
    
    float count;
    string currentAction;
    int index;
    int changeTime;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<HCharacterController>().PlayAnimation(actionName[0], 0, 0);
      
        

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
     
    }

}
