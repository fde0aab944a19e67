/*
 * Keeps the list of timeline infos for one building. On subscribe it configures the building
 * monitor with the building id and specialization; on activation it builds the list. It rebuilds
 * the list and raises OnTimelinesChanged when a specialization or construction timeline changes
 * status or a relevant buff finishes.
 */
using System;
using System.Collections.Generic;
using Client.Monitors;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Utilities;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelinesViewModel : ViewModelBase < 
        LocalModeTimelinesViewParams,
        BuildingEventsMonitor >

    {
        public LocalModeTimelinesViewModel()
        {
        }

        public event Action OnTimelinesChanged;

        /// <summary>
        /// Null until the first Refresh; HasActiveTimelinesOrProcessSlots treats null as empty.
        /// </summary>
        public List<BuildingUIHelper.SpecializationTimelineInfo> Timelines;

        public bool HasActiveTimelinesOrProcessSlots
        {
            get
            {
                return Timelines != null && Timelines.Count > 0;
            }
        }

        protected override void OnActivated()
        {
            Refresh();
        }

        protected override void OnDeactivated()
        {
        }

        protected override void Subscribe()
        {
            // The monitor is configured with this building before its events are hooked.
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

        private void Refresh()
        {
            Timelines = BuildingUIHelper.GetTimelinesForBuilding(
                ViewParams.Specialization,
                ViewParams.BuildingId,
                Model.User,
                Model.UserPlanet,
                false);
        }

        private void TimelineStatusChanged()
        {
            Refresh();
            OnTimelinesChanged.SafeInvoke();
        }

        private void BuffDone(Buff buff)
        {
            // Unrelated buffs are ignored, so the list is rebuilt only for buffs that matter to
            // this specialization.
            if (BuildingUIHelper.IsFinishedBuffRelevant(ViewParams.Specialization, buff))
            {
                Refresh();
                OnTimelinesChanged.SafeInvoke();
            }
        }
    }
}
