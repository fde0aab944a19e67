/*
 * Exposes one building timeline to the label view, answers state questions from it, and turns
 * global timeline ticks and model apply notifications into view events. A time tick checks
 * completion first; the first completed tick per activation raises completion, and progress ticks
 * are dropped from then on. Clicking a completed, unapplied timeline applies completed processes
 * of that type and raises an apply-sent event for the type; any other click goes to the info's
 * callback. A free-button click enqueues a speed-up command and raises completion at once.
 */
using System;
using System.Collections.Generic;
using Client.Extensions;
using Client.Monitors;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Utilities;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelineViewModel : ViewModelBase<
        LocalModeTimelineViewParams,
        GameEventsMonitor>
    {
        public LocalModeTimelineViewModel()
        {
        }

        public event Action OnTimelineTimeChanged;
        public event Action OnTimelineProgressChanged;
        public event Action OnTimelineCompleted;
        public event Action OnProductionApplySent;
        public event Action OnResearchApplySent;
        public event Action OnRepairApplySent;

        public event Action OnProcessApplied;

        public BuildingUIHelper.ProcessType ProcessType
        {
            get
            {
                return ViewParams.Info.ProcessType;
            }
        }

        public TimelineEntity Timeline
        {
            get
            {
                return ViewParams.Info.ActionEntity;
            }
        }

        /// <summary>
        /// The cached flag, set on activation or on the first completed tick, short-circuits the
        /// timeline query.
        /// </summary>
        public bool HasTimelineBeenCompleted
        {
            get
            {
                return _timelineHasBeenCompleted || Timeline.IsComplete();
            }
        }

        /// <summary>
        /// Idle means finished with nothing left to apply; a timeline that is not an
        /// IApplicableEntity counts as idle as soon as it completes.
        /// </summary>
        public bool IsIdle
        {
            get
            {
                return HasTimelineBeenCompleted && !IsApplicable;
            }
        }

        public bool IsBoostSlot
        {
            get
            {
                return ViewParams.Info.IsBoostSlot;
            }
        }

        /// <summary>
        /// Reported as zero once completed, instead of asking the timeline.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                return HasTimelineBeenCompleted
                    ? new TimeSpan(0)
                    : Timeline.RemainingTime;
            }
        }

        public IconAndAtlas ApplicableProcessIcon
        {
            get
            {
                return ViewParams.Info.ApplicableProcessIcon;                
            }
        }

        /// <summary>
        /// Fixed at 1 once completed, so the bar shows full.
        /// </summary>
        public float Progress
        {
            get
            {
                return HasTimelineBeenCompleted
                    ? 1
                    : Timeline.Progress;
            }
        }

        public IconAndAtlas ProcessIcon
        {
            get
            {
                return ViewParams.Info.ProcessIcon;                
            }
        }

        public string ProcessName
        {
            get
            {
                return ViewParams.Info.ProcessName;
            }
        }

        private bool IsApplicable
        {
            get
            {
                return Timeline is IApplicableEntity applicable && !applicable.IsApplied;
            }
        }

        /// <summary>
        /// Only a completed, not-yet-applied applicable timeline is applied here, with ContinueWith
        /// handing the process to AutoApply. Anything else, including a running timeline, goes to
        /// the info's Clicked callback, which is skipped when null.
        /// </summary>
        public void Clicked()
        {
            if (Timeline.IsComplete()
                && Timeline is IApplicableEntity applicable
                && !applicable.IsApplied)
            {
                Timeline.ContinueWith(AutoApply);
                return;
            }

            ViewParams.Info.Clicked?.Invoke();
        }

        public void OnFreeButtonClick()
        {
            // The command carries the timeline's own id and speed-up type name.
            var sufsType = Timeline.SpeedUpType.ToString();

            GameClient.Instance.Commander.EnqueueCommand(new SpeedUpCmd()
            { 
                TimelineProcessId = Timeline.TimelineId, 
                TypeSpeedUp = sufsType
            });
            
            // Raises completion without waiting for the timeline to report it.
            // _timelineHasBeenCompleted stays false, so a later completed tick raises completion
            // again.
            OnTimelineCompleted?.Invoke();
        }

        protected override void OnActivated()
        {
            // Starts from the timeline's current state, so a timeline already complete at
            // activation raises no completion event.
            _timelineHasBeenCompleted = Timeline.IsComplete();
        }

        protected override void OnDeactivated()
        {
        }

        protected override void Subscribe()
        {
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(TimeChanged);
            GameClient.Instance.DiscreteUpdateTimelineProgressSystem.Subscribe(ProgressChanged);

            Model.OnResearchApplied += ResearchApplied;
            Model.OnUnitProductionApplied += UnitProductionApplied;
            Model.OnTwcRepairWorkshopReviveApplied += RepairApplied;
        }

        protected override void Unsubscribe()
        {
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(TimeChanged);
            GameClient.Instance.DiscreteUpdateTimelineProgressSystem.Unsubscribe(ProgressChanged);

            Model.OnResearchApplied -= ResearchApplied;
            Model.OnUnitProductionApplied -= UnitProductionApplied;
            Model.OnTwcRepairWorkshopReviveApplied -= RepairApplied;
        }

        /// <summary>
        /// Latches completion for the current activation; OnActivated resets it.
        /// </summary>
        private bool _timelineHasBeenCompleted;

        private void ProgressChanged()
        {
            // Drops progress events after completion, when Progress already reads 1.
            if (_timelineHasBeenCompleted)
                return;
            
            OnTimelineProgressChanged.NullCheckInvoke();
        }

        private void TimeChanged()
        {
            // Completion is detected on time ticks only; the tick that first sees it raises
            // completion instead of a time change.
            if (Timeline.IsComplete())
            {
                if (!_timelineHasBeenCompleted)
                {
                    _timelineHasBeenCompleted = true;
                    OnTimelineCompleted.NullCheckInvoke();
                }

                return;
            }

            OnTimelineTimeChanged.NullCheckInvoke();
        }

        private void AutoApply(ITimelineProcess process)
        {
            // Does nothing if the view model was deactivated before the continuation ran.
            if (!IsActive)
                return;

            if (process is IApplicableEntity applicable)
            {                
                // Applies completed processes of the same applicable type, then clears the slot's
                // entity.
                BuildingUIHelper.ApplyCompletedProcesses(applicable.ApplicableType);

                ViewParams.Info.ActionEntity = null;

                // Research, unit or trader production, and unit repair each raise their own event;
                // other types raise none.
                switch (applicable.ApplicableType)
                {
                    case ApplicableEntityType.Research: OnResearchApplySent.NullCheckInvoke(); break;
                    case ApplicableEntityType.UnitProduction:
                    case ApplicableEntityType.TraderProduction: OnProductionApplySent.NullCheckInvoke(); break;
                    case ApplicableEntityType.UnitRepair: OnRepairApplySent.NullCheckInvoke(); break;
                }
            }
        }

        /// <summary>
        /// These handlers fire for any applied repair, production or research, without checking
        /// that it belongs to this timeline.
        /// </summary>
        private void RepairApplied(IList<UnitRepair> appliedRepairs)
        {
            OnProcessApplied.NullCheckInvoke();
        }

        private void UnitProductionApplied(IList<UnitProduction> appliedProductions)
        {
            OnProcessApplied.NullCheckInvoke();
        }

        private void ResearchApplied(User user, IList<Research> appliedResearches)
        {
            OnProcessApplied.NullCheckInvoke();
        }
    }
}
