/*
 * Base for entities whose progress runs on a user timeline. It keeps a completion flag, restored
 * from TimelineEntityInfo on reload, and wraps controller calls that start, reload, stop and
 * instantly complete the timeline process behind it. The controller gets OnTimelineComplete as its
 * callback, which sets the flag before passing on to the base handler.
 */
using System;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
    public abstract class TimelineEntity : TimelineEntityBase
    {
        private bool _isComplete;

        protected abstract TimelineCompletionType CompletionType { get; }

        protected TimelineEntity(IUserTimelineController timelineController,
            TimelineEntityInfo timelineEntityInfo = null) : base(timelineController)
        {
            if (timelineEntityInfo != null)
            {
                _isComplete = timelineEntityInfo.IsComplete;
            }
        }

        public override bool IsComplete => _isComplete;

        /// <summary>
        /// Defaults to the runtime type name; it is passed to the controller as the timeline's
        /// name.
        /// </summary>
        public virtual string TimelineName => GetType().Name;

        public bool WasCompletedInstantly { get; private set; }

        /// <summary>
        /// True when the actual stop time is earlier than the one first scheduled.
        /// </summary>
        public bool WasSpedUp => StopTime < OriginalStopTime;

        /// <summary>
        /// A completed entity needs no process, so loading stops there. Otherwise process info is
        /// required; if the controller fails to create the process, the entity is left without a
        /// timeline process.
        /// </summary>
        public void Load(TimelineProcessInfo timelineProcessInfo)
        {
            if (IsComplete)
            {
                return;
            }

            if (timelineProcessInfo == null)
            {
                throw new ArgumentNullException(nameof(timelineProcessInfo));
            }

            var timelineCreationResult = TimelineController.LoadTimelineProcess(timelineProcessInfo,
                OnTimelineComplete, CompletionType);

            if (timelineCreationResult.Success)
            {
                SetTimelineProcess(timelineCreationResult.Data);
            }
        }

        /// <summary>
        /// Clears the completion flag before asking the controller for a new process of the given
        /// length and speed-up type.
        /// </summary>
        public void Start(TimeSpan duration, SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.None)
        {
            _isComplete = false;

            var timelineCreationResult = TimelineController.StartTimelineProcess(duration, OnTimelineComplete,
                CompletionType, TimelineName, speedUpType);

            if (timelineCreationResult.Success)
            {
                SetTimelineProcess(timelineCreationResult.Data);
            }
        }

        public void Stop()
        {
            if (Timeline.IsInited)
            {
                TimelineController.StopTimelineProcess(Timeline.Id.TimelineId);
            }
        }

        /// <summary>
        /// The flag is set first. With a timeline the controller completes it; without one,
        /// OnTimelineComplete is called directly, so an entity that was never started can still
        /// complete.
        /// </summary>
        public virtual void InstantComplete()
        {
            WasCompletedInstantly = true;

            if (Timeline.IsInited)
            {
                TimelineController.InstantCompleteTimelineProcess(Timeline.Id.TimelineId);
            }
            else
            {
                OnTimelineComplete();
            }
        }

        protected override void OnTimelineComplete()
        {
            _isComplete = true;
            base.OnTimelineComplete();
        }
    }
}
