/*
 * Keeps map labels in step with the camera. Each view rect that escapes a threshold area, or
 * changes zoom, triggers a query of the galaxy quad tree over an enlarged rect. The resulting
 * entities are either clustered by ClusterManager or labelled one by one through
 * LabelsVisibilityController. While entered, the provider listens for NPC updates, reconnects and
 * user-galaxy label updates, and each of these queues a forced refresh of the last rect.
 * Subclasses tune it through the virtual scale factors, the entity count, the clustering switch,
 * GetEntities and AfterUpdate.
 */
using System;
using System.Collections.Generic;
using SA.Common.Misc;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using Client.UserGalaxy;
using Core;
using Core.Utilities.Other;
using Game.GlobalMode.Behaviour.Controllers.Providers.Entities;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Entities;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
    public class BaseEntitySelectionProvider : BaseMapProvider
    {
        protected readonly LabelsVisibilityController LabelsVisibilityController;

        protected SharedRect LastUpdatedRect;
        private SharedRect _threshold;

        private readonly EntityLabelVisibilityProvider _visibilityProvider;

        private readonly ClusterManager _clusterManager;

        protected SharedRect LastUpdatedClusterRect;
        protected float LastClusterUpdateTime;
        /// <summary>
        /// Result of the last clustering, which GetClusters reuses for repeat requests.
        /// </summary>
        private Dictionary<GalaxyEntity, List<GalaxyEntity>> _cachedClusters;
        protected Dictionary<ClusterManager.EntityGroup, ClusterManager.EntityGroup> SubstitutePairInternal;

        public BaseEntitySelectionProvider(MapProviderType type, ClusterManager clusterManager, LabelsVisibilityController labelsVisibilityController, EntityLabelVisibilityProvider visibilityProvider) : base(type)
        {
            LabelsVisibilityController = labelsVisibilityController;
            _clusterManager = clusterManager;
            _visibilityProvider = visibilityProvider;
        }

        /// <summary>
        /// Created on first read and passed to every clustering call, so the same dictionary
        /// carries over between updates.
        /// </summary>
        protected virtual Dictionary<ClusterManager.EntityGroup, ClusterManager.EntityGroup> SubstitutePair =>
            SubstitutePairInternal ?? (SubstitutePairInternal = new Dictionary<ClusterManager.EntityGroup, ClusterManager.EntityGroup>());

        protected bool Zooming { get; private set; }

        public override void Enter(Rect rect)
        {
            base.Enter(rect);
            GameClient.Instance.NpcsEventsReceiver.OnNpcsUpdated.Subscribe(OnMapUpdated);
            MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(OnReconnectHandler);
            if (GameClient.Instance.UserGalaxy != null)
            {
                GameClient.Instance.UserGalaxy.OnUpdateLabels += OnMapUpdated;
            }

            // Starting in the zooming state makes the first UpdateViewRect pass ShouldUpdate
            // whatever the threshold holds.
            Zooming = true;
        }

        public override void Exit()
        {
            base.Exit();
            GameClient.Instance.NpcsEventsReceiver.OnNpcsUpdated.Del(OnMapUpdated);
            MainApplication.Instance.UpdateAfterReconnectEvent.Del(OnReconnectHandler);
            if (GameClient.Instance.UserGalaxy != null)
            {
                GameClient.Instance.UserGalaxy.OnUpdateLabels -= OnMapUpdated;
            }
        }

        protected virtual int EntitiesToShow => int.MaxValue;
        protected virtual float RectThresholdX => 1.5f;
        protected virtual float RectThresholdY => 1.5f;
        protected virtual float RectExpanderX => 2f;
        protected virtual float RectExpanderY => 1.5f;

        private void OnReconnectHandler(StartSessionData session)
        {
            OnMapUpdated();
        }

        private void OnMapUpdated()
        {
            // The refresh is queued rather than run at once, and it reads LastUpdatedRect when it
            // runs, so it reloads whatever the view is at that moment.
            MainApplication.Instance.EQueue.AddGlobalDelayEvent(
                "OnMapUpdated", () => { ForceUpdate(LastUpdatedRect.ToRect()); });
        }

        protected virtual void ForceUpdate(Rect rect)
        {
            // Skips the threshold and zoom checks and reloads labels over the given rect scaled by
            // the expander factors. It then hands the unscaled rect to the visibility provider.
            UpdateMap(MapUtils.ScaleRect(rect.ToSharedRect(), RectExpanderX, RectExpanderY));

            _visibilityProvider.UpdateViewRect(rect);
        }

        private void UpdateDepth(SharedRect rect)
        {
            // Ratio of the previous area to the new one. Going from 100 to 90 gives about 1.11,
            // which is outside 0.95 to 1.05, so Zooming is set; going from 100 to 98 gives about
            // 1.02 and clears it.
            float zooming = LastUpdatedRect.Area / rect.Area;
            Zooming = zooming < 0.95f || zooming > 1.05f;
        }

        private void UpdateMap(SharedRect rect)
        {
            if (CanCreateCollapsed)
            {
                // Each cluster key gets an uncollapsed label, and the entities grouped under it
                // get collapsed ones. A null member list leaves the key on its own.
                var clusters = GetClusters(_clusterManager, rect);
                foreach (var cluster in clusters)
                {
                    var key = cluster.Key;
                    LabelsVisibilityController.AddUncollapsedLabel(key);

                    if (cluster.Value == null)
                    {
                        continue;
                    }

                    foreach (var entity in cluster.Value)
                    {
                        if (CanCreateCollapsed)
                        {
                            LabelsVisibilityController.AddCollapsedLabel(entity);
                        }
                        else
                        {
                            LabelsVisibilityController.AddUncollapsedLabel(entity);
                        }
                    }
                }

                AfterUpdate(clusters);
            }
            else
            {
                var buffer = Pool.GalaxyEntityListPool.Pop();

                GetEntities(ref buffer, rect);

                Pool.GalaxyEntityListPool.Push(buffer);

                foreach (var entity in buffer)
                {
                    LabelsVisibilityController.AddUncollapsedLabel(entity);
                }
            }
        }

        protected virtual bool CanCreateCollapsed => true;

        private Dictionary<GalaxyEntity, List<GalaxyEntity>> GetClusters(ClusterManager clusterManager, SharedRect rect)
        {
            // The timestamp is reset only when the rect changes. Cached clusters therefore serve
            // repeat calls for the same rect only within 0.1 s of that change; after that, each
            // call recomputes.
            if (!LastUpdatedClusterRect.Equals(rect))
            {
                LastUpdatedClusterRect = rect;
                LastClusterUpdateTime = Time.time;
            }
            else
            {
                if (Time.time - LastClusterUpdateTime < 0.1f)
                {
                    return _cachedClusters;
                }
            }

            var buffer = Pool.GalaxyEntityListPool.Pop();

            GetEntities(ref buffer, rect);

            Pool.GalaxyEntityListPool.Push(buffer);

            // EntitiesToShow (int.MaxValue unless overridden) and the shared SubstitutePair
            // dictionary go to the cluster manager together with the power-sorted entities.
            _cachedClusters = clusterManager.FilterOverlappedByPriority(buffer, EntitiesToShow, SubstitutePair);
            return _cachedClusters;
        }

        protected virtual void GetEntities(ref List<GalaxyEntity> result, SharedRect rect)
        {
            // When any of these conditions holds, the buffer is returned untouched and unsorted.
            if (GameClient.Instance == null || GameClient.Instance.Map == null || result == null || !GameClient.Instance.IsNetClientOk)
            {
                return;
            }

            var map = GameClient.Instance.Map;
            map.QuadTree.GetEntities(ref result, rect.RoundRect(), null, false);
            // Sorted with the quad tree's PowerComparer, so overlap filtering sees entities in
            // that order.
            result.Sort(map.QuadTree.PowerComparer);
        }

        public override void UpdateViewRect(Rect tiledRect)
        {
            var shared = tiledRect.ToSharedRect();
            UpdateDepth(shared);
            // Refreshes only when the new rect leaves the threshold area or the zoom changed.
            // Small pans inside the threshold keep the existing labels.
            if (ShouldUpdate(shared))
            {
                UpdateRectInternal(shared);
            }
        }

        public override void Reset()
        {
            base.Reset();
            _threshold = default;
            LastUpdatedRect = default;
            Zooming = false;
        }

        public void UpdateRectInternal(SharedRect shared)
        {
            LastUpdatedRect = shared;
            // For a 10 by 10 view, labels are kept until the view leaves an area scaled 1.5 on
            // each axis. Entities are loaded from an area scaled 2 in X and 1.5 in Y, so small
            // moves stay covered.
            _threshold = MapUtils.ScaleRect(LastUpdatedRect, RectThresholdX, RectThresholdY);
            UpdateMap(MapUtils.ScaleRect(shared, RectExpanderX, RectExpanderY));
        }

        private bool ShouldUpdate(SharedRect shared)
        {
            return !_threshold.Contains(shared) || Zooming;
        }

        protected virtual void AfterUpdate(Dictionary<GalaxyEntity, List<GalaxyEntity>> clusters)
        {
        }

        private void OnPlanetUpdated(GalaxyPlanet galaxyPlanet, PlanetInfoDynamic planetInfoDynamic)
        {
            OnMapUpdated();
        }
    }
}
