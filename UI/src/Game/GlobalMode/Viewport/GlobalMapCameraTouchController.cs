/*
 * Specialises CameraTouchController for the global map: the camera's local z is the zoom, and its
 * container moves for panning. Touches are projected onto a plane through _planetsPoint with its
 * normal along negative forward. Two-finger zoom divides z by the change in finger spread, and
 * panning keeps the world point under the fingers' midpoint fixed. With no touch, leftover zoom
 * and move velocities carry on until they hit a zoom bound or another screen opens, and pinch ends
 * are reported to analytics with the zoom percent.
 */
using Core;
using Game.Common.Input;
using QUATELOR;
using SA.Shared.Client;
using SA.Shared.Logic.Utilities;
using UI.NScreens;
using UnityEngine;

namespace Game.GlobalMode.Viewport
{
    public class GlobalMapCameraTouchController : CameraTouchController
    {
        public Transform _planetsPoint;
        private const float ZoomVelocityFadeCoeff = 0.6f;

        /// <summary>
        /// Scaled by NormalizedZoom, so the pinch inertia cap grows as the camera moves away from
        /// MaxZoom.
        /// </summary>
        protected override float MaxPinchInertialVelocity => base.MaxPinchInertialVelocity * 3500 * NormalizedZoom;

        /// <summary>
        /// Scales inertia with distance, e.g. z equal to half of MaxZoom gives 1.
        /// </summary>
        protected override float InertialSpeedCoeff => Mathf.Abs(_cam.transform.localPosition.z / MaxZoom) * 2f;

        protected override Plane TouchPlane => new Plane(-Vector3.forward, _planetsPoint.position);

        /// <summary>
        /// Zero when z equals MaxZoom and changes linearly with z, scaled by
        /// MaxZoomForNormalizingReversed.
        /// </summary>
        private float NormalizedZoom => (_cam.transform.localPosition.z - MaxZoom) * MaxZoomForNormalizingReversed;

        protected override void HandlePinchEnded(int magnitude)
        {
            base.HandlePinchEnded(magnitude);
            MainApplication.Instance.Analytics.Input.OnPinch(magnitude, (int) (NormalizedZoom * 100));
        }

        protected override void UpdateCameraNoTouch(float deltaTime, float deltaTimeReversed)
        {
            if (MoveVelocityIsZero && ZoomVelocity.sqrMagnitude < float.Epsilon)
            {
                return;
            }

            // Any screen over the main one stops move inertia at once.
            if (!QUATELORSystem.Instance.IsOnlyMainScreenOpened())
            {
                ResetMoveVelocity();
                return;
            }

            InertialCamZoomVelocity = ZoomVelocity;
            var candidatePosition = _cam.transform.localPosition;
            if (InertialCamZoomVelocity.sqrMagnitude > float.Epsilon)
            {
                candidatePosition += InertialCamZoomVelocity *
                                     deltaTime; // фейн камеры по оси Z (направление взгляда камеры)   
            }

            // Проверяем что в пределах допустимого расстояния зума до камеры
            if (candidatePosition.z <= MaxZoom && candidatePosition.z >= MinZoom)
            {
                // Pan and zoom are applied together only while the new z stays within the
                // inclusive zoom range.
                _cameraContTransform.position +=
                    MoveVelocity *
                    deltaTime;
                _cam.transform.localPosition = candidatePosition;
            }
            else
            {
                // Out of range, z is clamped to the nearest bound and both velocities are reset,
                // so inertia stops at the limit; e.g. bounds -200..-20 with candidate -15 leave z
                // at -20.
                candidatePosition.z = Mathf.Clamp(candidatePosition.z, MinZoom, MaxZoom);
                _cam.transform.localPosition = candidatePosition;
                ResetMoveVelocity();
                ResetZoomVelocity();
            }

            ZoomVelocity = InertialCamZoomVelocity;
        }

        protected override void UpdateZoom(float deltaTimeReversed)
        {
            base.UpdateZoom(deltaTimeReversed);
            // Ratio of current to previous finger spread: spreading to twice the distance gives 2,
            // and z is then halved, e.g. -100 becomes -50.
            float newDistance = (Points[0].CurrTouchScreen - Points[1].CurrTouchScreen).magnitude /
                                (Points[0].PrevTouchScreen - Points[1].PrevTouchScreen).magnitude;

            var currPosition = _cam.transform.localPosition;

            if (newDistance <= 0)
                return;

            var candidatePosition = new Vector3(currPosition.x, currPosition.y,
                currPosition.z / newDistance); // изменяем дистанцию в Z-координате любой захват - зум

            // Bounds are strict here, and a step that would leave the range is dropped rather than
            // clamped.
            if (candidatePosition.z < MaxZoom && candidatePosition.z > MinZoom)
            {
                _cam.transform.localPosition = candidatePosition;
                float deltaZoom = candidatePosition.z - currPosition.z;
                float destZoomVelocity = deltaZoom * deltaTimeReversed;
                float zoomSpeed = ZoomVelocity.z;

                // A faster new velocity replaces the stored one; otherwise the result is 0.4 of
                // the new value plus 0.6 of the old, e.g. new 10 and old 30 give 22.
                if (Mathf.Abs(zoomSpeed) < Mathf.Abs(destZoomVelocity))
                {
                    zoomSpeed = destZoomVelocity;
                }
                else
                {
                    zoomSpeed = Mathf.Lerp(destZoomVelocity, zoomSpeed, ZoomVelocityFadeCoeff);
                }

                ZoomVelocity = Vector3.forward * zoomSpeed;
            }
        }

        protected override void UpdatePosition(float deltaTime, float deltaTimeReversed)
        {
            base.UpdatePosition(deltaTime, deltaTimeReversed);
            // The midpoint is projected onto TouchPlane. The first frame uses the same point for
            // previous and current, so the first frame moves nothing.
            if (CurrMidPointScreen != null)
            {
                var screenToWorldRay = _cam.ScreenPointToRay(CurrMidPointScreen.Value);

                float distance;
                if (TouchPlane.Raycast(screenToWorldRay, out distance))
                {
                    PrevMidPointWorldPos =
                        CurrMidPointWorldPos != null
                            ? CurrMidPointWorldPos.Value
                            : screenToWorldRay.GetPoint(distance);
                    CurrMidPointWorldPos = screenToWorldRay.GetPoint(distance);
                }

                if (CurrMidPointWorldPos != null)
                {
                    var displacementLength = _cameraContTransform.position - CurrMidPointWorldPos.Value;

                    // Moves the container by previous minus current world midpoint, e.g. a
                    // midpoint that moved from (0,0) to (2,0) shifts the container by (-2,0), so
                    // the grabbed point stays under the fingers.
                    var candidate = PrevMidPointWorldPos + displacementLength;
                    var velocity = candidate - _cameraContTransform.position;
                    UpdateMovementVelocity(velocity, deltaTime, deltaTimeReversed, out var velocityIsZero);
                    // The container moves only when UpdateMovementVelocity reports a nonzero
                    // velocity.
                    if (!velocityIsZero)
                    {
                        _cameraContTransform.position = candidate;
                    }
                }

                // Re-projected after the camera moved, so the next frame's previous point is
                // measured from the new camera position.
                screenToWorldRay = _cam.ScreenPointToRay(CurrMidPointScreen.Value);
                if (TouchPlane.Raycast(screenToWorldRay, out distance))
                {
                    CurrMidPointWorldPos = screenToWorldRay.GetPoint(distance);
                }
            }
        }
    }
}
