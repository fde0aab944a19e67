/*
 * Implements the five move-animation particle callbacks with empty bodies, so attaching it adds no
 * visual effect in any phase of a reward item's flight.
 */
namespace UI.NStandalones
{
    using QUATELOR.Particles;
    using QUATELOR.Widgets;
    using UnityEngine;

    public class RewardStandaloneWidgetParticleFX : MonoBehaviour, IMoveParticleFX
    {
        public void OnShow(BaseMoveAnimationFX fxScript)
        {
        }

        public void OnHold(BaseMoveAnimationFX fxScript)
        {
        }

        public void OnMove(BaseMoveAnimationFX fxScript)
        {
        }

        public void OnHide(BaseMoveAnimationFX fxScript)
        {
        }

        public void OnFinish(BaseMoveAnimationFX fxScript)
        {
        }
    }
}
