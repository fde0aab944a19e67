/*
 * Speeds up one of the user's timeline processes, chosen by process id, using a speed-up type
 * given as a string. Validate asks the timelines module CanSpeedUp and wraps any error as a
 * validation failure. Execute runs the base RemoteFirstCommand step and then
 * SpeedUpTimelineProcess. A missing timeline counts as a warning.
 */
using SA.Common;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
	[MessagePackObject]
	public sealed class SpeedUpCmd : RemoteFirstCommand
	{
		[Key(0)]
		public int TimelineProcessId { get; set; }

		[Key(1)]
		public string TypeSpeedUp { get; set; }

		public override VoidResult Execute(Modules.UserLogic.User user)
		{
			var originalResult = base.Execute(user);
			// Any code other than None from the base step stops execution before the timeline is
			// touched.
			if (originalResult.ErrorCode != ErrorCode.None)
			{
				return originalResult;
			}

			var deltaResult = user.Timelines.SpeedUpTimelineProcess(TimelineProcessId, TypeSpeedUp);

			return deltaResult;
		}

		public override VoidResult Validate(Modules.UserLogic.User user)
		{
            ErrorCode ec = user.Timelines.CanSpeedUp(TimelineProcessId, TypeSpeedUp);
            if (ec != ErrorCode.None)
            {
                return VoidResult.CreateFailedValidation(ec);
            }
            
			return ec;
		}

        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var originalCheck = base.IsErrorCodeWarning(originalCode);

            if (!originalCheck)
            {
                return originalCode == ErrorCode.Timeline_Null;
            }
            return true;
        }


		public override bool CanRejectForSync(Modules.UserLogic.User user)
		{
			var process = user.Timelines.FindTimelineProcess(TimelineProcessId);
			// Allows rejecting for sync when the process is gone or has at most two seconds left:
			// 1.5 s remaining gives true, 3 s gives false.
			return ((process == null) || (process.Timeline.RemainingTime.TotalSeconds <= 2));
		}
	}
}
