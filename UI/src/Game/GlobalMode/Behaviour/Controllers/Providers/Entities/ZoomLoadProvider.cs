/*
 * Requests full-detail quad data for the camera view while the map is at maximum zoom. Enter loads
 * the starting rectangle at once. Each later view update runs the base handling first and then
 * asks QuadRequestsController.LoadMaxZoom for the quads under the rectangle.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using SA.Shared.Client;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
    public class ZoomLoadProvider : BaseMapProvider
    {
        private readonly QuadRequestsController _requestController;

        public ZoomLoadProvider(QuadRequestsController requestController) : base(MapProviderType.MaxZoom)
        {
            _requestController = requestController;
        }

        public override void Enter(Rect rect)
        {
            base.Enter(rect);
            UpdateViewRect(rect);
        }

        /// <summary>
        /// Gives this provider a 1-second camera delay instead of the base value.
        /// </summary>
        protected override float CameraDelayS => 1f;

        public override void UpdateViewRect(Rect tiledRect)
        {
            base.UpdateViewRect(tiledRect);

            // Quads already loaded in the past two minutes are filtered out by the controller's
            // zoom cache.
            _requestController.LoadMaxZoom(tiledRect);
        }
    }
}
