/*
 * On entering the animator state it is attached to, calls OnStateShow on the Animator object's
 * IAnimatorStateControllerShowListener, if one is there.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public class AnimatorStateControllerShow : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var listener = animator.GetComponent<IAnimatorStateControllerShowListener>();
            listener?.OnStateShow();
        }
    }
}
