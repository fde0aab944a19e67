/*
 * Switches a shipyard view between three category panels (combat, civil, defense), each filled
 * with its own unit ids, and forwards ship selections from any panel through OnShipSelected. The
 * first call to Set or ChangePlanet fills all three panels once. Set then shows only the tab
 * toggles of the allowed categories and picks the current panel from the given ship's category, or
 * from the first allowed category. ChangeView shows only the current panel and its container,
 * syncs the toggles, and scrolls to the remembered ship or to the start, which also selects an
 * item through the panel's emulated click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Resources.Dynamic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class ShipyardItemsView : MonoBehaviour
    {
        /// <summary>
        /// Initialized with an empty delegate so raising it never needs a null check.
        /// </summary>
        public event Action<string, bool> OnShipSelected = (s, b) => { };

        [SerializeField]
        private ShipyardItemsPanel _fleetItemsCombat;
        [SerializeField]
        private ShipyardItemsPanel _fleetItemsCivil;
        [SerializeField]
        private ShipyardItemsPanel _fleetItemsDefense;
        [SerializeField]
        private GameObject _containerCombat;
        [SerializeField]
        private GameObject _containerCivil;
        [SerializeField]
        private GameObject _containerDefence;
        [SerializeField]
        private UIButton _buttonCombat;
        [SerializeField]
        private UIButton _buttonCivil;
        [SerializeField]
        private UIButton _buttonDefense;
        [SerializeField]
        private UIToggle _combatToggle;
        [SerializeField]
        private UIToggle _civilToggle;
        [SerializeField]
        private UIToggle _defenceToggle;
        [SerializeField]
        private UITable _tabButtonsTable;

        /// <summary>
        /// The panel currently shown; it stays null until InitItems or InitCategoriesVisibility
        /// assigns it.
        /// </summary>
        private ShipyardItemsPanel _currentFleetItems;
        private bool _isInited;
        
        /// <summary>
        /// Last ship id given to Set or ChangeView; a tab switch scrolls to it, and in a panel that
        /// lacks this id ScrollTo finds no index and neither scrolls nor clicks.
        /// </summary>
        private string _shipId;


        public void OnCombatClick()
        {
            // Tab clicks are ignored until the panels have been filled, because ChangeView scrolls
            // and clicks panel items.
            if (_isInited)
            {            
                _currentFleetItems = _fleetItemsCombat;
                ChangeView();
            }
        }
        public void OnCivilClick()
        {
            if (_isInited)
            {            
                _currentFleetItems = _fleetItemsCivil;
                ChangeView();
            }
        }
        public void OnDefenseClick()
        {
            if (_isInited)
            {            
                _currentFleetItems = _fleetItemsDefense;
                ChangeView();
            }
        }

        /// <summary>
        /// Each toggle that reads true runs its handler in turn, so if several are on, the last one
        /// checked (defense) ends up current.
        /// </summary>
        public void OnActiveTabChanged()
        {
            if (_combatToggle.value)
            {
                OnCombatClick();
            }
            if (_civilToggle.value)
            {
                OnCivilClick();
            }
            if (_defenceToggle.value)
            {
                OnDefenseClick();
            }
        }

        public void Set(string shipId, List<UnitParams.CategoryType> allowedCategories)
        {
            _shipId = shipId;
            // Panels must be filled before anything else; InitCategoriesVisibility runs after this
            // so its choice of panel replaces the combat default set in InitItems.
            InitIfNotYet();
            ChangeItemsPlanet();
            InitCategoriesVisibility(allowedCategories);
            // With no ship id, the first allowed category stays current, and since _shipId was
            // just set to empty, ChangeView scrolls that panel to its start.
            if (string.IsNullOrEmpty(shipId))
            {
                ChangeView();
            }
            else
            {
                var shipUnitParams = GameParams.Instance.GetUnitParams(shipId);
                
                if (shipUnitParams != null)
                {
                    // Any category other than Combat or Civil is treated as defense.
                    _currentFleetItems = shipUnitParams.Category == UnitParams.CategoryType.Combat
                        ? _fleetItemsCombat
                        : shipUnitParams.Category == UnitParams.CategoryType.Civil
                            ? _fleetItemsCivil
                            : _fleetItemsDefense;
                    ChangeView(shipId);
                }
                else
                {
                    // An id unknown to the game parameters stops Set with an exception instead of
                    // showing a wrong panel.
                    throw new Exception("NFleetItemsPanel :: unitId from screen parameters is not valid");
                }
            }
        }

        /// <summary>
        /// Picks the first allowed category in the order combat, civil, defense; if none is
        /// allowed, the current panel keeps its previous value. The table is repositioned because
        /// hiding toggles changes the tab layout.
        /// </summary>
        private void InitCategoriesVisibility(List<UnitParams.CategoryType> allowedCategories)
        {
            var hasCombat = allowedCategories.Contains(UnitParams.CategoryType.Combat);
            var hasCivil = allowedCategories.Contains(UnitParams.CategoryType.Civil);
            var hasDefence = allowedCategories.Contains(UnitParams.CategoryType.Defense);

            _combatToggle.gameObject.SetActive(hasCombat);
            _civilToggle.gameObject.SetActive(hasCivil);
            _defenceToggle.gameObject.SetActive(hasDefence);

            if (hasCombat)
            {
                _currentFleetItems = _fleetItemsCombat;
            }
            else if (hasCivil)
            {
                _currentFleetItems = _fleetItemsCivil;
            }
            else if (hasDefence)
            {
                _currentFleetItems = _fleetItemsDefense;
            }
            _tabButtonsTable.Reposition();
        }

        public void ChangePlanet()
        {
            InitIfNotYet();
            ChangeItemsPlanet();
            // Resets the current panel's scroll and selects its first item.
            _currentFleetItems.ScrollToBegin();
        }

        private void InitIfNotYet()
        {
            if (!_isInited)
            {
                InitItems();
                InitListeners();
   
                _isInited = true;
            }
        }

        private void InitItems()
        {
            _fleetItemsCombat.Set(SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitsIdsBy(SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType.Combat));
            // OrderBy on a boolean puts false before true, so scanners come first; the sort is
            // stable, so both groups keep their original order. Example: Transport, Scanner, Miner
            // becomes Scanner, Transport, Miner.
            var civilUnitsIds = SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitsParamsByType(SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType.Civil)
                .OrderBy(c => c.Specialization != SA.Shared.Logic.Parameters.GameParameters.UnitParams.SpecializationType.Scanner)
                .Select(c => c.Id)
                .ToList();
            
            _fleetItemsCivil.Set(civilUnitsIds);
            _fleetItemsDefense.Set(SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitsIdsBy(SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType.Defense));
            // Keeps a panel that was already chosen; otherwise combat is the default.
            _currentFleetItems = _currentFleetItems ?? _fleetItemsCombat;
        }

        private void InitListeners()
        {
            _fleetItemsCombat.OnSelected += OnFleetItemSelected;
            _fleetItemsCivil.OnSelected += OnFleetItemSelected;
            _fleetItemsDefense.OnSelected += OnFleetItemSelected;
        }

        private void OnFleetItemSelected(string shipId, bool fromRight)
        {
            OnShipSelected(shipId, fromRight);
        }

        private void ChangeView(string shipId = "")
        {
            _fleetItemsCombat.gameObject.SetActive(_currentFleetItems == _fleetItemsCombat);
            _fleetItemsCivil.gameObject.SetActive(_currentFleetItems == _fleetItemsCivil);
            _fleetItemsDefense.gameObject.SetActive(_currentFleetItems == _fleetItemsDefense);

            _containerCombat.gameObject.SetActive(_currentFleetItems == _fleetItemsCombat);
            _containerCivil.gameObject.SetActive(_currentFleetItems == _fleetItemsCivil);
            _containerDefence.gameObject.SetActive(_currentFleetItems == _fleetItemsDefense);

            _combatToggle.Set(_currentFleetItems == _fleetItemsCombat, true);
            _civilToggle.Set(_currentFleetItems == _fleetItemsCivil, true);
            _defenceToggle.Set(_currentFleetItems == _fleetItemsDefense, true);
            
            // Without an explicit id, the remembered _shipId decides whether to scroll to that
            // ship or to the beginning.
            if (string.IsNullOrEmpty(shipId))
            {
                if (string.IsNullOrEmpty(_shipId))
                {
                    _currentFleetItems.ScrollToBegin();
                }
                else
                {
                    _currentFleetItems.ScrollTo(_shipId);
                }
            }
            else
            {  
                // An explicit id is remembered so later tab switches return to it.
                _shipId = shipId;
                _currentFleetItems.ScrollTo(shipId);
            }
        }

        public void UpdateFleetItemView(string unitId)
        {
            // Only the current panel is searched, so an id that belongs to another category
            // refreshes nothing.
            _currentFleetItems.UpdateFleetItem(unitId);
        }

        private void ChangeItemsPlanet()
        {
            _fleetItemsCombat.ChangePlanet();
            _fleetItemsCivil.ChangePlanet();
            _fleetItemsDefense.ChangePlanet();
        }

        /// <summary>
        /// Searches the combat, civil and defense panels in that order and returns the button of
        /// the first matching item; logs and returns null when no panel has the id.
        /// </summary>
        public UIButton GetShipSwitchButton(string shipName)
        {
            var item = _fleetItemsCombat.FleetItems.FirstOrDefault(f => f.ShipId == shipName);
            
            if (item == null)
            {
                item = _fleetItemsCivil.FleetItems.FirstOrDefault(f => f.ShipId == shipName);
                if (item == null)
                {
                    item = _fleetItemsDefense.FleetItems.FirstOrDefault(f => f.ShipId == shipName);
                    if (item == null)
                    {
                        uLogger.Log("Can't find " + shipName);
                        return null;
                    }
                }
            }

            return item.GetComponent<UIButton>();
        }

        /// <summary>
        /// Returns the tab button of the first category, in the order combat, civil, defense, whose
        /// panel holds the ship; logs and returns null when none does.
        /// </summary>
        public UIButton GetShipCategorySwitchButton(string shipName)
        {
            var item = _fleetItemsCombat.FleetItems.FirstOrDefault(f => f.ShipId == shipName);
            if (item != null)
            {
                return _buttonCombat;
            }
            
            item = _fleetItemsCivil.FleetItems.FirstOrDefault(f => f.ShipId == shipName);
            if (item != null)
            {
                return _buttonCivil;
            }
            
            item = _fleetItemsDefense.FleetItems.FirstOrDefault(f => f.ShipId == shipName);
            if (item != null)
            {
                return _buttonDefense;
            }
            
            uLogger.Log("Can't find " + shipName);
            return null;
        }
    }
}
