/*
 * Receives a callback when an animator state controller reports its Hidden state.
 */
namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public interface IAnimatorStateControllerHiddenListener
    {
        void OnStateHidden();
    }
}
