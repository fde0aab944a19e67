/*
 * Keeps the list of timeline entries for one building's active-process module and tells the view
 * when to rebuild that list or toggle the second-line offer button. Subscribe points the model at
 * the building and specialization and hooks its events. The list is rebuilt on activation, on a
 * specialization or construction timeline status change, and on a finished buff that matters for
 * the specialization. It also queues speed-up commands for an entry by index and sends the offer
 * click to the free-slot check for unit factories or the tech developer.
 */
#region

using System;
using System.Collections.Generic;
using Client;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NLocalMapScreen;
using Client.Helpers;

#endregion

namespace UI.NScreens.NLocalMapScreen
{
    // Содержит данные, необходимые во вью параметрах для BuildingTimelinesView
    public class BuildingTimelinesViewParams : ViewParamsBase
    {
        public BuildingTimelinesViewParams(string buildingId, SpecializationType specialization)
        {
            BuildingId = buildingId;
            Specialization = specialization;
        }

        public string BuildingId;
        public SpecializationType Specialization;
    }

    // ViewModel для модуля "Активные процессы" здания
    public class BuildingTimelinesViewModel : ViewModelBase<BuildingTimelinesViewParams, BuildingEventsMonitor>
    {
        /// <summary>
        /// Null until the first Refresh. Each refresh replaces the list with a new one from the
        /// helper, and that result may be null.
        /// </summary>
        public List<BuildingUIHelper.SpecializationTimelineInfo> Timelines;

        public bool HasActiveTimelinesOrProcessSlots
        {
            // False for a null list as well as an empty one.
            get { return Timelines != null && Timelines.Count > 0; }
        }

        public event Action OnTimelinesChanged;
        public event Action OnShowOfferButton;
        public event Action OnHideOfferButton;

        #region Overrides

        protected override void OnActivated()
        {
            Refresh();
        }

        protected override void OnDeactivated()
        {
        }

        protected override void Subscribe()
        {
            // The model is set up with this building and specialization before its events are
            // hooked.
            Model.Setup(ViewParams.BuildingId, ViewParams.Specialization);
            Model.OnSpecializationTimelineStatusChanged += TimelineStatusChanged;
            Model.OnConstructionTimelineStatusChanged += TimelineStatusChanged;
            Model.OnBuffDone += BuffDone;
        }

        protected override void Unsubscribe()
        {
            Model.OnSpecializationTimelineStatusChanged -= TimelineStatusChanged;
            Model.OnConstructionTimelineStatusChanged -= TimelineStatusChanged;
            Model.OnBuffDone -= BuffDone;
        }

        #endregion

        #region Private Functions

        private void Refresh()
        {
            // The final true argument is passed on to the helper as it stands.
            Timelines = BuildingUIHelper.GetTimelinesForBuilding(ViewParams.Specialization, ViewParams.BuildingId, Model.User, Model.UserPlanet, true);

            if (Timelines != null)
            {
                // The offer shows only for exactly one entry that is neither Idle nor
                // Construction. A single Research entry shows it. Two entries, or a single
                // Construction entry, hide it. A null list fires neither event, so the button
                // keeps its last state.
                if (Timelines.Count == 1 && Timelines[0].ProcessType != BuildingUIHelper.ProcessType.Idle && Timelines[0].ProcessType != BuildingUIHelper.ProcessType.Construction)
                {
                    OnShowOfferButton?.Invoke();
                }
                else
                {
                    OnHideOfferButton?.Invoke();
                }
            }
        }

        public void OnFreeButtonClick(int indexTimeLine)
        {
            // indexTimeLine must be a valid index into the current Timelines list; the timeline's
            // own speed-up type is sent as the speed-up kind.
            var type = Timelines[indexTimeLine].ActionEntity.SpeedUpType.ToString();
            var cmd = new SpeedUpCmd {TimelineProcessId = Timelines[indexTimeLine].ActionEntity.TimelineId, TypeSpeedUp = type};
            // If the command fails, the client rolls back its changes.
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.RollbackChanges);
        }

        public void OnClickButtonOfferActivateSecondLine()
        {
            // The building is looked up fresh by id from the current user planet. Specializations
            // other than the three listed do nothing.
            var building = GameClient.Instance.PlanetProvider.UserPlanet.GetBuilding(ViewParams.BuildingId);

            switch (building.Params.Specialization)
            {
                case SpecializationType.UnitsFactory:
                case SpecializationType.CrateUnitsFactory:
                    // Both factory types pass their own specialization to the check.
                    UserPlanetHelper.CheckIfUnitManufacturerIsFree(building.Params.Specialization);
                    break;
                case SpecializationType.TechDeveloper:
                    UserPlanetHelper.CheckIfTechDeveloperIsFree();
                    break;
            }
        }

        #endregion

        #region Events

        private void TimelineStatusChanged()
        {
            // Refreshing before notifying means listeners read the rebuilt list.
            Refresh();
            OnTimelinesChanged.SafeInvoke();
        }

        private void BuffDone(Buff buff)
        {
            // Finished buffs that the helper judges irrelevant to this specialization are ignored.
            if (BuildingUIHelper.IsFinishedBuffRelevant(ViewParams.Specialization, buff))
            {
                Refresh();
                OnTimelinesChanged.SafeInvoke();
            }
        }
        #endregion
    }
}
