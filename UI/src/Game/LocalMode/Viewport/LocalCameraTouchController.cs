/*
 * Specialises the shared camera touch controller for the local map. It pans the camera container
 * across the ground plane and passes pinch zoom to LocalMapCameraViewport through NormalizedZoom,
 * which moves the cameras. Init must run before the update methods because it looks up that
 * viewport on the container transform.
 */
using Game.Common.Input;
using Game.LocalMode.Helpers;
using UnityEngine;
using Core;

namespace Game.LocalMode.Viewport
{
    public class LocalCameraTouchController : CameraTouchController
    {
        private LocalMapCameraViewport _cameraViewport;

        private const float ZoomSensitivity = 0.9f;

        /// <summary>
        /// Multiplier for inertial pan speed; the base controller uses it.
        /// </summary>
        protected override float InertialSpeedCoeff
        {
            get { return 200f; }
        }

        protected override Plane TouchPlane
        {
            get
            {
                return LocalMapModeHelper.GroundPlane;
            }
        }

        /// <summary>
        /// False, so the base controller does not pan while a pinch is in progress.
        /// </summary>
        protected override bool MoveCameraWhileZooming
        {
            get { return false; }
        }

        public override void Init(float maxZoom, float minZoom)
        {
            _cameraViewport = _cameraContTransform.GetComponent<LocalMapCameraViewport>();
            base.Init(maxZoom, minZoom);
        }

        protected override void HandlePinchEnded(int magnitude)
        {
            base.HandlePinchEnded(magnitude);

            // Zoom is reported as a truncated percentage, e.g. NormalizedZoom 0.456 gives 45.
            MainApplication.Instance.Analytics.Input.OnPinch(magnitude, (int) (_cameraViewport.NormalizedZoom * 100));
        }

        /// <summary>
        /// Inertial glide after release: the container keeps moving by the remaining velocity, and
        /// its height stays fixed.
        /// </summary>
        protected override void UpdateCameraNoTouch(float deltaTime, float deltaTimeReversed)
        {
            if (!MoveVelocityIsZero)
            {
                Vector3 position = _cameraContTransform.position + MoveVelocity * deltaTime;
                position.y = _cameraContTransform.position.y;
                _cameraContTransform.position = position;
            }
        }

        protected override void UpdateZoom(float deltaTime)
        {
            base.UpdateZoom(deltaTime);

            Vector3 newCurrVector = Points[0].CurrTouchScreen - Points[1].CurrTouchScreen;
            Vector3 newPrevVector = Points[0].PrevTouchScreen - Points[1].PrevTouchScreen;

            // The ratio of the current finger distance to the previous one; above 1 when the
            // fingers spread.
            float avgPinchDist = newCurrVector.magnitude / newPrevVector.magnitude;

            float oldZoom = _cameraViewport.NormalizedZoom;
            // Scales (zoom + 1) by the inverse pinch ratio, then damps the change by
            // ZoomSensitivity. For example, old zoom 0.5 with ratio 1.5 gives 1.5 / 1.5 - 1 = 0, a
            // change of -0.5, damped to -0.45, so the new zoom is 0.05. Spreading the fingers
            // therefore moves toward the near end (0).
            float newZoom = oldZoom + 1;
            newZoom /= avgPinchDist;
            newZoom -= 1;

            float newZoomProjectIfZoomSensitivityIsOne = newZoom - oldZoom;
            float actualShiftedNewZoom = newZoomProjectIfZoomSensitivityIsOne * ZoomSensitivity + oldZoom;
            actualShiftedNewZoom = Mathf.Clamp(actualShiftedNewZoom, MinZoom, MaxZoom);

            _cameraViewport.NormalizedZoom = actualShiftedNewZoom;
        }

        protected override void UpdatePosition(float deltaTime, float deltaTimeReversed)
        {
            base.UpdatePosition(deltaTime, deltaTimeReversed);

            // Pans so that the ground point under the touch midpoint stays under the fingers.
            if (CurrMidPointScreen != null)
            {
                Ray ray = _cam.ScreenPointToRay(CurrMidPointScreen.Value);
                float dist;
                if (TouchPlane.Raycast(ray, out dist))
                {
                    Vector3? currMidPointWorldPosCache = CurrMidPointWorldPos;
                    CurrMidPointWorldPos = ray.GetPoint(dist);
                    // On the first hit there is no previous point, so Prev equals Curr and the
                    // camera does not move this frame.
                    PrevMidPointWorldPos = currMidPointWorldPosCache ?? CurrMidPointWorldPos.Value;
                }

                if (CurrMidPointWorldPos == null)
                {
                    return;
                }

                // newPos = Prev + (camera - Curr) moves the container by the ground-space drag of
                // the midpoint.
                Vector3 raycastPointMove = _cameraContTransform.position - CurrMidPointWorldPos.Value;
                Vector3 newPos = PrevMidPointWorldPos + raycastPointMove;
                newPos.y = _cameraContTransform.position.y;

                Vector3 newPositionMove = newPos - _cameraContTransform.position;

                bool isMoveVelocityMoreThanMax;
                UpdateMovementVelocity(newPositionMove, deltaTime, deltaTimeReversed, out isMoveVelocityMoreThanMax);
                // The base velocity update reports whether this step exceeds the maximum; if it
                // does, the position is left unchanged this frame.
                if (!isMoveVelocityMoreThanMax)
                    _cameraContTransform.position = newPos;

                // Recasts after the move so that CurrMidPointWorldPos is measured from the new
                // camera position and becomes next frame's Prev.
                ray = _cam.ScreenPointToRay(CurrMidPointScreen.Value);
                if (TouchPlane.Raycast(ray, out dist))
                {
                    CurrMidPointWorldPos = ray.GetPoint(dist);
                }
            }
        }
    }
}
