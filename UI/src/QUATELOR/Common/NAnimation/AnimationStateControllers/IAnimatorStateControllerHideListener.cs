/*
 * Receives a callback when an animator state controller reports its Hide state.
 */
namespace QUATELOR.Common.NAnimation.AnimationStateControllers
{
    public interface IAnimatorStateControllerHideListener
    {
        void OnStateHide();
    }
}
