/*
 * Works out where an edge pointer for a planet should sit, which way it points and how opaque it
 * is. OnActivated resolves the planet's tile and world positions once and takes the starting
 * rectangle corners from the view params. Refresh, called with fresh corners, reruns
 * CalculateValues. That method projects the planet through the main camera and decides visibility
 * and alpha from two nested rectangles in UI camera space. It then casts a line from the viewport
 * centre toward the planet and clips it against the border lines to get the pointer position and
 * pivot. OnChanged is published on click and when the direction moves past a tiny threshold.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers.Geometry;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using System;
using UnityEngine;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
    public class MapEntityPointerViewModel : ViewModelBase<MapEntityPointerViewParams>
    {
        #region Fields

        public EventTrigger OnChanged = new EventTrigger();

        /// <summary>
        /// Centre of the viewport in normalized coordinates; it is the origin both for Direction
        /// and for the border intersection line.
        /// </summary>
        private Vector3 _viewportCenterPosition = new Vector3(0.5f, 0.5f);
        /// <summary>
        /// Last published direction, or the one set on activation; Refresh compares against it so
        /// that no event fires when the pointer has not turned.
        /// </summary>
        private Vector3 _cachedDirection = Vector3.zero;

        #endregion

        #region Properties

        /// <summary>
        /// Tile-space distance from the point the main camera looks at on the z = 0 plane to the
        /// planet, rounded to two decimals.
        /// </summary>
        public double Distance { get; private set; }

        public Vector3 EntityProjectedPosition { get; private set; }

        public Vector3 EntityViewportPosition { get; private set; }

        public Vector3 Direction { get; private set; }

        public float Alpha { get; private set; }

        public bool IsVisible { get; private set; }

        /// <summary>
        /// Where the projected point sits inside the invisibility rectangle on each axis, from 0 at
        /// corner 0 to 1 at corner 2. For example, a point on the right edge halfway up gives (1,
        /// 0.5).
        /// </summary>
        public Vector2 PointerPivot { get; private set; }

        private PlanetId PlanetId => ViewParams.PlanetId;
        private Vector2 EntityTilePosition { get; set; }
        private Vector3 EntityWorldPosition { get; set; }
        private Vector3[] InvisibilityRectWorldCorners { get; set; }
        private Vector3[] VisibilityRectWorldCorners { get; set; }

        #endregion

        #region Public methods

        public void Refresh(Vector3[] invisibilityWorldCorners, Vector3[] visibilityWorldCorners)
        {
            // Without a map or a working net client, nothing is recalculated and no event fires.
            if (GameClient.Instance == null ||
                GameClient.Instance.Map == null ||
                !GameClient.Instance.IsNetClientOk)
            {
                return;
            }

            InvisibilityRectWorldCorners = invisibilityWorldCorners;
            VisibilityRectWorldCorners = visibilityWorldCorners;

            CalculateValues();

            // While hidden, the direction cache is left alone, so the next visible call compares
            // against the last visible direction.
            if (!IsVisible)
            {
                return;
            }

            // A squared change below float.Epsilon counts as unchanged.
            if ((Direction - _cachedDirection).sqrMagnitude < float.Epsilon)
            {
                return;
            }

            _cachedDirection = Direction;

            OnChanged.Publish();
        }

        public void Clicked()
        {
            Game.GlobalMode.Helpers.GlobalMapModeHelper.ShowObjectOnMap(PlanetId);
            OnChanged.Publish();
        }

        #endregion

        #region Protected methods

        protected override void OnActivated()
        {
            if (GameClient.Instance == null ||
                GameClient.Instance.Map == null ||
                !GameClient.Instance.IsNetClientOk)
            {
                return;
            }

            // These positions are resolved only here; Refresh reuses them and never recomputes
            // them.
            EntityTilePosition = EntityInfoStaticResolver.GeneratePosition(ViewParams.PlanetId).ToVec2();
            EntityWorldPosition = Game.GlobalMode.Helpers.TiledWorldConverter.ConvertToWorldFrom(EntityTilePosition);

            InvisibilityRectWorldCorners = ViewParams.InvisibilityRectCorners;
            VisibilityRectWorldCorners = ViewParams.VisibilityRectCorners;

            CalculateValues();

            // Seeding the cache means the first Refresh publishes only if the direction has moved
            // since activation.
            _cachedDirection = Direction;
        }

        #endregion

        #region Private methods

        private void CalculateValues()
        {
            // The planet is projected with the main camera, while the visibility tests run in UI
            // camera space; the viewport position links the two.
            var uiCamera = Camera.main;
            EntityViewportPosition = uiCamera.WorldToViewportPoint(EntityWorldPosition);

            var cachedIsVisible = IsVisible;
            IsVisible = CalculateVisibility();
            if (!IsVisible)
            {
                if (!cachedIsVisible)
                {
                    OnChanged.Publish();
                }

                return;
            }

            // This is reached only after CalculateVisibility found a non-null UI camera, which
            // CalculateIntersection depends on.
            var viewportDirectionPoint = CalculateViewportDirectionPoint();
            EntityProjectedPosition = CalculateIntersection(viewportDirectionPoint);

            // Corner 0 is taken as the lower-left and corner 2 as the upper-right; InverseLerp
            // clamps each axis to 0..1.
            var xLerp = Mathf.InverseLerp(
                InvisibilityRectWorldCorners[0].x,
                InvisibilityRectWorldCorners[2].x,
                EntityProjectedPosition.x
            );
            var yLerp = Mathf.InverseLerp(
                InvisibilityRectWorldCorners[0].y,
                InvisibilityRectWorldCorners[2].y,
                EntityProjectedPosition.y
            );

            PointerPivot = new Vector2(xLerp, yLerp);
        }

        /// <summary>
        /// Returns false with Alpha 0 when the planet is strictly inside the invisibility
        /// rectangle. Returns true with Alpha 1 when it is outside the visibility rectangle, and
        /// true with a partial Alpha in the band between the two. A missing UI camera returns false
        /// and leaves Alpha as it was.
        /// </summary>
        private bool CalculateVisibility()
        {
            var uiCamera = UICamera.currentCamera;
            if (uiCamera == null)
            {
                return false;
            }

            var entityWorldPosition = uiCamera.ViewportToWorldPoint(EntityViewportPosition);

            var visibilityWorldCorners = VisibilityRectWorldCorners;
            var invisibilityWorldCorners = InvisibilityRectWorldCorners;

            // Both points come from the invisibility rectangle.
            var visibilityLowerPoint = invisibilityWorldCorners[0];
            var visibilityUpperPoint = invisibilityWorldCorners[2];

            var isLowerLeftFromLeftSide = visibilityLowerPoint.x < entityWorldPosition.x;
            var isLowerLeftFromRightSide = entityWorldPosition.x < visibilityUpperPoint.x;
            var isLowerUpFromDownSide = visibilityLowerPoint.y < entityWorldPosition.y;
            var isLowerUpFromUpSide = entityWorldPosition.y < visibilityUpperPoint.y;

            // The comparisons are strict, so a point exactly on an edge counts as outside.
            var isNotVisible = isLowerLeftFromLeftSide &&
                               isLowerLeftFromRightSide &&
                               isLowerUpFromUpSide &&
                               isLowerUpFromDownSide;
            if (isNotVisible)
            {
                Alpha = 0;
                return false;
            }

            var visibleLowerPoint = visibilityWorldCorners[0];
            var visibleUpperPoint = visibilityWorldCorners[2];

            var isUpperLeftFromLeftSide = visibleLowerPoint.x < entityWorldPosition.x;
            var isUpperLeftFromRightSide = entityWorldPosition.x < visibleUpperPoint.x;
            var isUpperLeftFromUpSide = visibleLowerPoint.y < entityWorldPosition.y;
            var isUpperLeftFromDownSide = entityWorldPosition.y < visibleUpperPoint.y;

            var isVisible = !(isUpperLeftFromLeftSide &&
                isUpperLeftFromRightSide &&
                isUpperLeftFromUpSide &&
                isUpperLeftFromDownSide);
            if (isVisible)
            {
                Alpha = 1;
                return true;
            }

            // In the band, alpha ramps per axis with how far the planet is past the inner edge.
            // With inner left x 0, outer left x -2 and the planet at x -1, InverseLerp(0, -2, -1)
            // gives 0.5.
            var leftPart = 0f;
            if (!isLowerLeftFromLeftSide)
            {
                leftPart = Mathf.InverseLerp(
                    visibilityLowerPoint.x,
                    visibleLowerPoint.x,
                    entityWorldPosition.x
                );
            }
            else if (!isLowerLeftFromRightSide)
            {
                leftPart = Mathf.InverseLerp(
                    visibilityUpperPoint.x,
                    visibleUpperPoint.x,
                    entityWorldPosition.x
                );
            }

            var rightPart = 0f;
            if (!isLowerUpFromUpSide)
            {
                rightPart = Mathf.InverseLerp(
                    visibilityUpperPoint.y,
                    visibleUpperPoint.y,
                    entityWorldPosition.y
                );
            }
            else if (!isLowerUpFromDownSide)
            {
                rightPart = Mathf.InverseLerp(
                    visibilityLowerPoint.y,
                    visibleLowerPoint.y,
                    entityWorldPosition.y
                );
            }

            // The larger axis wins, so near a corner the alpha follows whichever edge has been
            // crossed further.
            Alpha = Mathf.Max(leftPart, rightPart);
            return true;
        }

        private Vector3 CalculateViewportDirectionPoint()
        {
            var uiCamera = Camera.main;
            var cameraForward = uiCamera.transform.forward;
            // t scales the forward vector to reach z = 0 from the camera, so cameraPointOnPlane is
            // where the view axis meets that plane; forward.z must not be zero.
            var t = uiCamera.transform.position.z / cameraForward.z;
            var cameraPointOnPlane = uiCamera.transform.position - cameraForward * t;

            var viewportCenterPointTiled = Game.GlobalMode.Helpers.TiledWorldConverter.ConvertToTiledFrom(cameraPointOnPlane);
            Distance = Math.Round(Vector2.Distance(EntityTilePosition, viewportCenterPointTiled), 2);

            var entityOffset = EntityWorldPosition - cameraPointOnPlane;
            // Dropping the part of the offset along the view axis leaves only the sideways offset,
            // placed back at the looked-at point's depth before projection.
            var directionVector = Vector3.ProjectOnPlane(entityOffset, cameraForward) + cameraPointOnPlane;

            var viewportDirectionPoint = Camera.main.WorldToViewportPoint(directionVector);
            // Z is zeroed so that Direction is a flat 2D offset from the viewport centre.
            viewportDirectionPoint.z = 0;

            Direction = viewportDirectionPoint - _viewportCenterPosition;

            return viewportDirectionPoint;
        }

        /// <summary>
        /// Draws a line in UI camera world space from the viewport centre through the direction
        /// point. Returns the first border segment hit on the forward side.
        /// </summary>
        private Vector3 CalculateIntersection(Vector3 viewportDirectionPoint)
        {
            var uiCamera = UICamera.currentCamera;

            var viewportCenterPoint = uiCamera.ViewportToWorldPoint(_viewportCenterPosition);
            var viewportDirectionPointWorld = UICamera.currentCamera.ViewportToWorldPoint(viewportDirectionPoint);

            var direction = (Vector2)viewportDirectionPointWorld - (Vector2)viewportCenterPoint;
            // A planet exactly at the centre has no direction, so zero is returned instead of
            // building a degenerate line.
            if (direction.sqrMagnitude < float.Epsilon)
            {
                return Vector3.zero;
            }

            var lineEquation = new LineEquation(viewportCenterPoint, viewportDirectionPointWorld);

            foreach (var line in ViewParams.BorderLines)
            {
                var intersectionPoint = lineEquation.GetIntersectionWithLineSegment(line);
                if (!intersectionPoint.HasValue)
                {
                    continue;
                }

                var resultVector = (Vector2)(intersectionPoint.Value) - (Vector2)viewportCenterPoint;
                // The line extends both ways, so a positive dot product keeps the hit in front of
                // the centre and skips the one behind it.
                var cosAngle = Vector2.Dot(resultVector, direction);
                if (cosAngle > 0)
                {
                    return intersectionPoint.Value;
                }
            }

            // If no border segment is hit ahead, the pointer falls back to the origin.
            Debug.LogError("Error! Intersection not found!");
            return Vector3.zero;
        }
        #endregion
    }
}
