/*
 * Provides the data and events for one timeline entry, reading everything from the
 * SpecializationTimelineInfo in its params. It subscribes to the client's discrete time and
 * progress update systems. Each time tick either forwards a time-changed event or, the first time
 * the timeline is found complete, latches completion, raises the completed event and, for
 * applicable timelines, chains an automatic apply. That apply reports research, production or
 * repair. Once completion is latched, progress reads 1 and remaining time reads zero. A free click
 * queues a speed-up command and raises completed right away.
 */
using System;
using Client;
using Client.Extensions;
using Client.Monitors;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
	// Содержит данные, необходимые во вью параметрах для BuildingTimelineView
	public class BuildingTimelineViewParams : ViewParamsBase
	{
		public BuildingTimelineViewParams(BuildingUIHelper.SpecializationTimelineInfo info)
		{
			Info = info;
		}


		public BuildingUIHelper.SpecializationTimelineInfo Info;
	}

    // ViewModel для timeline в модуле "Активные процессы"
    public class BuildingTimelineViewModel : ViewModelBase<BuildingTimelineViewParams, GameEventsMonitor>
    {
        /// <summary>
        /// Latched completion. It is set from the timeline's state on activation and set to true by
        /// TimeChanged.
        /// </summary>
        private bool _timelineHasBeenCompleted;

        public event Action OnTimelineTimeChanged;
        public event Action OnTimelineProgressChanged;
        public event Action OnTimelineCompleted;

        public event Action OnProductionApplied;
        public event Action OnResearchApplied;
        public event Action OnRepairApplied;

        public BuildingUIHelper.ProcessType ProcessType { get => ViewParams.Info.ProcessType; }
        public bool IsBoostSlot { get => ViewParams.Info.IsBoostSlot; }

        public TimelineEntity Timeline { get { return ViewParams.Info.ActionEntity; } }
        /// <summary>
        /// After completion, progress is pinned to 1.0 whatever the timeline itself reports.
        /// </summary>
        public float Progress { get { return HasTimelineBeenCompleted ? 1.0f : Timeline.Progress; } }
        public TimeSpan RemainingTime { get { return HasTimelineBeenCompleted ? TimeSpan.Zero : Timeline.RemainingTime; } }

        public string ProcessName { get { return ViewParams.Info.ProcessName; } }
        public IconAndAtlas ProcessIcon { get { return ViewParams.Info.ProcessIcon; } }

        public bool HasTimelineBeenCompleted
        {
            get
            {
                // True if completion has been latched or the timeline already reports itself
                // complete.
                return _timelineHasBeenCompleted || Timeline.IsComplete();
            }
        }


        // на нажатие
        public void Clicked()
        {
            // Does nothing when the info carries no click callback.
            ViewParams.Info.Clicked?.Invoke();
        }

        public void OnFreeButtonClick()
        {
            // The speed-up kind sent is the name of the timeline's own SpeedUpType.
            var type = Timeline.SpeedUpType.ToString();
            var cmd = new SpeedUpCmd { TimelineProcessId = Timeline.TimelineId, TypeSpeedUp = type };
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.RollbackChanges);

            // Completion is raised right after queueing, without waiting for the command result,
            // so the view refreshes its state at once.
            OnTimelineCompleted?.Invoke();
        }

        #region Overrides

        protected override void OnActivated()
        {
            // Captures completion on activation. An already finished timeline then raises no
            // completion event and schedules no auto-apply on the next tick.
            _timelineHasBeenCompleted = Timeline.IsComplete();
        }

        protected override void OnDeactivated()
        {
        }

        protected override void Subscribe()
        {
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(TimeChanged);
            GameClient.Instance.DiscreteUpdateTimelineProgressSystem.Subscribe(ProgressChanged);
        }

        protected override void Unsubscribe()
        {
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(TimeChanged);
            GameClient.Instance.DiscreteUpdateTimelineProgressSystem.Unsubscribe(ProgressChanged);
        }

        #endregion

        #region Events

        private void ProgressChanged()
        {
            // Progress events stop once completion has been latched.
            if (_timelineHasBeenCompleted)
                return;

            OnTimelineProgressChanged.NullCheckInvoke();
        }

        private void TimeChanged()
        {
            if (Timeline.IsComplete())
            {
                // The latch makes the completed event and the auto-apply happen once per
                // activation, even though later ticks still see a complete timeline.
                if (!_timelineHasBeenCompleted)
                {
                    _timelineHasBeenCompleted = true;

                    OnTimelineCompleted.NullCheckInvoke();

                    if (Timeline is IApplicableEntity)
                    {
                        // Only timelines that are IApplicableEntity get AutoApply chained as a
                        // continuation.
                        Timeline.ContinueWith(AutoApply);
                    }
                }
            }
            else
            {
                OnTimelineTimeChanged.NullCheckInvoke();
            }
        }

        private void AutoApply(ITimelineProcess process)
        {
            // Nothing is applied if the view model is no longer active when the continuation runs.
            if (!IsActive)
                return;

            var applicable = process as IApplicableEntity;
            if (applicable == null)
                return;

            // Applies completed processes of this applicable type through the helper, then raises
            // the matching effect event. Other applicable types raise nothing.
            BuildingUIHelper.ApplyCompletedProcesses(applicable.ApplicableType);

            switch ((applicable.ApplicableType))
            {
                case ApplicableEntityType.Research:
                    OnResearchApplied.NullCheckInvoke();
                    break;
                case ApplicableEntityType.UnitProduction:
                case ApplicableEntityType.ProduceTechAssetUnits:
                    OnProductionApplied.NullCheckInvoke();
                    break;
                case ApplicableEntityType.UnitRepair:
                    OnRepairApplied.NullCheckInvoke();
                    break;
            }
        }
        #endregion
    }
}
