using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public static class AnimatorStateExtensions
    {
        /// <summary>
        /// The show/hide state the animator's base layer is in, read from the state's name;
        /// Unknown when the state carries none of the SimpleAnimatorState names.
        /// </summary>
        public static SimpleAnimatorState GetCurrentAnimatorState(this Animator animator)
        {
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            foreach (SimpleAnimatorState state in System.Enum.GetValues(typeof(SimpleAnimatorState)))
            {
                if (state != SimpleAnimatorState.Unknown && stateInfo.IsName(state.ToString()))
                {
                    return state;
                }
            }

            return SimpleAnimatorState.Unknown;
        }
    }
}
