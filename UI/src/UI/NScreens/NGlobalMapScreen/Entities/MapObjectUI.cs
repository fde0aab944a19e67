/*
 * Draws and maintains a pooled label over one galaxy map cell, showing the owner's name and
 * corporation tag, level, shield, stargate and bookmark state, or an NPC station's faction and
 * level. The pool's in-use signal switches the widget between a parked hidden state and a shown
 * state. Init then binds the label to a planet id and entity and calls SetUI, which picks a visual
 * type from the entity's category and fills it in. Later planet update events and per-frame
 * refreshes go through RefreshUIValues. It re-categorizes the fresh entity and either rebuilds
 * through SetUI when category or power changed or updates texts in place. The _inited,
 * GalaxyEntity, _mapObjectSize and isReturnInPool fields carry state between these calls, so Init
 * must run before SetUI or any refresh does anything.
 */
using System;
using Client.Base;
using Client.Helpers;
using Client.UserGalaxy;
using Core;
using Core.ErrorHandling;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Pools;
using Game.GlobalMode.Visual.ZoomVisuals;
using QUATELOR.Common.NAnimation.Animated;
using SA.Shared.Logic.Modules.World;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens.NGlobalMapScreen.Entities
{
    /// <summary>
    /// Supplies OutOfViewRect to the base class, whose Show and Hide run their callbacks at once
    /// for labels outside the view.
    /// </summary>
    public class MapObjectUI : MapUIBase
    {
        /// <summary>
        /// Its SetInUse stream drives SetInUseHandler; if this is null, Awake returns early and the
        /// label never subscribes to pool or planet updates.
        /// </summary>
        public PoolObjectBehaviour PoolBehaviour;

        [SerializeField] private UIGalaxyObject _uiGalaxyObject;

        /// <summary>
        /// Raised from OnFullyInvisible with the planet id bound at the last Init.
        /// </summary>
        public event Action<PlanetId> OnFullyInvisibleEvent;

        [SerializeField] protected UIButton ClickButton;
        [SerializeField] protected UIFollowTarget FollowTarget;
        [SerializeField] protected ZoomScale ZoomScaleUi;
        [SerializeField] protected AnimatedVisibility WidgetPlanet;
        [SerializeField] protected AnimatedVisibility WidgetNpc;

        [SerializeField] private AnimatedAlpha _parentAnimatedAlpha;

        /// <summary>
        /// Kept as the inverse of the pool's in-use flag; while true, both RefreshUIValues
        /// overloads return at once. Starting as true means a label not yet taken from the pool
        /// ignores planet updates.
        /// </summary>
        [SerializeField] private bool isReturnInPool = true;

        public GalaxyEntity GalaxyEntity;
        /// <summary>
        /// Set by SetVisible(false) when a fade-out starts, and cleared by SetVisible(true) or
        /// OnFullyInvisible.
        /// </summary>
        public bool IsFading;

        protected ModeController Controller;
        protected PlanetId PlanetId;
        /// <summary>
        /// Set only at the end of a successful Init and cleared by Uninit; it gates clicks,
        /// OutOfViewRect, SetUI and refreshes.
        /// </summary>
        private bool _inited;
        /// <summary>
        /// Size from the last SetUI, so RefreshUIValues can rebuild at the same size after a
        /// category change; null until SetUI first runs, and Uninit leaves it as is.
        /// </summary>
        private UIGalaxyObject.MapObjectSize? _mapObjectSize;

        public UIButton GetButton() => ClickButton;

        /// <summary>
        /// Uninitialised labels count as out of view. The entity's own bounds are tested when it is
        /// known, and the bare planet id otherwise.
        /// </summary>
        public override bool OutOfViewRect
        {
            get
            {
                if (_inited == false)
                {
                    return true;
                }
                var rect = Controller.ViewportController.GetViewportTiledRect();
                return GalaxyEntity == null
                    ? MapUtils.Contains(ref rect, PlanetId) == false
                    : MapUtils.Contains(ref rect, GalaxyEntity) == false;
            }
        }

        /// <summary>
        /// Skipped when there is no application instance or pool behaviour. Otherwise the label
        /// starts fully transparent with both widgets hidden, and the two subscriptions made here
        /// are removed in OnDestroy.
        /// </summary>
        protected void Awake()
        {
            if (MainApplication.Instance == null || PoolBehaviour == null)
            {
                return;
            }
            _parentAnimatedAlpha.Alpha = 0f;
            WidgetPlanet.Visible = false;
            WidgetNpc.Visible = false;
            PoolBehaviour.SetInUse.Subscribe(SetInUseHandler);
            MainApplication.Instance.UpdatePlanetEvent.Subscribe(RefreshUIValues);
        }

        private void SetInUseHandler(bool value)
        {
            FollowTarget.enabled = value;

            if (value == false)
            {
                _parentAnimatedAlpha.Alpha = 0f;
                WidgetPlanet.Visible = false;
                WidgetNpc.Visible = false;
                ZoomScaleUi.Deactivate();
                _uiGalaxyObject.Disable();
                // Parks the released label 10000 units below its parent in local space, so it is
                // not seen at its last map position while pooled.
                transform.localPosition = Vector3.up * -10000f;
            }
            else
            {
                _parentAnimatedAlpha.Alpha = 1f;
                ZoomScaleUi.Activate();
                _uiGalaxyObject.Enable();
            }

            isReturnInPool = !value;
        }

        /// <summary>
        /// Ignored while only UI is interactable or before Init succeeds; otherwise the click is
        /// forwarded as the bound planet id.
        /// </summary>
        private void OnButtonPressed()
        {
            if (QUATELOR.QUATELORSystem.OnlyUIIsInteractable || _inited == false)
            {
                return;
            }
            Controller.InputReceiver.LabelPressed(PlanetId);
        }

        /// <summary>
        /// If the galaxy has no entity for the id, the error is logged silently and the widget
        /// disabled, and _inited stays false. The label then ignores clicks and refreshes and
        /// reports itself out of view.
        /// </summary>
        public void Init(PlanetId id, Vector3 position, ModeController controller, UIGalaxyObject.MapObjectSize mapObjectSize)
        {
            Controller = controller;
            PlanetId = id;
            GalaxyEntity = GameClient.Instance.UserGalaxy.GetEntity(PlanetId);

            if (GalaxyEntity == null)
            {
                GameError.Silent(GameErrorType.ErrLogMapLabels, "MapObjectUI", "Trying to add UI to non-existent Entity");
                _uiGalaxyObject.Disable();
                return;
            }

            // The follow target keeps a fixed world position rather than tracking a transform, and
            // the position is forced after both cameras are set.
            FollowTarget.TargetPosition = position;
            FollowTarget.UseTargetPositionOnly = true;
            FollowTarget.UICamera = controller.InputHandler.Camera;
            FollowTarget.GameCamera = controller.Model.MapCamera;
            FollowTarget.ForceUpdate();
            _inited = true;
            // Clearing first keeps exactly one OnButtonPressed handler when a pooled label is
            // initialised again.
            ClickButton.onClick.Clear();
            ClickButton.onClick.Add(new EventDelegate(OnButtonPressed));
            ZoomScaleUi.Init(controller.ViewportController);
            // Must follow _inited = true, because SetUI returns early while the flag is false.
            SetUI(mapObjectSize);
        }

        /// <summary>
        /// Resets the bound id and entity and detaches the follow target's cameras. _mapObjectSize
        /// and isReturnInPool are not touched here.
        /// </summary>
        public void Uninit()
        {
            PlanetId = new PlanetId();
            GalaxyEntity = null;
            FollowTarget.Target = null;
            FollowTarget.UICamera = null;
            FollowTarget.GameCamera = null;
            FollowTarget.enabled = false;

            if (ClickButton != null)
            {
                ClickButton.onClick.Clear();
            }

            ZoomScaleUi.Uninit();
            _inited = false;
            _uiGalaxyObject.Disable();
        }

        /// <summary>
        /// Chooses a prefab type and texts from GalaxyEntity.Category and passes them to the widget
        /// with the given size. For example, a bookmarked, non-aggressive Galaxy planet gets
        /// OtherGalaxy with the last Set argument true.
        /// </summary>
        public void SetUI(UIGalaxyObject.MapObjectSize mapObjectSize)
        {
            if (_inited == false)
            {
                Debug.LogError("Trying to refresh not inited object");
                return;
            }

            if (GalaxyEntity == null)
            {
                Debug.LogError("Trying to set UI to non-existent deleted Entity");
                Uninit();
                return;
            }

            // User asteroids register an NPC-attack point of interest anchored to this transform,
            // keyed by the planet id string. This happens on every SetUI call, including rebuilds
            // from RefreshUIValues.
            if (GalaxyEntity.Category == EntityCategory.UserAsteroid)
            {
                QUATELOR.QUATELORSystem.Instance.AddNewEventPointInterest(new EventPointInterestHelper
                {
                    EventType = EventType.NpcAttack,
                    Context = PlanetId.ToString(),
                    Target = transform
                });
            }

            // Stored before the switch, so it is kept even when the category is Unknown and the
            // method returns without drawing.
            _mapObjectSize = mapObjectSize;

            var category = GalaxyEntity.Category;
            // Either cast can be null; each case checks the one it needs before using it.
            var npc = GalaxyEntity as NpcStation;
            var planet = GalaxyEntity as GalaxyPlanet;

            switch (category)
            {
                case EntityCategory.Unknown:
                    Debug.LogError($"{category} category is not suported");
                    return;
                case EntityCategory.Empty:
                case EntityCategory.NPC:
                    // Empty cells and NPC entities get no label; the label is released instead of drawn.
                    Uninit();
                    break;
                // A null or destroyed station is hidden. Otherwise its faction picks one of three
                // prefab types, any other faction throws, and the label has no name, no shield and
                // no bookmark mark.
                case EntityCategory.NpcStation:
                    if (npc == null)
                    {
                        _uiGalaxyObject.Disable();
                    }
                    else if (npc.IsDestroyed)
                    {
                        _uiGalaxyObject.Disable();
                    }
                    else
                    {
                        VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type type;
                        switch (npc.Faction)
                        {
                            case NpcFaction.Metal:
                                type = VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.NPCRss_Metal;
                                break;
                            case NpcFaction.Polymer:
                                type = VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.NPCRSS_Polymer;
                                break;
                            case NpcFaction.Antimatter:
                                type = VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.NPCRSS_Antimatter;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException($"{npc.Faction} npc type is not suported");
                        }
                        // Argument order, as the planet branches use it: type, size, name text,
                        // level text, shield flag, stargate flag, bookmark flag.
                        _uiGalaxyObject.Set(type, mapObjectSize, null, npc.Level.ToString(), false, GalaxyEntity.HasStargate, false);
                        break;
                    }
                    break;
                // a corporation mate's planet (the categorizer's Allies) is labelled as any other user's
                case EntityCategory.Allies:
                case EntityCategory.Galaxy:
                    if (planet == null)
                    {
                        _uiGalaxyObject.Disable();
                        return;
                    }
                    // A planet counts as hostile when GalaxyPlanet.IsAggressor accepts its last
                    // aggressive action time.
                    var planetType = GalaxyPlanet.IsAggressor(planet.LastAggressiveActionTime) ? VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.HostileGalaxy : VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.OtherGalaxy;
                    var bookmark = GameClient.Instance.User.Bookmarks.Slots;
                    bool isInBookmark = false;
                    // A slot matches when both X and Y are equal, and all slots are scanned. For
                    // planet (12,7), slots (12,3) and (12,7): the first matches only X, the second
                    // both, so isInBookmark becomes true.
                    for (int i = 0; i < bookmark.Count; i++)
                    {
                        if (PlanetId.X == bookmark[i].PlanetId.X)
                        {
                            if (PlanetId.Y == bookmark[i].PlanetId.Y)
                            {
                                isInBookmark = true;
                            }
                        }
                    }
                    // The two calls differ only in the final bookmark flag.
                    if (isInBookmark == true)
                    {
                        // The name text is the corporation tag, passed through
                        // PrepareTagWithBracesAndSpace, followed by the user name.
                        _uiGalaxyObject.Set(planetType, mapObjectSize, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, true);
                    }
                    else
                    {
                        _uiGalaxyObject.Set(planetType, mapObjectSize, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, false);
                    }
                    break;
                case EntityCategory.UserAsteroid:
                    if (planet == null)
                    {
                        _uiGalaxyObject.Disable();
                        return;
                    }
                    // Same as the Galaxy case except that the non-hostile type is
                    // OtherGalaxyBonus.
                    var planetType1 = GalaxyPlanet.IsAggressor(planet.LastAggressiveActionTime) ? VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.HostileGalaxy : VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.OtherGalaxyBonus;
                    var bookmark1 = GameClient.Instance.User.Bookmarks.Slots;
                    bool isInBookmark1 = false;
                    for (int i = 0; i < bookmark1.Count; i++)
                    {
                        if (PlanetId.X == bookmark1[i].PlanetId.X)
                        {
                            if (PlanetId.Y == bookmark1[i].PlanetId.Y)
                            {
                                isInBookmark1 = true;
                            }
                        }
                    }
                    if (isInBookmark1 == true)
                    {
                        _uiGalaxyObject.Set(planetType1, mapObjectSize, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, true);
                    }
                    else
                    {
                        _uiGalaxyObject.Set(planetType1, mapObjectSize, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, false);
                    }
                    break;
                // Name, corporation tag and level come from the local GameClient user rather than
                // the planet, and hostility comes from UserHelper.IsAggressor. Shield and stargate
                // still come from the planet, and the bookmark flag is always false.
                case EntityCategory.Player:
                    if (planet == null)
                    {
                        _uiGalaxyObject.Disable();
                        return;
                    }
                    var user = GameClient.Instance.User;
                    var planetType2 = UserHelper.IsAggressor ? VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.HostilePlayerHomeBase : VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.OtherPlayerHomeBase;
                    _uiGalaxyObject.Set(planetType2, mapObjectSize, CorporationsUIHelper.PrepareTagWithBracesAndSpace(user.Corporations.Tag) + user.Name, user.Level.ToString(), planet.IsShieldEnabled(), planet.HasStargate, false);
                    break;
                default:
                    // Any category not listed above throws here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Handler for the planet update event. It is skipped while released to the pool, inactive
        /// in the hierarchy or uninitialised. It fetches the entity again by id so the newest
        /// object is used, and a null result is passed on, which refreshes the held entity
        /// unchanged.
        /// </summary>
        public void RefreshUIValues()
        {
            if (isReturnInPool || gameObject.activeInHierarchy == false || _inited == false)
            {
                return;
            }
            GalaxyEntity entity = GalaxyEntity;
            if (GalaxyEntity != null)
            {
                entity = GameClient.Instance.UserGalaxy.GetEntity(GalaxyEntity.Id);
            }
            RefreshUIValues(entity);
        }

        /// <summary>
        /// With a non-null entity, the entity is re-categorized and compared with the held one. A
        /// change of category or UserPower triggers a full rebuild, or a disable if no size was
        /// ever stored. Otherwise the switch below updates texts in place and keeps type size and
        /// layout.
        /// </summary>
        public void RefreshUIValues(GalaxyEntity entity)
        {
            if (isReturnInPool)
            {
                return;
            }
            if (_inited == false)
            {
                Debug.LogError("Trying to refresh not inited object");
                return;
            }
            if (entity != null)
            {
                // GalaxyEntity is non-null here, because _inited is set only after Init found the
                // entity and Uninit clears both together.
                var oldCategory = GalaxyEntity.Category;
                var oldPower = GalaxyEntity.UserPower;

                // The category is recomputed on the new entity before the comparison, so a planet
                // that became a corporation mate (Galaxy to Allies) triggers the SetUI rebuild
                // below.
                EntityCategorizer.DetermineCategoryStatic(entity);
                GalaxyEntity = entity;

                if (oldCategory != GalaxyEntity.Category || oldPower != GalaxyEntity.UserPower) //fleet table changes
                {
                    if (_mapObjectSize != null)
                    {
                        SetUI(_mapObjectSize.Value);
                    }
                    else
                    {
                        _uiGalaxyObject.Disable();
                    }
                    return;
                }
            }

            var category = GalaxyEntity.Category;
            var planet = GalaxyEntity as GalaxyPlanet;
            switch (category)
            {
                // These leave the widget as it is. Empty does not reach this switch in practice:
                // SetUI uninitialises Empty labels, and a change to Empty goes through SetUI
                // above.
                case EntityCategory.Unknown:
                case EntityCategory.NPC:
                    return;
                // Unlike SetUI, no prefab type is passed, so the faction type chosen at SetUI is
                // kept and only level and stargate change.
                case EntityCategory.NpcStation:
                    NpcStation npc = GalaxyEntity as NpcStation;
                    if (npc == null)
                    {
                        _uiGalaxyObject.Disable();
                    }
                    else
                    {
                        _uiGalaxyObject.UpdateValues(null, npc.Level.ToString(), false, GalaxyEntity.HasStargate);
                        break;
                    }
                    break;
                // a corporation mate's planet (the categorizer's Allies) is labelled as any other user's
                case EntityCategory.Allies:
                case EntityCategory.Galaxy:
                    if (planet == null)
                    {
                        _uiGalaxyObject.Disable();
                        return;
                    }
                    // Same choice and bookmark scan as in SetUI, but sent through UpdateValues,
                    // which takes no size.
                    var planetCategory = GalaxyPlanet.IsAggressor(planet.LastAggressiveActionTime) ? VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.HostileGalaxy : VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.OtherGalaxy;
                    var bookmark = GameClient.Instance.User.Bookmarks.Slots;
                    bool isInBookmark = false;
                    for(int i = 0; i < bookmark.Count; i++)
                    {
                        if (PlanetId.X == bookmark[i].PlanetId.X)
                        {
                            if (PlanetId.Y == bookmark[i].PlanetId.Y)
                            {
                                isInBookmark = true;
                            }
                        }
                    }
                    if (isInBookmark == true)
                    {
                        _uiGalaxyObject.UpdateValues(planetCategory, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, true);
                    }
                    else
                    {
                        _uiGalaxyObject.UpdateValues(planetCategory, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, false);
                    }
                    break;
                case EntityCategory.UserAsteroid:
                    if (planet == null)
                    {
                        _uiGalaxyObject.Disable();
                        return;
                    }
                    var planetCategory1 = GalaxyPlanet.IsAggressor(planet.LastAggressiveActionTime) ? VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.HostileGalaxy : VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.OtherGalaxyBonus;
                    var bookmark1 = GameClient.Instance.User.Bookmarks.Slots;
                    bool isInBookmark1 = false;
                    for (int i = 0; i < bookmark1.Count; i++)
                    {
                        if (PlanetId.X == bookmark1[i].PlanetId.X)
                        {
                            if (PlanetId.Y == bookmark1[i].PlanetId.Y)
                            {
                                isInBookmark1 = true;
                            }
                        }
                    }
                    if (isInBookmark1 == true)
                    {
                        _uiGalaxyObject.UpdateValues(planetCategory1, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, true);
                    }
                    else
                    {
                        _uiGalaxyObject.UpdateValues(planetCategory1, CorporationsUIHelper.PrepareTagWithBracesAndSpace(planet.CorporationTag) + planet.UserName, planet.MccLevel.ToString(), planet.IsShieldEnabled(), planet.HasStargate, false);
                    }
                    break;
                // Same texts as the Player case in SetUI, taken from the local user.
                case EntityCategory.Player:
                    GalaxyPlanet player = GalaxyEntity as GalaxyPlanet;
                    var client = GameClient.Instance;
                    var user = client.User;
                    var planetCategory2 = UserHelper.IsAggressor ? VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.HostilePlayerHomeBase : VSM_Prefab_MapObject.VSM_Prefab_MapObject_Type.OtherPlayerHomeBase;
                    _uiGalaxyObject.UpdateValues(planetCategory2, CorporationsUIHelper.PrepareTagWithBracesAndSpace(user.Corporations.Tag) + user.Name, user.Level.ToString(), player.IsShieldEnabled(), player.HasStargate, false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Player labels are refreshed every frame from the held entity, so changes to the local
        /// user's name, level or corporation tag appear without a planet update event.
        /// </summary>
        protected void Update()
        {
            if (OutOfViewRect)
            {
                return;
            }

            if (Controller == null)
            {
                return;
            }

            if (GalaxyEntity != null && GalaxyEntity.Category == EntityCategory.Player)
            {
                RefreshUIValues(GalaxyEntity);
            }

            // The rest draws the label's hit rect only with DrawQuads on, in the editor, with
            // debug enabled and with the entity and both cameras set.
            if (!Controller.DrawQuads)
            {
                return;
            }
            if (GameSettings.ApplicationSettings.IsEditor == false)
            {
                return;
            }
            if (MainApplication.Instance.Debug.IsEnabled == false)
            {
                return;
            }
            if (GalaxyEntity == null || FollowTarget.GameCamera == null || FollowTarget.UICamera == null)
            {
                return;
            }
            var rectParams = Controller.Model.Mode.ProvidersParams.LabelRectParams;
            // The rect uses the provider's label width, height and Y offset, and its four edges
            // are drawn in red at z = 0 for one frame.
            var rect = ClusterManager
                .GetEntityLabelRect(GalaxyEntity, FollowTarget.GameCamera, FollowTarget.UICamera, rectParams.Width, rectParams.Height, rectParams.YOffset);
            Debug.DrawLine(new Vector3(rect.xMin, rect.yMin, 0), new Vector3(rect.xMax, rect.yMin, 0), Color.red);
            Debug.DrawLine(new Vector3(rect.xMin, rect.yMax, 0), new Vector3(rect.xMax, rect.yMax, 0), Color.red);
            Debug.DrawLine(new Vector3(rect.xMin, rect.yMin, 0), new Vector3(rect.xMin, rect.yMax, 0), Color.red);
            Debug.DrawLine(new Vector3(rect.xMax, rect.yMin, 0), new Vector3(rect.xMax, rect.yMax, 0), Color.red);
        }

        public void SetSize(UIGalaxyObject.MapObjectSize mapObjectSize)
        {
            _uiGalaxyObject.SetSize(mapObjectSize);
        }

        /// <summary>
        /// Fades with a 0.3 duration argument. IsFading marks a fade-out in progress until
        /// OnFullyInvisible clears it.
        /// </summary>
        public void SetVisible(bool visible)
        {
            _uiGalaxyObject.SetVisibilityState(visible, 0.3f, false);
            IsFading = !visible;
        }

        public void OnFullyInvisible()
        {
            OnFullyInvisibleEvent?.Invoke(PlanetId);
            IsFading = false;
        }

        public Vector3 GetLvlContainerPosition()
        {
            return _uiGalaxyObject.GetLvlContainerPosition();
        }

        /// <summary>
        /// A re-enabled Player label refreshes at once; the parameterless overload still skips
        /// released or uninitialised labels.
        /// </summary>
        private void OnEnable()
        {
            if (GalaxyEntity == null)
            {
                return;
            }
            if (GalaxyEntity.Category == EntityCategory.Player)
            {
                RefreshUIValues();
            }
        }

        /// <summary>
        /// The application instance may already be gone when this object is destroyed, so it is
        /// checked before unsubscribing.
        /// </summary>
        private void OnDestroy()
        {
            if (MainApplication.Instance != null)
            {
                MainApplication.Instance.UpdatePlanetEvent.Del(RefreshUIValues);
            }
            PoolBehaviour.SetInUse.Del(SetInUseHandler);
        }
    }
}
