/*
 * Switches the rally screen's view-state controller to the region for the chosen side, using the
 * configured duration and easing, and moves the planet backdrop's camera by scroll values. Setup
 * must run before scrolling: it finds the camera and records its starting local position, and
 * until then the camera is null and SetScrollValue does nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;
using static VSM_RallyScreen;

namespace UI.NScreens
{
    /// <summary>
    /// Drives the side-switch animation and the planet backdrop's parallax scrolling.
    /// </summary>
    public class RallyScreenVisualController : MonoBehaviour
    {
        /// <summary>
        /// Only Ally and Enemy are mapped, so any other side makes the lookup in SwitchMode throw.
        /// </summary>
        private static readonly Dictionary<RallyScreenSide, VSM_RallyScreen_States> _screenModeMap = new Dictionary<RallyScreenSide, VSM_RallyScreen_States>
        {
            { RallyScreenSide.Ally, VSM_RallyScreen_States.Attacker },
            { RallyScreenSide.Enemy, VSM_RallyScreen_States.Defender }
        };

        [SerializeField] private float _animationTime;
        [SerializeField] private Ease _animationEase;
        [SerializeField] private ViewStateControllerRallyScreen _viewStateController;
        [SerializeField] private PlanetUIBackground _planetBackground;
        /// <summary>
        /// Camera displacement reached at a scroll value of 1 on each axis; the z position is never
        /// changed.
        /// </summary>
        [SerializeField] private Vector2 _planetScrollOffsets;

        private Camera _planetCamera;
        /// <summary>
        /// Each scroll offsets from this recorded position instead of adding to the last one, so
        /// repeated calls do not drift.
        /// </summary>
        private Vector3 _cameraStartPos;

        public void Setup(GalaxyPlanet target)
        {
            _planetBackground.Setup(target);
            // The camera may be absent; scrolling is then skipped.
            _planetCamera = _planetBackground.BackgroundObject.GetComponentInChildren<Camera>();
            if (_planetCamera != null)
            {
                _cameraStartPos = _planetCamera.transform.localPosition;
            }
        }

        public void SwitchMode(RallyScreenSide side)
        {
            // The state name is the same for every side and only the region differs, e.g. Enemy
            // switches into the Defender region.
            string state = VSM_RallyScreen.Managers.VSM_RallyScreen_States.ToString();
            string region = _screenModeMap[side].ToString();
            _viewStateController.SwitchIntoState(state, region, _animationTime, _animationEase, false);
        }

        public void SetScrollValue(float x, float y)
        {
            if (_planetBackground == null || _planetCamera == null)
            {
                return;
            }

            // Unclamped, so scroll values outside 0..1 push beyond the offsets; e.g. x = 0.5 with
            // offset 200 moves the camera 100 from its start.
            float offsetX = Mathf.LerpUnclamped(0, _planetScrollOffsets.x, x);
            float offsetY = Mathf.LerpUnclamped(0, _planetScrollOffsets.y, y);
            Vector3 offset = new Vector3(offsetX, offsetY, 0);
            Vector3 targetPosition = _cameraStartPos + offset;
            _planetCamera.transform.localPosition = targetPosition;
        }
    }
}
