/*
 * Keeps solar globe meshes in step with a padded version of the camera's tiled view. Enter builds
 * the globes at once and Exit removes all of them. Camera moves that pass CheckTiles enlarge the
 * rectangle and hand it to SolarsController.UpdateSolarsStatic.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Viewport;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
    public class SolarsMeshesVisibleProvider : BaseMapProvider
    {
        private readonly SolarsController _solarsController;
        /// <summary>
        /// Minimum size, in tiles, of the rectangle passed on, so that deep zoom still covers at
        /// least 25 by 25 tiles.
        /// </summary>
        private readonly float _minHeight = 25f;
        private readonly float _minWidth = 25f;

        public SolarsMeshesVisibleProvider(SolarsController solarsController) : base (MapProviderType.SolarsMeshesVisible)
        {
            _solarsController = solarsController;
        }

        public override void Enter(Rect rect)
        {
            base.Enter(rect);
            UpdateViewRect(rect);
        }

        public override void Exit()
        {
            // Globes are removed before base.Exit runs.
            _solarsController.RemoveAllEntities();
            base.Exit();
        }

        public override void CameraPositionUpdate(UnityEngine.Rect tiledRect, bool slowZooming = false)
        {
            if (!CheckTiles(tiledRect)) return;

            UpdateViewRect(tiledRect);
        }

        public override void UpdateViewRect(Rect tiledRect)
        {
            // The view grows by 25% per axis, up to the minimum size. For example, a 10 x 40 view
            // gives width 12.5, raised to 25, and height 50. The ratios are then wRatio 2.5 and
            // hRatio 1.25.
            const float Scale = 1.25f;
            var height = Scale * tiledRect.height;
            var width = Scale * tiledRect.width;

            if (height < _minHeight)
            {
                height = _minHeight;
            }

            if (width < _minWidth)
            {
                width = _minWidth;
            }

            var hRatio =  height / tiledRect.height;
            var wRatio = width / tiledRect.width;

            // ScaleRect takes the width factor first, then the height factor.
            MapUtils.ScaleRect(ref tiledRect, wRatio, hRatio);
            _solarsController.UpdateSolarsStatic(tiledRect);
        }
    }
}
