/*
 * Builds and manages the row of unit items on the fleet-sending screen. Setup must run first. It
 * clears the table and instantiates one hidden item per unit type from game params, sorted by
 * level, with solar satellites excluded. It then binds each item to the SendFleetModel and shows
 * only units with a positive maximum count. Later calls refresh counts, selection and preset
 * limits on the same _shipItems list. Each layout pass also toggles the bunker button by whether
 * the current planet has a Bunker building, and item clicks are forwarded through UnitItemClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.NScreens.NFleetSendScreen;
using UnityEngine;
using Core;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using Core.Resources.Dynamic;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens
{
    public class SendFleetUnitsList : MonoBehaviour
    {
        [SerializeField]
        private GameObject _bunkerButton;
        [SerializeField]
        private UIHorizontalLayout _shipTable;
        [SerializeField]
        private QUATELOR.Widgets.NScrollView _shipScrollview;
        [SerializeField]
        private float _scrollIntoViewOffset;

        /// <summary>
        /// Starts as a no-op so OnUnitItemClicked can invoke it when nobody has subscribed.
        /// </summary>
        public Action<NSendFleetScreenShipItem> UnitItemClicked = item => { };

        /// <summary>
        /// Holds every created item, shown or hidden, in level order; all lookups and refreshes
        /// walk this list.
        /// </summary>
        private List<NSendFleetScreenShipItem> _shipItems = new List<NSendFleetScreenShipItem>();
        private SendFleetModel _model;

        public void Setup(SendFleetModel model)
        {
            _model = model;

            // Items must exist before SetupItems can bind them to the model, and UpdateLayout then
            // repositions the table around the items that were made visible.
            CreateUnitItems();
            SetupItems();

            UpdateLayout();
        }

        public void Deactivate()
        {
            foreach (var item in _shipItems)
            {
                item.Deactivate();
            }
        }

        public void RefreshList()
        {
            foreach (var item in _shipItems)
            {
                item.RefreshMaxCount();
            }

            // Max counts are refreshed first, then the table is repositioned and the bunker button
            // rechecked.
            UpdateLayout();
        }

        public void RefreshItems()
        {
            foreach (var item in _shipItems)
            {
                // Unlike RefreshList and RefreshUnit, no layout pass follows here, so the table is
                // not repositioned.
                item.Refresh(false);
            }
        }

        public void SelectItem(string unitId, bool centerOnItem)
        {
            // An unknown id leaves the current selection untouched.
            NSendFleetScreenShipItem item = _shipItems.FirstOrDefault(i => i.Params.Id == unitId);
            if (item != null)
            {
                SelectItem(item, centerOnItem);
            }
        }

        public void SelectItem(NSendFleetScreenShipItem item, bool centerOnItem)
        {
            // Every item is deselected first so only the given item remains selected.
            _shipItems.ForEach(i => i.Deselect());
            item.Select();

            if (centerOnItem)
            {
                var widget = item.GetComponent<UIWidget>();
                float offset = _scrollIntoViewOffset;
                // Scrolls the list so the item's widget is in view, shifted by the serialized
                // _scrollIntoViewOffset.
                ListHelper.ScrollIntoView(widget, _shipScrollview, false, 0, 0, offset, 0);
            }
        }

        public void RefreshUnit(string unitId)
        {
            var unitItem = _shipItems.FirstOrDefault(z => z.Params.Id == unitId);
            if (unitItem == null)
            {
                return;
            }

            // Visibility is remembered so the layout pass runs only when Refresh(true) shows or
            // hides the item.
            var oldState = unitItem.gameObject.activeSelf;
            unitItem.Refresh(true);
            if (unitItem.gameObject.activeSelf != oldState)
            {
                UpdateLayout();
            }
        }

        //-----------------------------------------------------------------------
        // Initialisation

        private void CreateUnitItems()
        {
            var mainApp = MainApplication.Instance;
            MainResources mainResources = mainApp.MainResources;

            var items = _shipTable.GetComponentsInChildren<NSendFleetScreenShipItem>(true);
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }
            _shipItems.Clear();

            if (_shipItems.Count > 0)
            {
                return;
            }

            // OrderBy is stable, so units with equal Level keep their order from
            // GameParams.Instance.Units.
            var unitsParams = GameParams.Instance.Units
                .OrderBy(z => z.Level)
                .Where(z => z.Category != global::SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType.SolarSats && z.Category != global::SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType.SolarSatsSo)
                .ToList();

            for (int i = 0; i < unitsParams.Count; ++i)
            {
                var unitParams = unitsParams[i];

                GameObject item = mainResources.GetAndCreate("QUATELORScreens/FleetSendScreen/Prefab_SendFleetShipItem").Instance;
                // Zero-padded index name, e.g. i = 7 gives "007_UnitItem".
                item.name = string.Format("{0:000}_UnitItem", i);
                NGUITools.AddInstanceChild(_shipTable.gameObject, item);

                var shipItem = item.GetComponent<NSendFleetScreenShipItem>();
                shipItem.Init(unitParams, true);
                shipItem.ShipItemClicked += OnUnitItemClicked;
                _shipItems.Add(shipItem);

                // Items start hidden; SetupItems decides which ones to show.
                item.SetActive(false);
            }
        }
        
        private void SetupItems()
        {
            foreach (var item in _shipItems)
            {
                var unitId = item.Params.Id;
                var maxCount = _model.GetMaxCount(unitId);

                item.Activate(unitId, _model);
                // Only units with a positive maximum count from the model are shown; a count of
                // zero keeps the item hidden.
                item.gameObject.SetActive(maxCount > 0);
            }

            RefreshList();
        }

        public void SetPresetLimits(List<UnitPresetInfo> presetLimits)
        {
            foreach (var shipItem in _shipItems)
            {
                // Zero is what every item gets when presetLimits is null or empty, or when the
                // preset has no entry for this unit.
                uint limit = 0;
                if (presetLimits != null && presetLimits.Count > 0)
                {
                    var presetItem = presetLimits.FirstOrDefault(u => u.Id == shipItem.Selection.Id);
                    limit = presetItem != null ? presetItem.Count : 0;
                }

                shipItem.SetPresetLimit(limit);
            }
        }

        public void DeselectAll()
        {
            foreach (var item in _shipItems)
            {
                item.Deselect();
            }
        }

        public NSendFleetScreenShipItem GetShipItem(string shipId)
        {
            // Matches on Selection.Id, so items without a selection are never returned; null when
            // nothing matches.
            return _shipItems.FirstOrDefault(item => item.Selection != null && item.Selection.Id == shipId);
        }

        private void UpdateLayout()
        {
            _bunkerButton.SetActive(HasBunker());
            // Asks the NGUI layout to reposition its children, taking into account items whose
            // active state changed.
            _shipTable.repositionNow = true;
        }

        private bool HasBunker()
        {
            // Checks the user's current planet; a null result from GetBuilding means there is no
            // bunker.
            UserPlanet planet = GameClient.Instance.User.Planets.Planet;
            var building = planet.BuildingsModule.GetBuilding(global::SA.Shared.Logic.Parameters.GameParameters.BuildingParams.SpecializationType.Bunker);
            return building != null;
        }

        private void OnUnitItemClicked(NSendFleetScreenShipItem item)
        {
            UnitItemClicked(item);
        }
    }
}
