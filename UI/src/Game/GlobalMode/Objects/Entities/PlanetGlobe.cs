/*
 * Map component for a planet that keeps its visuals in step with the planet's live state. Init and
 * TryUpdateState first detach from the previously subscribed planet, then re-initialise the
 * visuals and attach to the planet's shield and defeat-time events and to the user galaxy's
 * planet-updated event. For the current user's own planets, they also attach to buff removal. Each
 * handler re-checks the shield or destroyed effect. One planet at a time is tracked in
 * _subscribedPlanet, and OnDestroy detaches only while the client is still present.
 */
using Client.Base;
using Client.Extensions;
using Game.GlobalMode.Behaviour.Controllers;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using System;
using UnityEngine;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Game.GlobalMode.Objects.Entities
{
    using Visual.EntityVisuals;


    public class PlanetGlobe : HabitableMapEntity
    {
        /// <summary>
        /// Kept apart from the base PlanetId so that TryUpdateState can look up solar info without
        /// re-running base Init.
        /// </summary>
        private PlanetId _planetId;
        [SerializeField] protected PlanetVisuals Visuals;
        private PlanetInfoStatic _planetInfoStatic;
        private ModeController _controller;
        /// <summary>
        /// The planet whose events are attached; Unsubscribe detaches from this instance rather
        /// than from GalaxyEntity.
        /// </summary>
        private GalaxyPlanet _subscribedPlanet;

        public void Init(ModeController controller, PlanetId planetId, PlanetInfoStatic planetInfoStatic, GalaxyPlanet planet)
        {
            _planetId = planetId;
            _controller = controller;
            _planetInfoStatic = planetInfoStatic;

            // Unsubscribe runs before base Init replaces GalaxyEntity, and detaches from the
            // planet that was last subscribed.
            Unsubscribe();
            Init(controller, planetId);

            SolarInfo solarInfo = GameClient.Instance.Map.GetSolarInfo(planetId);
            // Visuals are set up and events attached only on an active object; an inactive one
            // keeps the base state, gets no subscriptions, and only writes a log line.
            if (gameObject.activeSelf)
            {
                Visuals.Init(controller, planetInfoStatic, solarInfo, planet);
                Subscribe(planet);
            }
            else
            {
                Debug.Log("Initing PlanetGlobe while its object is inactive");
            }
        }


        /// <summary>
        /// Re-binds the visuals to a new entity for the same planet without running base Init, so
        /// GalaxyEntity keeps the value Init gave it. An entity that is not a GalaxyPlanet reaches
        /// the visuals as null and is skipped by Subscribe.
        /// </summary>
        public void TryUpdateState(GalaxyEntity entity)
        {
            Unsubscribe();

            SolarInfo solarInfo = GameClient.Instance.Map.GetSolarInfo(_planetId);
            if (gameObject.activeSelf)
            {
                GalaxyPlanet galaxyPlanet = entity as GalaxyPlanet;
                Visuals.Init(_controller, _planetInfoStatic, solarInfo, galaxyPlanet);
                Subscribe(galaxyPlanet);
                if (galaxyPlanet != null)
                {
                    // Applies the current shield state right away, since the event only reports
                    // later changes.
                    OnShieldTypeChanged(galaxyPlanet, galaxyPlanet.ShieldType);
                }
            }
            else
            {
                Debug.Log("Initing PlanetGlobe while its object is inactive");
            }
        }

        private void Subscribe(GalaxyPlanet planet)
        {
            // A null planet leaves nothing attached, and _subscribedPlanet keeps the null that
            // Unsubscribe set.
            if (planet == null)
            {
                return;
            }

            GameClientController client = GameClient.Instance;

            _subscribedPlanet = planet;
            client.UserGalaxy.OnPlanetUpdated += OnPlanetUpdated;
            planet.OnShieldTypeChanged += OnShieldTypeChanged;
            planet.OnDefeatedTimeChanged += OnDefeatedTimeChanged;

            // Buff removals matter only for the current user's planets, and Unsubscribe repeats
            // this ownership check when detaching.
            if (planet.BelongsToCurrentUser())
            {
                BuffsModule buffs = client.User.Buffs;
                buffs.OnBuffRemoved += OnBuffRemoved;
            }
        }

        /// <summary>
        /// The galaxy-wide event fires for every planet; the id check keeps only this entity's
        /// updates, which then re-check both the defeat-time effect and the shield.
        /// </summary>
        private void OnPlanetUpdated(GalaxyPlanet galaxyPlanet, PlanetInfoDynamic planetInfoDynamic)
        {
            if (galaxyPlanet != null && GalaxyEntity != null)
            {
                if (galaxyPlanet.Id.Equals(GalaxyEntity.Id))
                {
                    OnDefeatedTimeChanged(galaxyPlanet, galaxyPlanet.LastDefeatTimeStamp);
                    OnShieldTypeChanged(galaxyPlanet, galaxyPlanet.ShieldType);
                }
            }
        }

        private void Unsubscribe()
        {
            // The field is cleared before detaching, so a second call has no planet to detach
            // from.
            var planet = _subscribedPlanet;
            _subscribedPlanet = null;
            if (planet != null)
            {
                planet.OnShieldTypeChanged -= OnShieldTypeChanged;
                planet.OnDefeatedTimeChanged -= OnDefeatedTimeChanged;
            }

            GameClientController client = GameClient.Instance;
            if (planet != null && client != null && planet.BelongsToCurrentUser())
            {
                BuffsModule buffs = client.User.Buffs;
                buffs.OnBuffRemoved -= OnBuffRemoved;
            }

            // Removing a handler that was never added has no effect on a C# event, so this runs
            // even when nothing was subscribed.
            if (client != null)
            {
                client.UserGalaxy.OnPlanetUpdated -= OnPlanetUpdated;
            }
        }

        private void OnDestroy()
        {
            // During shutdown the client or its parts may already be gone, in which case no
            // detaching is attempted.
            if (GameClient.Instance != null && GameClient.Instance.UserGalaxy != null && GameClient.Instance.User != null)
            {
                Unsubscribe();
            }
        }

        private void OnShieldTypeChanged(GalaxyPlanet planet, PlanetShieldType shieldType)
        {
            Visuals.ValidateShield(planet);
            Visuals.ValidateFxDestroyed(planet);
        }

        private void OnBuffRemoved(Buff buff)
        {
            // Only the ShieldPowerDelta buff type affects the shield visuals.
            if (buff.Params.BuffType == GameParameters.BoostTypes.ShieldPowerDelta)
            {
                var planet = GalaxyEntity as GalaxyPlanet;
                Visuals.ValidateShield(planet);
            }
        }

        private void OnDefeatedTimeChanged(GalaxyPlanet galaxyPlanet, DateTime dateTime)
        {
            Visuals.ValidateFxDestroyed(galaxyPlanet);
        }
    }
}
