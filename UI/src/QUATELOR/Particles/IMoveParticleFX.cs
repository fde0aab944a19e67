/*
 * Receives callbacks for the show, hold, move, hide and finish phases of a move animation; each
 * callback is passed the BaseMoveAnimationFX involved.
 */
using QUATELOR.Widgets;

namespace QUATELOR.Particles
{
    public interface IMoveParticleFX
    {
        void OnShow(BaseMoveAnimationFX fxScript);
        void OnHold(BaseMoveAnimationFX fxScript);
        void OnMove(BaseMoveAnimationFX fxScript);
        void OnHide(BaseMoveAnimationFX fxScript);
        void OnFinish(BaseMoveAnimationFX fxScript);
    }
}
