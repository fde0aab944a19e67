/*
 * Creates, resizes, refreshes and removes the floating labels (MapObjectUI) over galaxy entities,
 * with at most one label per PlanetId. Labels come from the mode controller's Objects factory.
 * They go back to it either at once through RemoveEntityUIInstant, or after a fade, when the
 * label's OnFullyInvisibleEvent reaches OnNotVisible. HideLabel adds ids to an ignore list, which
 * blocks label creation until ShowLabel clears the mark. Activate binds to the galaxy's planet and
 * NPC events. Updates refresh labels, combat-category entities lose theirs, and removed or
 * destroyed NPCs lose theirs at once.
 */
using System;
using System.Collections.Generic;
using Client.Wrappers;
using UI.NScreens.NGlobalMapScreen.Entities;
using SA.Shared.Client;
using UnityEngine;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using QUATELOR.Common.NAnimation.Animated;
using Game.GlobalMode.Helpers;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class LabelsStatesController
    {
		private UserGalaxy _galaxy;
		private ClientNpcsEventsReceiver _hostilesEventsReceiver;
		private readonly ModeController _controller;
		/// <summary>
		/// Defaults to Full (the first enum member), so until SwitchSizeStates is called, new
		/// uncollapsed labels are created at Full size.
		/// </summary>
		private LabelsStatesController.SizeState _sizeState;
		/// <summary>
		/// Ids that must not get a label; CreateEntityUI reports success for them without creating
		/// anything.
		/// </summary>
		private readonly List<PlanetId> _ignoredEntities = new List<PlanetId>();
		/// <summary>
		/// An entry stays here while its label fades out and is dropped in OnNotVisible or
		/// RemoveEntityUIInstant.
		/// </summary>
		private readonly Dictionary<PlanetId, MapObjectUI> _labels = new Dictionary<PlanetId, MapObjectUI>();

        public LabelsStatesController(ModeController controller)
        {
            this._controller = controller;
			this._galaxy = GameClient.Instance.UserGalaxy;
			this._hostilesEventsReceiver = GameClient.Instance.NpcsEventsReceiver;
        }

		public void Activate()
		{
			// Unbinds from the previous galaxy and receiver before rebinding, so repeated Activate
			// calls don't add handlers twice; removing a C# event handler that was never added has
			// no effect.
			if (this._galaxy != null)
			{
				this._galaxy.OnPlanetUpdated -= this.PlanetUpdated;
				this._galaxy.OnNpcRemoved -= this.EntityRemovalSignal;
				this._galaxy.OnNpcUpdated -= this.NpcUpdated;
				this._hostilesEventsReceiver.OnNpcDestroyed.Del(this.EntityRemovalSignal);
			}
			this._galaxy = GameClient.Instance.UserGalaxy;
			this._hostilesEventsReceiver = GameClient.Instance.NpcsEventsReceiver;
			this._galaxy.OnPlanetUpdated += this.PlanetUpdated;
			this._galaxy.OnNpcRemoved += this.EntityRemovalSignal;
			this._galaxy.OnNpcUpdated += this.NpcUpdated;
			this._hostilesEventsReceiver.OnNpcDestroyed.Subscribe(this.EntityRemovalSignal);
		}

		public void Deactivate()
		{
			
		}

		public void Uninit()
		{
			this._galaxy.OnPlanetUpdated -= this.PlanetUpdated;
			this._galaxy.OnNpcRemoved -= this.EntityRemovalSignal;
			this._galaxy.OnNpcUpdated -= this.NpcUpdated;
			this._hostilesEventsReceiver.OnNpcDestroyed.Del(this.EntityRemovalSignal);
        }

		/// <summary>
		/// Returns false only for a null entity; ignored, already labelled, combat and newly
		/// labelled entities all return true, and a null label from the factory throws.
		/// </summary>
		public bool CreateEntityUI(GalaxyEntity galaxyEntity, UIGalaxyObject.MapObjectState state)
		{
			if (galaxyEntity == null)
			{
				return false;
			}
			if (this._ignoredEntities.Contains(galaxyEntity.Id))
			{
				return true;
			}
			// Collapsed always gives Short; otherwise the size follows _sizeState, e.g. state Full
			// with _sizeState ShortMedium gives Medium.
			UIGalaxyObject.MapObjectSize mapObjectSize = (state != UIGalaxyObject.MapObjectState.Collapsed) ? ((this._sizeState != LabelsStatesController.SizeState.Full) ? UIGalaxyObject.MapObjectSize.Medium : UIGalaxyObject.MapObjectSize.Full) : UIGalaxyObject.MapObjectSize.Short;
			PlanetId id = galaxyEntity.Id;
			MapObjectUI mapObjectUI;
			this._labels.TryGetValue(id, out mapObjectUI);
			// An existing label is reused and resized; one that is fading out is made visible
			// again instead of being duplicated.
			if (mapObjectUI != null)
			{
				mapObjectUI.SetSize(mapObjectSize);
				if (mapObjectUI.IsFading)
				{
					mapObjectUI.SetVisible(true);
				}
				return true;
			}
			EntityCategory category = galaxyEntity.Category;
			// Combat entities never get a label, but this still counts as success.
			if (category == EntityCategory.Combat)
			{
				return true;
			}
			MapObjectUI newLabel = this._controller.Objects.PlacePlanetUI();
			if (newLabel == null)
			{
				throw new Exception("Unable to create map UI object");
			}
			this._labels.Add(id, newLabel);
			// Removing before adding keeps exactly one OnNotVisible subscription on the label,
			// even if it was already attached.
			newLabel.OnFullyInvisibleEvent -= this.OnNotVisible;
			newLabel.OnFullyInvisibleEvent += this.OnNotVisible;
			// The position is derived from the id, not read from the entity, and converted from
			// tile to world coordinates.
			Vector2 vec = EntityInfoStaticResolver.GeneratePosition(id).ToVec2();
			Vector2 position = TiledWorldConverter.ConvertToWorldFrom(vec);
			newLabel.Init(id, position, this._controller, mapObjectSize);
			newLabel.Show(null);
			return true;
		}

		public void SwitchSizeStates(UIGalaxyObject.MapObjectSize mapObjectSize)
		{
			// Any size other than Full maps to ShortMedium; every existing label, collapsed or
			// not, gets the given size directly.
			this._sizeState = ((mapObjectSize != UIGalaxyObject.MapObjectSize.Full) ? LabelsStatesController.SizeState.ShortMedium : LabelsStatesController.SizeState.Full);
			foreach (MapObjectUI mapObjectUI in this._labels.Values)
			{
				mapObjectUI.SetSize(mapObjectSize);
			}
		}

		public void PlanetUpdated(GalaxyEntity galaxyEntity, PlanetInfoDynamic info)
		{
			this.UpdateEntityUI(galaxyEntity);
		}

		public void NpcUpdated(GalaxyEntity galaxyEntity)
		{
			this.UpdateEntityUI(galaxyEntity);
		}

		public void UpdateEntityUI(GalaxyEntity galaxyEntity)
		{
			if (galaxyEntity == null)
			{
				return;
			}
			MapObjectUI mapObjectUI;
			this._labels.TryGetValue(galaxyEntity.Id, out mapObjectUI);
			if (mapObjectUI != null)
			{
				// An entity that turns combat loses its label immediately, matching the rule that
				// combat entities get none.
				if (galaxyEntity.Category != EntityCategory.Combat)
				{
					mapObjectUI.RefreshUIValues(galaxyEntity);
				}
				else
				{
					this.RemoveEntityUIInstant(galaxyEntity.Id);
				}
			}
		}

		public void HideLabel(PlanetId planetId)
		{
			// The ignore mark is set even when no label exists, so hiding an id also prevents it
			// from being created later.
			if (!this._ignoredEntities.Contains(planetId))
			{
				this._ignoredEntities.Add(planetId);
			}
			if (!this._labels.ContainsKey(planetId))
			{
				return;
			}
			// Alpha is zeroed so the label disappears at once; its entry leaves _labels only when
			// OnNotVisible runs.
			this._labels[planetId].GetComponent<AnimatedAlpha>().Alpha = 0f;
			this.RemoveEntityUI(planetId);
		}

		public void ShowLabel(PlanetId planetId, UIGalaxyObject.MapObjectState state)
		{
			// Clears any ignore mark first; if the current galaxy no longer knows the id, no label
			// is created.
			this._ignoredEntities.Remove(planetId);
			GalaxyEntity entity = GameClient.Instance.UserGalaxy.GetEntity(planetId);
			if (entity == null)
			{
				return;
			}
			this.CreateEntityUI(entity, state);
		}

		public void RefreshAllLabels()
		{
			foreach (MapObjectUI mapObjectUI in this._labels.Values)
			{
				mapObjectUI.RefreshUIValues();
			}
		}

		public void RemoveAllEntitiesUI()
		{
			// Copies the keys because RemoveEntityUIInstant deletes from _labels during the loop;
			// the ignore list is then cleared as well.
			foreach (PlanetId id in new List<PlanetId>(this._labels.Keys))
			{
				this.RemoveEntityUIInstant(id);
			}
			this._ignoredEntities.Clear();
		}

		/// <summary>
		/// Only starts hiding the label; the label and its entry remain until OnNotVisible handles
		/// the fully-invisible event.
		/// </summary>
		public void RemoveEntityUI(PlanetId id)
		{
			if (!this._labels.ContainsKey(id))
			{
				return;
			}
			this._labels[id].SetVisible(false);
		}

		private void OnNotVisible(PlanetId id)
		{
			MapObjectUI mapObjectUI = this._labels[id];
			// Unsubscribes and returns the label to the factory, the same teardown as
			// RemoveEntityUIInstant.
			mapObjectUI.OnFullyInvisibleEvent -= this.OnNotVisible;
			this._controller.Objects.RemoveMapObjectUI(mapObjectUI);
			this._labels.Remove(id);
		}

		/// <summary>
		/// Handles both OnNpcRemoved and OnNpcDestroyed, so these labels vanish without fading.
		/// </summary>
		private void EntityRemovalSignal(GalaxyEntity entity)
		{
			this.RemoveEntityUIInstant(entity.Id);
		}

		public void RemoveEntityUIInstant(PlanetId id)
		{
			if (!this._labels.ContainsKey(id))
			{
				return;
			}
			MapObjectUI mapObjectUI = this._labels[id];
			// Unsubscribing first means this label's fade event can no longer reach OnNotVisible
			// after removal.
			mapObjectUI.OnFullyInvisibleEvent -= this.OnNotVisible;
			this._controller.Objects.RemoveMapObjectUI(mapObjectUI);
			this._labels.Remove(id);
		}

		public MapObjectUI GetUi(PlanetId id)
		{
			// Null when the id has no label.
			MapObjectUI result;
			this._labels.TryGetValue(id, out result);
			return result;
		}

		private enum SizeState
		{
			Full,
			ShortMedium
		}
    }
}
