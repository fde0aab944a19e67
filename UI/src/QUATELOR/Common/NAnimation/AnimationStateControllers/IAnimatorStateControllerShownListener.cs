/*
 * Receives a callback when an animator state controller reports its Shown state.
 */
namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public interface IAnimatorStateControllerShownListener
    {
        void OnStateShown();
    }
}
