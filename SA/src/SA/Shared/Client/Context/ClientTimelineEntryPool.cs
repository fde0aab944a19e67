/*
 * Allocates a new entry on every Take; Release only sanitizes the entry and keeps nothing for
 * reuse.
 */
using SA.Shared.Logic.Modules.UserLogic.Timelines;

namespace SA.Shared.Client.Context
{
	public sealed class ClientTimelineEntryPool : IUserTimelineEntryPool
	{
		public UserTimelineEntry Take()
		{
			return new UserTimelineEntry();
		}

		public void Release(UserTimelineEntry entry)
		{
			entry.Sanitize();
		}
	}
}
