/*
 * Declares a logger for a user's timeline events, with each call keyed by a user id and a timeline
 * id.
 */
using System;

namespace SA.Common.Logging
{
	public interface IUserTimelineModuleLogger
	{
		/// <summary>
		/// Only Begin and Load take an Action callback; the other seven calls return nothing and
		/// take no callback.
		/// </summary>
		void Begin(int userId, int timelineId, Action callback);
		void Load(int userId, int timelineId, Action callback);
		void Add(int userId, int timelineId);
		void SpeedUp(int userId, int timelineId);
		void InstantComplete(int userId, int timelineId);
		void Complete(int userId, int timelineId);
		void ForceEnd(int userId, int timelineId);
		void Remove(int userId, int timelineId);
		void Reset(int userId, int timelineId);
	}
}
