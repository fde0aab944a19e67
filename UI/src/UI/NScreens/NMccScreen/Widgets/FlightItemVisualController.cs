/*
 * Drives a flight row's look: the ally or enemy side state and a flash played on status changes.
 */
using System.Collections.Generic;
using DG.Tweening;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Widgets
{
    public class FlightItemVisualController : MonoBehaviour
    {
        [SerializeField]
        private ViewStateControllerFlightItem _viewStateController;
        [SerializeField]
        private List<UISprite> _flashSprites;
        [SerializeField]
        private List<AnchorToEnabled> _anchors;

        private Tweener _flashTweener;

        private float _flashAlpha;

        /// <summary>
        /// Switches the side state instantly, with zero duration, and refreshes the anchors.
        /// </summary>
        public void Setup(bool isAlly, FlightMissionType missionType)
        {
            SetFlightSide(isAlly);

            _anchors.ForEach(a => a.Refresh(false));
        }

        public void UpdateStatus(bool animate)
        {
            _anchors.ForEach(a => a.Refresh(false));

            if(animate)
            {
                AnimateStatusChange();
            }
        }

        private void AnimateStatusChange()
        {
            // The tween getter always reads this field and the setter only writes sprite alpha, so
            // each flash starts from 0.
            _flashAlpha = 0f;

            // A flash that is still running is completed before a new one starts.
            if(_flashTweener != null && _flashTweener.IsPlaying())
            {
                _flashTweener.Kill(true);
            }

            // Tweens to 1 over one second with a flash ease of 2 flashes, an even count, so the
            // sprites pulse and end back at their start alpha.
            _flashTweener = DOTween.To(() => _flashAlpha, a =>
            {
                _flashSprites.ForEach(s => s.alpha = a);

            }, 1f, 1f)
            .SetEase(Ease.InOutFlash, 2f)
            .SetAutoKill(true);
        }

        private void SetFlightSide(bool isAlly)
        {
            VSM_FlightItem.Managers manager = VSM_FlightItem.Managers.VSM_FlightItem_Side;
            VSM_FlightItem.VSM_FlightItem_Side sprite = isAlly ? VSM_FlightItem.VSM_FlightItem_Side.Ally : VSM_FlightItem.VSM_FlightItem_Side.Enemy;
            _viewStateController.SwitchIntoState(manager.ToString(), sprite.ToString(), 0f, Ease.Flash, false);
        }
    }
}
