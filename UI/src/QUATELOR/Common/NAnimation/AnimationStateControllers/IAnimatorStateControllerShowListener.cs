/*
 * Receives a callback when an animator state controller reports its Show state.
 */
namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public interface IAnimatorStateControllerShowListener
    {
        void OnStateShow();
    }
}
