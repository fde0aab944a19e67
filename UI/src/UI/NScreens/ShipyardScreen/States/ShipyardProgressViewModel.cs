/*
 * Backs the state for a unit already in production. On activation it loads the unit's params and
 * the current UnitProduction, and subscribes to the discrete resource update system so each tick
 * raises ValuesUpdated for views to re-read time, progress and volume. EnterState re-reads the
 * production entry. Speed-up and cancel both act on that stored production; cancel goes through a
 * yes/no confirmation before CancelUnitProductionCmd is queued.
 */
using System;
using Client.Base;
using Client.Helpers;
using Core;
using MelveLia.UnityLogClient;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NDialogs.DialogYesNo;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardProgressViewModel : ShipyardBaseViewModel
    {
        #region ViewModel

        /// <summary>
        /// Set only in OnActivated and EnterState. Most members below dereference it; BuildCount
        /// instead gives 0 when it is null.
        /// </summary>
        private UnitProduction _currentUnitProduction;

        public UnitParams UnitParams { get; private set; }
        /// <summary>
        /// Full length of the production, taken from its start and stop times, as opposed to
        /// RemainingTime.
        /// </summary>
        public TimeSpan Duration => _currentUnitProduction.StopTime - _currentUnitProduction.StartTime;
        public TimeSpan RemainingTime => _currentUnitProduction.RemainingTime;
        public float Progress => TimelineHelper.ProgressCountedFromOriginalDate(_currentUnitProduction);
        /// <summary>
        /// Volume of the running order: per-unit volume times the produced count.
        /// </summary>
        public float BuildVolume => _currentUnitProduction.Params.Units * _currentUnitProduction.Count;
        public int BuildCount => _currentUnitProduction?.Count ?? 0;
        public int MaxCount => UserPlanetHelper.GetMaxBuildCount(UnitId);
        public float FreeDefenceVolume => UserPlanetHelper.GetFreeDefenceVolume();
        public long DefenceVolumeLimit => UserPlanetHelper.GetDefenseVolumeLimit();
        public bool IsDefenceUnit => UnitParams != null &&
                                     UnitParams.Category == UnitParams.CategoryType.Defense;
        public float ProductionQueue => UserPlanetHelper.GetProductionQueue(_currentUnitProduction.Params.Id);
        public int PlanetUnitCount => UserPlanetHelper.GetUnitCountOnPlanet(UnitId);

        #endregion
        
        public event Action ValuesUpdated = () => { };

        private void UpdateValues()
        {
            ValuesUpdated();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            
            // The subscription made here is released in OnDeactivated, so ticks stop reaching
            // UpdateValues once the state is inactive; the two calls must stay paired.
            GameClient.Instance.DiscreteUpdateResourcesSystem.Subscribe(UpdateValues);
            
            UnitParams = GameParams.Instance.GetUnitParams(ViewParams.Value);
            
            _currentUnitProduction = Model.UserPlanet.UnitProductionBuildings.GetUnitInProduction(UnitId);
        }
        
        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            GameClient.Instance.DiscreteUpdateResourcesSystem.Unsubscribe(UpdateValues);
        }
        
        public override void EnterState()
        {
            _currentUnitProduction = Model.UserPlanet.UnitProductionBuildings.GetUnitInProduction(UnitId);
            ValuesUpdated();
        }

        /// <summary>
        /// Per-resource cost of the whole running order; for example, 50 metal per unit and a count
        /// of 4 gives 200 metal.
        /// </summary>
        public Resources RequiredResources => 
            new Resources
            {
                Polymer = UnitParams.Resources.Polymer * _currentUnitProduction.Count,
                Metal = UnitParams.Resources.Metal * _currentUnitProduction.Count,
                AM = UnitParams.Resources.AM * _currentUnitProduction.Count
            };

        public override void EnterSubstate(ShipyardSubstate substate)
        {
            OnSubstateEntered(substate);
        }

        public void SpeedupProduction(Transform effectTarget)
        {
            // The same production entry is passed as both of the first two arguments.
            ShowUIScreen.ShowSpeedUpScreen(_currentUnitProduction, _currentUnitProduction, effectTarget);
        }
        
        /// <summary>
        /// Exceptions raised while building or showing the confirmation are logged silently rather
        /// than passed on to the caller.
        /// </summary>
        public void CancelProduction()
        {
            try
            {
                CancelCurrentProduction();
            }
            catch (Exception e)
            {
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.Excp, "NFleetProgressStateView.OnCancelClick", e.ToString());
            }
        }
        
        private void CancelCurrentProduction()
        {
            // The message embeds GameParams.Instance.RefundUnitProduction formatted as a
            // percentage.
            var parameters = new YesNoDialogParameters(string.Empty, 
                NLocaleSystem.GetFormattedString("N_Fleet_MSG_CancelConstruction", NLocaleSystem.ToPercentageString(GameParams.Instance.RefundUnitProduction)),
                NLocaleSystem.GetString("Common_YesBtn"), NLocaleSystem.GetString("Common_NoBtn"));
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, parameters, result =>
            {
                YesNoDialogResult yesNoResult = (YesNoDialogResult)result;
                // Only a yes answer queues the cancel command for UnitId; any other result leaves
                // production running.
                if (yesNoResult.YesClicked)
                {
                    GameClient.Instance.Commander.EnqueueCommand(new CancelUnitProductionCmd()
                    {
                        EntityId = UnitId
                    });
                }
            }, new TimelineDialogHideAwaiter(_currentUnitProduction));
        }
        
        public void RequestShowTooltip(GameObject target)
        {
            OnShowTooltip(BuildVolume, ProductionQueue, target);
        }
    }
}
