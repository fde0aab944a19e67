/*
 * Extends a Guid-keyed timeline controller with a job start that takes a duration and a rally
 * process and returns a VoidResult.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public interface IRallyTimelineController : ITimelineController<Guid>
	{
		VoidResult StartTimelineProcessJob(TimeSpan duration, RallyTimelineProcess rallyTimelineProcess);
	}
}
