/*
 * Plays reward trails that fly from a source transform to resource and power icons. Each effect
 * type has one lazily loaded TrailEffectInstance under a parent object that persists across
 * scenes, and event-point trails come from a widget pool. Each Play method calls Init first if
 * needed and returns quietly if that still fails, which happens while battery saving is on. The
 * reward, item and promo overloads turn their contents into PlayCredits, PlayAM, PlayMetal and
 * PlayPolymer calls. Reset releases everything, so the next Play call initializes again.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.Resources.Dynamic;
using Core.Utilities;
using SA.Common;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Quests;
using UI.NStandalones;
using UnityEngine;
using QUATELOR.Common.Pools;
using UserResources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace QUATELOR.TrailEffects
{
    /// <summary>
    /// Pairs a TrailEffect object, created through the base class under the given parent at the
    /// origin, with an ITarget that supplies where its trails fly.
    /// </summary>
    public class TrailEffectInstance : LazyGameObjectInstance<TrailEffect>
    {
        public TrailEffectInstance(string resourceName, Transform parent, string targetPath) : this(resourceName, parent, new TransformSearchTarget(targetPath))
        {
        }

        /// <summary>
        /// The function is wrapped in TransformFuncTarget, which keeps the first non-null transform
        /// it returns.
        /// </summary>
        public TrailEffectInstance(string resourceName, Transform parent, Func<Transform> func) : this(resourceName, parent, new TransformFuncTarget(func))
        {
        }

        public TrailEffectInstance(string resourceName, Transform parent, ITarget target) : base(resourceName, parent, Vector3.zero)
        {
            Target = target;
        }

        public ITarget Target { get; private set; }

        /// <summary>
        /// Calls LoadInstance ahead of the first trail.
        /// </summary>
        public void PreCache()
        {
            LoadInstance();
        }
    }

    public class NTrailEffectSystem
    {
        /// <summary>
        /// Trails per group: 10 by default, 7 when two quest rewards play together, and 5 for three
        /// or more rewards and for each promo item.
        /// </summary>
        private const int DefaultNumberOfTrails = 10;
        private const int MediumNumberOfTrails = 7;
        private const int ShortenNumberOfTrails = 5;

        public enum EffectType
        {
            Metal,
            Polymer,
            AM,
            Credits,
            Power,
            EventPoint
        }

        /// <summary>
        /// Null before Init and after Reset, and it holds no EventPoint entry because event-point
        /// trails use the pool instead.
        /// </summary>
        private Dictionary<EffectType, TrailEffectInstance> _assets;
        /// <summary>
        /// Parent of every trail instance; it is kept through scene loads and destroyed only in
        /// Reset.
        /// </summary>
        private GameObject _parent;

        /// <summary>
        /// Set only at the end of Init and cleared by Reset; it stays false under battery saving,
        /// so each Play call tries Init again.
        /// </summary>
        private bool _isInitialzed;

        private WidgetPool<TrailElementEventPoint> _eventPointTrailsPool = new WidgetPool<TrailElementEventPoint>();

        /// <summary>
        /// Event-point trails still in flight, kept so Reset can return them to the pool.
        /// </summary>
        private List<TrailElementEventPoint> _usedEventPointsTrails = new List<TrailElementEventPoint>();

        private Transform TrailElementEventPointsParent => MainApplication.Instance.UIPopupSystem.transform;

        public void Init()
        {
            // Returns before anything is created, so no trail plays while battery saving is on.
            if (MainApplication.Instance.Preferences.BatterySaving)
            {
                return;
            }

            var assetEventPoint = MainResources.GetResourceDirectStatic<TrailElementEventPoint>("NTrailEffects/TrailEffectEventPointLight");

            _eventPointTrailsPool.Initialize(assetEventPoint, TrailElementEventPointsParent, false);

            // A parent that still exists is reused rather than duplicated.
            if (_parent == null)
            {
                _parent = new GameObject("-TrailEffects");
                _parent.transform.position = Vector3.zero;
                _parent.transform.localScale = Vector3.one;
                UnityEngine.Object.DontDestroyOnLoad(_parent);
            }

            // Targets are functions, so the icons are looked up on the first trail rather than
            // now, when the header or map may not exist yet.
            _assets = new Dictionary<EffectType, TrailEffectInstance>()
            {
                { EffectType.Metal,        new TrailEffectInstance("NTrailEffects/TrailEffectMetal",        _parent.transform, () => QUATELORSystem.Instance.HeaderWidget.MetalPanelItem.IconPivot) },
                { EffectType.AM,           new TrailEffectInstance("NTrailEffects/TrailEffectAntimatter",   _parent.transform, () => QUATELORSystem.Instance.HeaderWidget.AMPanelItem.IconPivot) },
                { EffectType.Polymer,      new TrailEffectInstance("NTrailEffects/TrailEffectPolymer",      _parent.transform, () => QUATELORSystem.Instance.HeaderWidget.PolymerPanelItem.IconPivot) },
                { EffectType.Credits,      new TrailEffectInstance("NTrailEffects/TrailEffectCredits",      _parent.transform, () => QUATELORSystem.Instance.HeaderWidget.PremiumCoinPivot) },
                { EffectType.Power,        new TrailEffectInstance("NTrailEffects/TrailEffectPower",        _parent.transform, LocalMapScreenHelper.SearchPowerIcon) }
            };

            _isInitialzed = true;
        }

        /// <summary>
        /// Forces every instance to load ahead of time. It does nothing before Init because _assets
        /// is null then, and it never calls Init itself.
        /// </summary>
        public void PreCache()
        {
            if (_assets == null) return;

            foreach (var asset in _assets)
            {
                var value = asset.Value;
                if (value == null) continue;
                value.PreCache();
            }
        }

        /// <summary>
        /// Every reward gets the same count, chosen from the list size. For example, one reward
        /// plays 10 trails, two rewards play 7 each, and four rewards play 5 each, 20 in total.
        /// </summary>
        public void Play(List<UserQuestRewardInfo> rewards, Transform fromTransform)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            // A second check is needed because Init can return without initializing.
            if (!_isInitialzed)
            {
                return;
            }

            if (rewards.IsNullOrEmpty())
            {
                return;
            }

            var numberOfTrails = DefaultNumberOfTrails;

            if (rewards.Count >= 3)
            {
                numberOfTrails = 5;
            }
            else if (rewards.Count == 2)
            {
                numberOfTrails = 7;
            }

            foreach (var reward in rewards)
            {
                Play(reward, fromTransform, numberOfTrails);
            }
        }

        /// <summary>
        /// Premium rewards play credits, and custom resource packs play the trail for their
        /// resource type. Any other reward or resource type plays nothing.
        /// </summary>
        private void Play(UserQuestRewardInfo rewardInfo, Transform from, int trails = DefaultNumberOfTrails)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            if (rewardInfo == null)
            {
                return;
            }

            if (rewardInfo.RewardType == UserQuestRewardType.Premium)
            {
                PlayCredits(from, trails);
            }
            else if (rewardInfo.RewardType == UserQuestRewardType.CustomResourcePack)
            {
                // The cast relies on every CustomResourcePack reward being this derived class; any
                // other object would throw InvalidCastException here.
                var item = (SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestReward)rewardInfo;
                if (item.Type == UserResources.Type.AM)
                {
                    PlayAM(from, trails);
                }
                else if (item.Type == UserResources.Type.Metal)
                {
                    PlayMetal(from, trails);
                }
                else if (item.Type == UserResources.Type.Polymer)
                {
                    PlayPolymer(from, trails);
                }
            }
        }

        /// <summary>
        /// A credits item plays one credits group. A resource item plays one group for each
        /// resource with a positive amount, so an item holding AM and Metal plays two groups of
        /// `trails` each.
        /// </summary>
        public void Play(ItemParams item, Transform from, int trails = DefaultNumberOfTrails, bool randomOffset = false)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            if (item == null)
            {
                return;
            }

            if (item.Type == ItemParams.ItemType.Credits)
            {
                PlayCredits(from, trails, randomOffset);
            }
            else if (item.Type == ItemParams.ItemType.Resource)
            {
                if (item.Resources.AM > 0)
                {
                    PlayAM(from, trails, randomOffset);
                }
                if (item.Resources.Metal > 0)
                {
                    PlayMetal(from, trails, randomOffset);
                }
                if (item.Resources.Polymer > 0)
                {
                    PlayPolymer(from, trails, randomOffset);
                }
            }
        }

        /// <summary>
        /// Credits or bonus credits play one full credits group. Each included item then plays 5
        /// trails per resource, all with random offsets.
        /// </summary>
        public void Play(UserPromo promo, Transform from)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            if (promo.Credits > 0 || promo.BonusCredits > 0)
            {
                PlayCredits(from, DefaultNumberOfTrails, true);
            }

            if (promo.IncludedItems != null && promo.IncludedItems.Length > 0)
            {
                foreach (var item in promo.IncludedItems)
                {
                    var customItem = item as CustomItem;
                    // A custom item supplies its own parameters, and any other item is looked up
                    // by id. Items the lookup cannot resolve are skipped.
                    var itemInfo = customItem != null ? customItem.GetItemParams() : GameParams.Instance.GetItem(item.Id);
                    if (itemInfo != null)
                    {
                        Play(itemInfo, from, ShortenNumberOfTrails, true);
                    }
                }
            }
        }

        public void PlayCredits(Transform from, int trails = DefaultNumberOfTrails, bool randomOffset = false)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            // The key is always present after Init. The target transform is read again on each
            // call, and TransformFuncTarget's cache makes later reads cheap.
            var creditsTrail = _assets[EffectType.Credits];
            if (creditsTrail != null && creditsTrail.Instance != null)
            {
                creditsTrail.Instance.QueueTrailUI(from, creditsTrail.Target.TransformTo, trails, randomOffset);
            }
        }

        public void PlayAM(Transform from, int trails = DefaultNumberOfTrails, bool randomOffset = false)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            var amTrail = _assets[EffectType.AM];
            if (amTrail != null && amTrail.Instance != null)
            {
                amTrail.Instance.QueueTrailUI(from, amTrail.Target.TransformTo, trails, randomOffset);
            }
        }

        public void PlayPolymer(Transform from, int trails = DefaultNumberOfTrails, bool randomOffset = false)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            var polymerTrail = _assets[EffectType.Polymer];
            if (polymerTrail != null && polymerTrail.Instance != null)
            {
                polymerTrail.Instance.QueueTrailUI(from, polymerTrail.Target.TransformTo, trails, randomOffset);
            }
        }

        public void PlayMetal(Transform from, int trails = DefaultNumberOfTrails, bool randomOffset = false)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            var metalTrail = _assets[EffectType.Metal];
            if (metalTrail != null && metalTrail.Instance != null)
            {
                metalTrail.Instance.QueueTrailUI(from, metalTrail.Target.TransformTo, trails, randomOffset);
            }
        }

        /// <summary>
        /// Same as the resource trails, but always without a random offset.
        /// </summary>
        public void PlayPower(Transform from, int trails = DefaultNumberOfTrails)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            var powerTrail = _assets[EffectType.Power];
            if (powerTrail != null && powerTrail.Instance != null)
            {
                powerTrail.Instance.QueueTrailUI(from, powerTrail.Target.TransformTo, trails, false);
            }
        }

        /// <summary>
        /// Differs from PlayPower only in queuing through QueueTrail rather than QueueTrailUI,
        /// passing true as the last argument.
        /// </summary>
        public void PlayPowerFromLocalMap(Transform from, int trails = DefaultNumberOfTrails)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            var powerTrail = _assets[EffectType.Power];
            if (powerTrail != null && powerTrail.Instance != null)
            {
                powerTrail.Instance.QueueTrail(from, powerTrail.Target.TransformTo, trails, true);
            }
        }

        /// <summary>
        /// Takes a pooled trail and records it as in use. When the trail finishes, the caller's
        /// action runs first and the trail then goes back to the pool. If the pool yields nothing,
        /// the action is never called, and it must not be null.
        /// </summary>
        public void PlayEventPoint(Transform from, Transform to, Action<TrailElementEventPoint> action)
        {
            if (!_isInitialzed)
            {
                Init();
            }

            if (!_isInitialzed)
            {
                return;
            }

            var eventPointTrail = _eventPointTrailsPool.GetWidget(TrailElementEventPointsParent);
            if (eventPointTrail == null)
            {
                return;
            }

            _usedEventPointsTrails.Add(eventPointTrail);

            eventPointTrail.Play(from, to, delegate (TrailElementEventPoint trail)
            {
                action.Invoke(trail);
                HandleEventPointTrailFinished(trail);
            });
        }

        /// <summary>
        /// The flag is cleared before releasing so that finish callbacks from trails still in
        /// flight do nothing in HandleEventPointTrailFinished. Then the in-flight trails are
        /// returned, each instance is released and the parent is destroyed. The next Play call
        /// rebuilds everything through Init.
        /// </summary>
        public void Reset()
        {
            if (!_isInitialzed)
            {
                return;
            }

            _isInitialzed = false;

            _eventPointTrailsPool.ReleaseWidgets(ref _usedEventPointsTrails, false);

            if (_assets != null)
            {
                foreach (var asset in _assets)
                {
                    asset.Value.Release();
                }
                _assets.Clear();
                _assets = null;
            }

            if (_parent != null)
            {
                UnityEngine.Object.Destroy(_parent);
                _parent = null;
            }
        }

        /// <summary>
        /// After Reset, the early return stops a trail that Reset already released from being
        /// released a second time.
        /// </summary>
        private void HandleEventPointTrailFinished(TrailElementEventPoint trail)
        {
            if (!_isInitialzed)
            {
                return;
            }

            _usedEventPointsTrails.Remove(trail);
            _eventPointTrailsPool.ReleaseWidget(trail);
        }
    }
}
