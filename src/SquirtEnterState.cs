/*
 * Animator state behaviour that, on entering its state, forwards the event to a
 * WaterEnterStateLink on the animator's object, if that object has one.
 */
using UnityEngine;

public class SquirtEnterState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var link = animator.gameObject.GetComponent<WaterEnterStateLink>();
        if(link != null)
        {
            link.OnStateEnterLink();
        }
    }
}
