/*
 * Base component for pooled map objects bound to one planet id. Awake subscribes to the pool's
 * in-use signal so that the scale is reset when the object goes back to the pool. Init binds the
 * id, the galaxy entity and the mode controller. Equality and hashing use only PlanetId, so two
 * components for the same id compare equal, and Position is recomputed from the id on every
 * access.
 */
using System;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Pools;
using Game.GlobalMode.Visual.Batch;
using Game.GlobalMode.Visual.EntityVisuals;
using Game.GlobalMode.Visual.MaterialsController;
using Game.GlobalMode.Visual.ZoomVisuals;
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;
using SA.Shared.Logic.Modules.World.MapLogic;

namespace Game.GlobalMode.Objects.Entities
{
    using System.Diagnostics;
    using JetBrains.Annotations;
    using SA.Shared.Logic.Transferable.MapLogic;
    using Debug = UnityEngine.Debug;


    public abstract class MapEntity : MonoBehaviour, IEntity
    {
        protected ModeController Controller;
        protected GlobalMapModeModel ModeModel;
        public GalaxyEntity GalaxyEntity { get; private set; }

        protected virtual void Awake()
        {
            // Needs a PoolObjectBehaviour on the same GameObject; without one, GetComponent
            // returns null and the Subscribe call fails.
            var pooledObject = GetComponent<PoolObjectBehaviour>();
            pooledObject.SetInUse.Subscribe(SetInUseHandler);
        }

        protected virtual void SetInUseHandler(bool value)
        {
            if (!value)
            {
                // Scale is reset only on release, so a scale set while the object is in use does
                // not carry over to its next use.
                transform.localScale = Vector3.one;
            }
        }

        public virtual void Init(ModeController controller, PlanetId planetId)
        {
            PlanetId = planetId;
            GalaxyEntity = GameClient.Instance.UserGalaxy.GetEntity(planetId);
            // Derived Init methods read Controller and ModeModel after calling this one, so
            // overrides call base.Init first.
            Controller = controller;
            ModeModel = controller.Model;
        }


        #region IEquatable

        public override bool Equals(object other)
        {
            var mapEntity = other as MapEntity;
            return mapEntity != null && Equals(mapEntity);
        }

        /// <summary>
        /// Expects a non-null argument; the object overload filters out null before calling this
        /// one.
        /// </summary>
        public bool Equals(MapEntity other)
        {
            return PlanetId.Equals(other.PlanetId);
        }

        /// <summary>
        /// The hash matches Equals, so entities can serve as dictionary or set keys per planet.
        /// </summary>
        public override int GetHashCode()
        {
            return PlanetId.GetHashCode();
        }

        #endregion

        #region IEntity Members

        public PlanetId PlanetId { get; protected set; }
        public SharedVec2 Position => EntityInfoStaticResolver.GeneratePosition(PlanetId);

        /// <summary>
        /// Editor context-menu action that registers a battle at this entity's id using the current
        /// shared time; it needs GalaxyEntity to have been set by Init.
        /// </summary>
        [ContextMenu("Test Battle")]
        public void EditorTestBattle()
        {
            GameClient.Instance.BattlesStore.RegisterBattle(GalaxyEntity.Id, SA.Common.SharedProviders.SharedTime.Instance.Now);
        }

        #endregion
    }
}
