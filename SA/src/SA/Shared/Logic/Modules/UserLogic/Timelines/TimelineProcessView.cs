/*
 * Concrete read-only view over a user timeline, built either from a bare timeline or from an entry
 * that it then follows; it counts as complete once the time is over and does nothing extra on
 * completion.
 */
using SA.Shared.Logic.Modules.Timelines;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
	public sealed class TimelineProcessView : TimelineEntityBase
	{
		public TimelineProcessView(IUserTimelineController timelineController, Timeline<UserTimelineId> timeline) : base(timelineController)
		{
			this.SetTimelineProcess(timeline);
		}

		public TimelineProcessView(IUserTimelineController timelineController, UserTimelineEntry timelineEntry) : base(timelineController)
		{
			this.SetTimelineProcess(timelineEntry);
		}

		public override bool IsComplete => this.Timeline.IsTimeOver;

		protected override void ActionDone()
		{
		}
	}
}
