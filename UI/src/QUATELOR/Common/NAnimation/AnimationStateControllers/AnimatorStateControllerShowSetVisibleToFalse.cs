/*
 * On entering the animator state it is attached to, sets the animator's IsVisible bool parameter
 * to false.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public class AnimatorStateControllerShowSetVisibleToFalse : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool("IsVisible", false);
        }
    }
}
