/*
 * Keeps the scene objects for planets and NPC stations, keyed by PlanetId, and removes them when
 * the galaxy reports an NPC removal. Activate binds to the current user galaxy and the NPC events
 * receiver, then refreshes the state of every NPC entity. Deactivate unbinds and forgets which
 * stations are mid-explosion, and Uninit also destroys every tracked entity. When a station is
 * destroyed, a faction-specific effect plays; the station's visuals and label are hidden, and its
 * state refresh is deferred until the effect is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Wrappers;
using UI.NScreens.NGlobalMapScreen.Entities;
using Game.GlobalMode.Objects.Entities;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using Game.GlobalMode.Helpers;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class HabitableEntitiesController
    {
        private readonly ModeController _controller;

		private UserGalaxy _galaxy;

		private ClientNpcsEventsReceiver _hostilesEventsReceiver;

		/// <summary>
		/// Planets (PlanetGlobe) and NPC stations (NPCEntity) share this map, so an id must be
		/// unique across both; Dictionary.Add throws on a duplicate.
		/// </summary>
		public readonly Dictionary<PlanetId, HabitableMapEntity> Entities = new Dictionary<PlanetId, HabitableMapEntity>();

		/// <summary>
		/// Stations whose destruction effect has started; further destroyed events for these ids
		/// are ignored until Deactivate clears the list.
		/// </summary>
		private List<PlanetId> _temporaryHostiles = new List<PlanetId>();

		public HabitableEntitiesController(ModeController controller)
        {
            this._controller = controller;
			this._hostilesEventsReceiver = GameClient.Instance.NpcsEventsReceiver;
        }

        public void Init()
        {
        }

        public void Activate()
        {
			// Re-activating while bound first drops the old subscriptions and the
			// exploding-station list, so the handlers are not attached twice.
			if (this._galaxy != null)
			{
				this.Deactivate();
			}
			this._galaxy = GameClient.Instance.UserGalaxy;
			this._galaxy.OnNpcRemoved += this.RemoveEntity;
			this._galaxy.OnPlanetUpdated += this.OnPlanetUpdated;
			this._hostilesEventsReceiver.OnNpcDestroyed.Subscribe(this.HostileDestroyedHandler);
			GameClient.Instance.NpcsEventsReceiver.OnNpcDestroyed.Subscribe(this.HostileDestroyedHandler);
			// Existing NPC entities re-evaluate their state against the newly bound galaxy.
			this.UpdateNPCs();
        }

        public void Deactivate()
        {
			this._galaxy.OnNpcRemoved -= this.RemoveEntity;
			this._galaxy.OnPlanetUpdated -= this.OnPlanetUpdated;
			this._hostilesEventsReceiver.OnNpcDestroyed.Del(this.HostileDestroyedHandler);
			GameClient.Instance.NpcsEventsReceiver.OnNpcDestroyed.Del(this.HostileDestroyedHandler);
			this._temporaryHostiles.Clear();
        }

        public void Uninit()
        {
			if (this._galaxy != null)
			{
				this._galaxy.OnNpcRemoved -= this.RemoveEntity;
				this._galaxy.OnPlanetUpdated -= this.OnPlanetUpdated;
			}
			this._hostilesEventsReceiver.OnNpcDestroyed.Del(this.HostileDestroyedHandler);
			GameClient.Instance.NpcsEventsReceiver.OnNpcDestroyed.Del(this.HostileDestroyedHandler);
			// Iterates a ToList snapshot because RemoveEntity deletes from Entities, and changing
			// a dictionary while enumerating it throws.
			foreach (HabitableMapEntity habitableMapEntity in from entity in this.Entities.Values.ToList()
			where entity != null
			select entity)
			{
				this.RemoveEntity(habitableMapEntity.PlanetId);
			}
        }

        public HabitableMapEntity GetMapEntity(PlanetId id)
		{
			// Unknown ids give null rather than a KeyNotFoundException.
			return (!this.Entities.ContainsKey(id)) ? null : this.Entities[id];
		}

        [Obsolete]
		public void AddPlanet(PlanetId id, GalaxyPlanet galaxyPlanet, PlanetInfoStatic staticInfo)
		{
			Vector2 vec = staticInfo.Position.ToVec2();
			PlanetGlobe planetGlobe = this._controller.Objects.PlacePlanet(vec);
			planetGlobe.Init(this._controller, id, staticInfo, galaxyPlanet);
			this.Entities.Add(id, planetGlobe);
			planetGlobe.gameObject.SetActive(true);
		}

		public void AddNpc(NpcStation npcStation)
		{
			PlanetId id = npcStation.Id;
			Vector2 vec = npcStation.Position.ToVec2();
			// The placed object is chosen by faction, and its NPCEntity component is what gets
			// registered.
			NPCEntity npcEntity = this._controller.Objects.PlaceNPC(npcStation.Faction, vec).GetComponent<NPCEntity>();
			npcEntity.Init(this._controller, npcStation);
			this.Entities.Add(id, npcEntity);
		}

		public void RemoveEntitiesWhere(Func<KeyValuePair<PlanetId, HabitableMapEntity>, bool> predicate, bool shouldDispose = false)
		{
			(from entity in Entities
			where predicate(entity)
			select entity).ToList().ForEach(delegate(KeyValuePair<PlanetId, HabitableMapEntity> kvp)
			{
				this.RemoveEntity(kvp.Key);
			});			
		}

        public void HideFXs()
        {
            this._controller.Model.Mode.MapFXManager.Release();
        }

        private void UpdateNPCs()
		{
			// Only NPCEntity values are refreshed; planet globes fail the cast and are skipped.
			this.Entities.Values.ForEach(delegate(HabitableMapEntity entity)
			{
				NPCEntity npcentity = entity as NPCEntity;
				if (npcentity != null)
				{
					npcentity.UpdateState();
				}
			});
		}

		private void HostileDestroyedHandler(NpcStation station)
		{
			// Returns early for stations that are not on the map or are already exploding.
			if (station != null && (!this.Entities.ContainsKey(station.Id) || this._temporaryHostiles.Contains(station.Id)))
			{
				return;
			}
			// If the id belongs to a PlanetGlobe, the cast yields null and no effect plays.
			NPCEntity entity = this.Entities[station.Id] as NPCEntity;
			if (entity == null)
			{
				return;
			}
			// Marked before the effect starts so a repeated destroyed event during playback
			// returns early.
			this._temporaryHostiles.Add(station.Id);
			this._controller.Model.Mode.MapFXManager.PlayFX(GlobalMapModeHelper.GetNpcEffectType(station.Faction), delegate(IVisualEffect effect)
			{
				// HideLabel also puts the id on the label controller's ignore list, so the label
				// is not recreated until it is shown again.
				entity.HideVisuals();
				this._controller.LabelsVisibilityController.HideLabel(entity.PlanetId);
				SolarInfo solarInfo = GameClient.Instance.Map.GetSolarInfo(entity.SolarId);
				NPCExplosionVisualEffect npcexplosionVisualEffect = effect as NPCExplosionVisualEffect;
				if (npcexplosionVisualEffect != null)
				{
					npcexplosionVisualEffect.Context.transform.position = TiledWorldConverter.ConvertToWorldFrom(entity.Position.ToVec2());
					// The effect sits at the station's world position, and Init receives the world
					// position of the station's solar system.
					npcexplosionVisualEffect.Init((Vector4)TiledWorldConverter.ConvertToWorldFrom(solarInfo.Position.ToVec2()), this._controller.ViewportController);
					// The state refresh runs only when the effect is released, not when the
					// explosion starts.
					npcexplosionVisualEffect.ReleaseHandler = entity.UpdateState;
				}
			});
		}

        /// <summary>
        /// Adapter for OnNpcRemoved, which supplies a GalaxyEntity rather than an id.
        /// </summary>
        private void RemoveEntity(GalaxyEntity entity)
        {
			this.RemoveEntity(entity.Id);
        }

        private void RemoveEntity(PlanetId id)
		{
			// Unknown ids are ignored, so duplicate removals are harmless.
			if (!this.Entities.ContainsKey(id))
			{
				return;
			}
			HabitableMapEntity entityObject = this.Entities[id];
			this.Entities.Remove(id);
			this._controller.Objects.RemoveMapEntity(entityObject);
		}

		/// <summary>
		/// The dynamic info is not used; only the galaxy entity is passed on.
		/// </summary>
		private void OnPlanetUpdated(GalaxyPlanet galaxyPlanet, PlanetInfoDynamic planetInfoDynamic)
		{
			this.UpdateEntity(galaxyPlanet);
		}

		private void UpdateEntity(GalaxyEntity entity)
		{
			if (this.Entities.ContainsKey(entity.Id))
			{
                // A tracked id is treated as a planet globe, which is given the updated entity.
                PlanetGlobe planetGlobe = this.Entities[entity.Id] as PlanetGlobe;
                planetGlobe.TryUpdateState(entity);
			}
		}
    }
}
