/*
 * Holds the shipyard's selection and works out which of four states the selected unit is in:
 * locked by missing prerequisites, waiting for activation, in production, or ready to produce. It
 * owns one child view model per state. It passes their tooltip requests up with a localized
 * description and sends substate changes to the child that matches the current state. Enter resets
 * everything from the screen parameters. SelectUnit and UpdateState recompute the state and raise
 * ShipyardStateChanged. Production start and completion events from the model reselect the unit or
 * apply finished production through a command.
 */
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using UI.NScreens.NFleetConstructionScreen;
using UI.NScreens.NLocalMapScreen;
using SA.Shared.Logic.Commands;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;
using System.Collections.Generic;

namespace UI.NScreens.ShipyardScreen
{
    public class ShipyardScreenViewModel : ViewModelBase<NFleetConstructionScreenParameters, ShipyardEventsMonitor>
    {
        private const string TooltipDescriptionKey = "shipyard_upgrade_building";
        private ShipyardState _currentState;
        private ShipyardSubstate _currentSubstate;

        public ShipyardProductionViewModel ProductionViewModel;
        public ShipyardProgressViewModel ProgressViewModel;
        public ShipyardLockedViewModel LockedViewModel;
        public ShipyardActivateViewModel ActivateViewModel;

        public event System.Action<ShipyardSubstate, bool> SubstateChanged = delegate { };

        public event System.Action ProductionStarted = delegate { };

        public event System.Action<string, float, float, GameObject> ShowProductionTooltip = delegate { };

        public event System.Action<float, float> UpdateProductionTooltip = delegate { };

        public event System.Action HideTooltip = delegate { };

        public event System.Action<ShipyardState, ViewParams<string>> ShipyardStateChanged = delegate { };

        public event System.Action UnitIdChanged = delegate { };

        public event System.Action UnitSelected = delegate { };

        public event System.Action ProductionApplied = delegate { };

        public string UnitId { get; private set; }

        public List<UnitParams.CategoryType> AllowedCategories { get; private set; }

        public UnitParams UnitParams { get; private set; }

        public ShipyardSubstate CurrentSubstate => _currentSubstate;

        /// <summary>
        /// Finds the production building for the selected unit's category, takes the id of the
        /// planet building with that specialization, and puts its localized Building_Name_ entry
        /// into the template text. This needs a selected unit, because it reads
        /// UnitParams.Category.
        /// </summary>
        public string TooltipDescription
        {
            get
            {
                var unitProductionBuilding = GameClient.Instance.PlanetProvider.UserPlanet.UnitProductionBuildings.GetUnitProductionBuilding(UnitParams.Category);
                string buildingId = Model.UserPlanet.GetBuilding(unitProductionBuilding.SpecializationType).Id;
                var productionBuildingName = NLocaleSystem.GetString($"Building_Name_{buildingId}");
                return string.Format(NLocaleSystem.GetString(TooltipDescriptionKey), productionBuildingName);
            }
        }

        /// <summary>
        /// Subscribe attaches to these children, so they must exist before it runs.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            ProductionViewModel = new ShipyardProductionViewModel();
            ProgressViewModel = new ShipyardProgressViewModel();
            LockedViewModel = new ShipyardLockedViewModel();
            ActivateViewModel = new ShipyardActivateViewModel();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ProductionViewModel.ShowProductionTooltip += OnShowProductionTooltip;
            ProductionViewModel.UpdateTooltip += OnUpdateTooltip;
            ProductionViewModel.HideTooltip += OnHideTooltip;

            ProgressViewModel.ShowProductionTooltip += OnShowProductionTooltip;
            ProgressViewModel.UpdateTooltip += OnUpdateTooltip;
            ProgressViewModel.HideTooltip += OnHideTooltip;

            ActivateViewModel.ActivationRequest += OnActivationRequest;

            Model.OnUnitProductionStarted += OnUnitProductionStarted;
            Model.OnUnitProductionCompleted += OnUnitProductionComplete;
        }

        protected override void Unsubscribe()
        {
            ProductionViewModel.ShowProductionTooltip -= OnShowProductionTooltip;
            ProductionViewModel.UpdateTooltip -= OnUpdateTooltip;
            ProductionViewModel.HideTooltip -= OnHideTooltip;

            ProgressViewModel.ShowProductionTooltip -= OnShowProductionTooltip;
            ProgressViewModel.UpdateTooltip -= OnUpdateTooltip;
            ProgressViewModel.HideTooltip -= OnHideTooltip;

            ActivateViewModel.ActivationRequest -= OnActivationRequest;

            Model.OnUnitProductionStarted -= OnUnitProductionStarted;
            Model.OnUnitProductionCompleted -= OnUnitProductionComplete;

            base.Unsubscribe();
        }

        /// <summary>
        /// Resets to Production and Normal with no unit, then takes the allowed categories from the
        /// parameters. It falls back to the specialization's categories when that list is null or
        /// empty, and to an empty list when there are no parameters. Example: parameters with a
        /// UnitId and no categories give the specialization's categories, a forced state change for
        /// that unit, a list rebuild and then an attempt to apply finished production.
        /// </summary>
        public void Enter()
        {
            _currentState = ShipyardState.Production;
            _currentSubstate = ShipyardSubstate.Normal;

            // Clearing the id matters because SelectUnit ignores an unchanged id. Re-entering with
            // the same unit would otherwise skip the forced state change.
            UnitId = string.Empty;
            UnitParams = null;
            if (ViewParams == null)
            {
                AllowedCategories = new List<UnitParams.CategoryType>();
            }
            else
            {
                AllowedCategories = ViewParams.AllowedCategories == null || ViewParams.AllowedCategories.Count == 0
                    ? BuildingUIHelper.GetAllowedCategories(ViewParams.Specialization)
                    : ViewParams.AllowedCategories;
            }

            if (ViewParams != null && !string.IsNullOrEmpty(ViewParams.UnitId))
            {
                SelectUnit(ViewParams.UnitId);
            }
            UnitIdChanged();

            // Returns at once without a unit. With one, it repeats the switch only if the state
            // differs from the one SelectUnit just set.
            UpdateState();

            TryApplyCompleteProductions();
        }

        /// <summary>
        /// Picking the already-selected id does nothing. Any other id forces a state switch even
        /// when the state is unchanged, so the panel is entered again with the new unit id.
        /// </summary>
        public void SelectUnit(string unitId)
        {
            if (UnitId == unitId)
                return;

            UnitId = unitId;
            UnitParams = GameParams.Instance.GetUnitParams(unitId);
            UpdateState(true);
            UnitSelected();
        }

        public void SwitchSubstate(bool instant)
        {
            // Adds one modulo 2, so 0 becomes 1 and 1 becomes 0. This relies on the substates
            // being numbered 0 and 1.
            var newSubstate = (ShipyardSubstate) (((int) _currentSubstate + 1) % 2);

            EnterSubstate(newSubstate);
           
            SubstateChanged(_currentSubstate, instant);
        }

        /// <summary>
        /// The child is chosen the same way the view chooses its panel, with production as the
        /// default.
        /// </summary>
        private void EnterSubstate(ShipyardSubstate substate)
        {
            _currentSubstate = substate;

            var current = (ShipyardBaseViewModel) ProductionViewModel;
            switch (_currentState)
            {
                case ShipyardState.Progress:
                    current = ProgressViewModel;
                    break;
                case ShipyardState.Locked:
                    current = LockedViewModel;
                    break;
                case ShipyardState.Activate:
                    current = ActivateViewModel;
                    break;
            }

            current.EnterSubstate(_currentSubstate);
        }

        /// <summary>
        /// Does nothing until a unit is selected. force skips the comparison with the stored state.
        /// </summary>
        public void UpdateState(bool force = false)
        {
            if (UnitParams == null)
                return;
            var state = GetCurrentUnitState();
            if (state != _currentState || force)
            {
                SwitchState(state, UnitId);
            }
        }

        /// <summary>
        /// The state event goes out first, so the view enters the new panel. After that, the
        /// matching child enters the current substate, so the substate carries over across state
        /// changes.
        /// </summary>
        private void SwitchState(ShipyardState state, string unitId)
        {
            _currentState = state;
            ShipyardStateChanged(_currentState, new ViewParams<string>(unitId));
            EnterSubstate(_currentSubstate);
        }

        private void TryApplyCompleteProductions()
        {
            var unitProductionBuildings = GameClient.Instance.PlanetProvider.UserPlanet.UnitProductionBuildings;
            // Only the building type this screen was opened for is checked; without ViewParams there
            // is no building type, so nothing is checked.
            if (ViewParams == null)
                return;
            // Only a finished production for this specialization leads to a command.
            // ProductionApplied is raised only when that command succeeds, and failures are
            // enqueued as ignorable.
            var readyProduction = unitProductionBuildings.GetCompleteProduction(ViewParams.Specialization).Data;
            if (readyProduction != null)
            {
                GameClient.Instance.Commander.EnqueueCommand(
                    new ApplyEntityCompletion(readyProduction.ApplicableType), 
                    SA.Shared.Client.Commands.CommandFailBehaviour.IgnoreAny, 
                    result =>
                    {
                        if (result.Success)
                        {
                            ProductionApplied();
                        }
                    });
            }
        }

        /// <summary>
        /// Checks in priority order: missing prerequisites give Locked, then a unit that is not
        /// activated gives Activate, then a unit in production gives Progress, and otherwise
        /// Production. Example: an activated unit with prerequisites met and nothing in production
        /// gives Production.
        /// </summary>
        private ShipyardState GetCurrentUnitState()
        {
            var planet = GameClient.Instance.PlanetProvider.UserPlanet;
            var unitProductionBuildings = planet.UnitProductionBuildings;
            var unitInProduction = unitProductionBuildings.GetUnitInProduction(UnitId);
            var isUnitActivated = Model.UserPlanet.UnitProductionBuildings.IsUnitActivated(UnitId);

            if (UnitParams != null && planet.GetMissingPrerequisites(UnitParams).Entities.Count > 0)
                return ShipyardState.Locked;

            if (!isUnitActivated)
                return ShipyardState.Activate;

            if (unitInProduction != null)
                return ShipyardState.Progress;

            return ShipyardState.Production;
        }

        private void OnUnitProductionStarted(UnitProduction obj)
        {
            // Moves the selection to the unit whose production started before telling the view to
            // refresh that unit's list entry.
            SelectUnit(obj.Params.Id);
            ProductionStarted();
        }

        private void OnUnitProductionComplete(UnitProduction obj)
        {
            TryApplyCompleteProductions();
        }

        private void OnShowProductionTooltip(
            float current, 
            float max,
            GameObject target)
        {
            // Production and progress children both come through here, and the current
            // TooltipDescription is added to their values.
            ShowProductionTooltip(TooltipDescription, current, max, target);
        }

        private void OnHideTooltip()
        {
            HideTooltip();
        }

        private void OnUpdateTooltip(float current, float max)
        {
            UpdateProductionTooltip(current, max);
        }

        private void OnActivationRequest()
        {
            // An activation request made from Stats switches back instantly. From the other
            // substate, nothing happens here.
            if (_currentSubstate == ShipyardSubstate.Stats)
            {
                SwitchSubstate(true);
            }
        }
    }
}
