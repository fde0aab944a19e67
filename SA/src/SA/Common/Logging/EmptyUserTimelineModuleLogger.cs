/*
 * Implements the timeline module logger by ignoring every call. The single shared Instance stands
 * in wherever no real logger is supplied. Begin and Load drop their callback without ever calling
 * it.
 */
using System;

namespace SA.Common.Logging
{
	/// <summary>
	/// Logs nothing; used when a timelines module is given no logger.
	/// </summary>
	public sealed class EmptyUserTimelineModuleLogger : IUserTimelineModuleLogger
	{
		/// <summary>
		/// The constructor is private, so this is the only instance.
		/// </summary>
		public static readonly EmptyUserTimelineModuleLogger Instance = new EmptyUserTimelineModuleLogger();

		private EmptyUserTimelineModuleLogger()
		{
		}

		public void Begin(int userId, int timelineId, Action callback) { }
		public void Load(int userId, int timelineId, Action callback) { }
		public void Add(int userId, int timelineId) { }
		public void SpeedUp(int userId, int timelineId) { }
		public void InstantComplete(int userId, int timelineId) { }
		public void Complete(int userId, int timelineId) { }
		public void ForceEnd(int userId, int timelineId) { }
		public void Remove(int userId, int timelineId) { }
		public void Reset(int userId, int timelineId) { }
	}
}
