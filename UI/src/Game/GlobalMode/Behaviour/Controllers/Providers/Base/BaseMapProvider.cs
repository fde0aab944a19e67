/*
 * Base for map providers that tracks active and dirty state and throttles camera updates.
 * UpdateViewRect runs only when enough time has passed and the rounded view rect has changed.
 * Updates that arrive too early are remembered, and ManualUpdate replays them once the delay
 * expires, using the viewport's current rect.
 */
using SA.Common.Misc;
using Game.GlobalMode.Helpers;
using Core;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
    public abstract class BaseMapProvider : IMapProvider
    {
        private const float zoomingDelayCoef = 5f;

        protected float LastUpdateTime;

        private SharedRect _threshold;

        /// <summary>
        /// Non-default only while an early camera update is waiting for ManualUpdate.
        /// </summary>
        private Rect _delayedCall;

        protected bool ProviderActive;

        protected BaseMapProvider(MapProviderType type)
        {
            Type = type;
            Pool = MainApplication.Instance.Pool;
        }

        public virtual void Init(MapProvidersParams.MapProviderParamsEntry paramsEntry)
        {
            ParamsEntry = paramsEntry;
        }


        public MapProviderType Type { get; private set; }

        public MapProvidersParams.MapProviderParamsEntry ParamsEntry { get; protected set; }

        protected CommonObjectsPool Pool { get; private set; }

        protected virtual float CameraDelayS => 0.1f;

        public virtual void Enter()
        {
            ProviderActive = true;
        }

        public virtual void Enter(Rect rect)
        {
            Enter();
        }

        public bool Dirty { get; set; }

        public virtual void Reset()
        {
            Dirty = true;
            LastUpdateTime = 0;
            _threshold = default;
            // Clearing the stored rect and the update time lets the next camera update get past
            // both checks.
            _delayedCall = default;
        }

        public virtual void Exit()
        {
            ProviderActive = false;
        }

        public void ManualUpdate(bool slowZooming = false)
        {
            if (_delayedCall == default)
            {
                return;
            }

            var checkDelay = CheckDelay(slowZooming);
            if (Time.time - LastUpdateTime < checkDelay)
            {
                return;
            }

            var mode = MainApplication.Instance.GetGameMode<GlobalMapGameMode>();
            if (mode == null)
            {
                return;
            }

            // The stored rect only signals that a call is pending. The replay reads the viewport's
            // current tiled rect and runs without slow zooming.
            _delayedCall = default;
            var tiledRect = mode.ModeModel.GlobalMapCameraViewport.GetViewportTiledRect();
            CameraPositionUpdate(tiledRect, false);
        }

        public virtual void CameraPositionUpdate(Rect tiledRect, bool slowZooming = false)
        {
            // A call that comes too early only records the rect and returns. Something must call
            // ManualUpdate later, or the rect is never applied.
            if (!CheckTime(slowZooming))
            {
                _delayedCall = tiledRect;
                return;
            }

            if (!CheckTiles(tiledRect))
            {
                return;
            }

            UpdateViewRect(tiledRect);
        }

        protected bool CheckTime(bool slowZooming = false)
        {
            var checkDelay = CheckDelay(slowZooming);
            if (Time.time - LastUpdateTime < checkDelay)
            {
                return false;
            }

            // The time is stamped here even if CheckTiles then rejects the rect as unchanged.
            LastUpdateTime = Time.time;
            return true;
        }

        protected bool CheckTiles(Rect tiledRect)
        {
            // A rect that rounds to the same value as the last accepted one is skipped.
            var shared = tiledRect.ToSharedRect().RoundRect();
            if (_threshold.Equals(shared))
            {
                return false;
            }

            _threshold = shared;
            return true;
        }

        public virtual void UpdateViewRect(Rect tiledRect)
        {
        }

        public bool IsActive => ProviderActive;

        private float CheckDelay(bool slowZooming)
        {
            // The delay defaults to 0.1 s, or 0.5 s when slow zooming. A subclass delay of 0.3 s
            // while zooming gives 1.5, which is capped to 1 s.
            var delay = CameraDelayS;
            if (slowZooming)
            {
                delay *= zoomingDelayCoef;
            }

            return Mathf.Min(delay, 1);
        }
    }
}
