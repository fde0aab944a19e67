/*
 * Front layer over a LabelsStatesController that it constructs and whose lifecycle calls it
 * forwards. It remembers, per PlanetId, the state a label should have (Full or Collapsed) and
 * raises OnCreateLabel and OnRemoveLabel. AddCollapsedLabel and AddUncollapsedLabel only record
 * that state. CreateLabel and ShowLabel read it back, defaulting to Full with a log message when
 * none was recorded. RemoveLabels keeps only the given ids and RemoveFarLabels drops the given
 * ids; both fade the labels out and forget their state.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;
using System;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class LabelsVisibilityController
    {
        private readonly LabelsStatesController _labelsStatesController;
        /// <summary>
        /// Desired state per id; HideLabel and RemoveLabel leave entries here, so a later
        /// CreateLabel or ShowLabel reuses the recorded state.
        /// </summary>
        private readonly Dictionary<PlanetId, UIGalaxyObject.MapObjectState> _visibleLabels = new Dictionary<PlanetId, UIGalaxyObject.MapObjectState>();

        public event Action<PlanetId> OnCreateLabel;

        public event Action<PlanetId> OnRemoveLabel;

        public LabelsVisibilityController([NotNull] ModeController controller)
        {
            this._labelsStatesController = new LabelsStatesController(controller);
        }

        [NotNull]
        public IEnumerable<PlanetId> VisibleLabels
        {
            get
            {
                // Returns the live key collection, not a copy, so callers must not change labels
                // while enumerating it.
                return this._visibleLabels.Keys;
            }
        }

        public void Activate()
        {
            this._labelsStatesController.Activate();
        }

        public void Deactivate()
        {
            this._labelsStatesController.Deactivate();
        }

        public void Uninit()
        {
            this._labelsStatesController.Uninit();
        }

        public void CreateLabel(GalaxyEntity galaxyEntity)
        {
            // Without a recorded state, Full is used and a warning is logged.
            UIGalaxyObject.MapObjectState state = UIGalaxyObject.MapObjectState.Full;
            if (this._visibleLabels.ContainsKey(galaxyEntity.Id))
            {
                state = this._visibleLabels[galaxyEntity.Id];
            }
            else
            {
                Debug.LogWarning(string.Concat(new object[]
                {
                "Creating ",
                galaxyEntity.Id,
                " with default state ",
                state,
                " because it is not in visible labels container"
                }));
            }

            this.CreateLabel(galaxyEntity, state);
        }

        private void CreateLabel(GalaxyEntity galaxyEntity, UIGalaxyObject.MapObjectState state)
        {
            if (!this._visibleLabels.ContainsKey(galaxyEntity.Id) || this._visibleLabels[galaxyEntity.Id] != state)
            {
                // The indexer assignment either adds the id or overwrites its state.
                this._visibleLabels[galaxyEntity.Id] = state;
            }

            // The state controller reports success even when it creates nothing (ignored or combat
            // entities), so OnCreateLabel can fire without a new label.
            if (!this._labelsStatesController.CreateEntityUI(galaxyEntity, state))
            {
                Debug.LogError("Failed to create label");
                return;
            }

            if (this.OnCreateLabel != null)
            {
                this.OnCreateLabel(galaxyEntity.Id);
            }
        }

        public void AddCollapsedLabel(GalaxyEntity galaxyEntity)
        {
            // Only records the state; no label appears until CreateLabel or ShowLabel is called.
            if (!this._visibleLabels.ContainsKey(galaxyEntity.Id) || this._visibleLabels[galaxyEntity.Id] != UIGalaxyObject.MapObjectState.Collapsed)
            {
                this._visibleLabels[galaxyEntity.Id] = UIGalaxyObject.MapObjectState.Collapsed;
            }
        }

        public void AddUncollapsedLabel(GalaxyEntity galaxyEntity)
        {
            if (!this._visibleLabels.ContainsKey(galaxyEntity.Id) || this._visibleLabels[galaxyEntity.Id] != UIGalaxyObject.MapObjectState.Full)
            {
                this._visibleLabels[galaxyEntity.Id] = UIGalaxyObject.MapObjectState.Full;
            }
        }

        /// <summary>
        /// ids is the set to keep; e.g. visible {A,B,C} with ids {B} fades A and C, forgets their
        /// states and raises OnRemoveLabel for each.
        /// </summary>
        public void RemoveLabels(List<PlanetId> ids)
        {
            // The scratch list is borrowed from a shared pool and pushed back at the end.
            List<PlanetId> idsToRemove = Core.MainApplication.Instance.Pool.PlanetIdListPool.Pop();
            foreach (PlanetId item in VisibleLabels)
            {
                if (!ids.Contains(item))
                {
                    idsToRemove.Add(item);
                }
            }
            // Removal runs over the collected list because VisibleLabels enumerates the dictionary
            // that is being changed.
            foreach (PlanetId item in idsToRemove)
            {
                _labelsStatesController.RemoveEntityUI(item);
                _visibleLabels.Remove(item);
                if (OnRemoveLabel != null)
                    OnRemoveLabel(item);
            }
            Core.MainApplication.Instance.Pool.PlanetIdListPool.Push(idsToRemove);
        }

        /// <summary>
        /// The inverse of RemoveLabels: the listed ids are removed, and OnRemoveLabel fires even
        /// for ids that had no label.
        /// </summary>
        public void RemoveFarLabels(List<PlanetId> ids)
        {
            foreach (PlanetId item in ids)
            {
                _labelsStatesController.RemoveEntityUI(item);
                _visibleLabels.Remove(item);
                if (OnRemoveLabel != null)
                    OnRemoveLabel(item);
            }
        }

        /// <summary>
        /// Removes without fading and keeps the recorded state in _visibleLabels.
        /// </summary>
        public void RemoveLabel(PlanetId visiblePlanetId)
        {
            _labelsStatesController.RemoveEntityUIInstant(visiblePlanetId);
            if (OnRemoveLabel != null)
                OnRemoveLabel(visiblePlanetId);
        }

        public void ShowLabel(PlanetId planetId)
        {
            // Same Full default as CreateLabel, but logged only when debug logging is enabled.
            var state = UIGalaxyObject.MapObjectState.Full;
            if (this._visibleLabels.ContainsKey(planetId))
            {
                state = this._visibleLabels[planetId];
            }
            else if (uLogger.CanSendLog(uLogLevel.Debug))
            {
                uLogger.Log("Showing label " + planetId + " which is not in visible labels container", uLogLevel.Debug);
            }

            // This clears any ignore mark left by HideLabel before creating; OnCreateLabel is not
            // raised on this path.
            _labelsStatesController.ShowLabel(planetId, state);
        }

        public void RefreshAllLabels()
        {
            this._labelsStatesController.RefreshAllLabels();
        }

        public void RemoveAllLabels()
        {
            // Clears the ignore list and every recorded state, without raising OnRemoveLabel.
            this._labelsStatesController.RemoveAllEntitiesUI();
            this._visibleLabels.Clear();
        }

        public void HideLabel(PlanetId planetId)
        {
            // The id stays ignored until ShowLabel, so CreateLabel calls in the meantime create
            // nothing; the recorded state is kept.
            this._labelsStatesController.HideLabel(planetId);
            if (this.OnRemoveLabel != null)
            {
                this.OnRemoveLabel(planetId);
            }
        }

		public void SwitchSizeStates(UIGalaxyObject.MapObjectSize mapObjectSize)
		{
			// Existing labels are resized, and the size mode applies to labels created later.
			_labelsStatesController.SwitchSizeStates(mapObjectSize);
		}

        public MapObjectUI GetLabel(PlanetId id)
        {
            // Null when the id has no label.
            return _labelsStatesController.GetUi(id);
        }

		public void UpdateLabel(GalaxyEntity galaxyEntity)
		{
			_labelsStatesController.UpdateEntityUI(galaxyEntity);
		}
    }
}
