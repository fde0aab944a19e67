/*
 * On entering the animator state it is attached to, calls OnStateShown on the Animator object's
 * IAnimatorStateControllerShownListener, if one is there.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public class AnimatorStateControllerShown : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var listener = animator.GetComponent<IAnimatorStateControllerShownListener>();
            listener?.OnStateShown();
        }
    }
}
