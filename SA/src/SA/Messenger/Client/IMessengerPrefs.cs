/*
 * Declares date-times stored under a Guid, with get, set and reset, plus an int ProfileId.
 */
using System;

namespace SA.Messenger.Client
{
	public interface IMessengerPrefs
	{
		int ProfileId { get; }
		DateTime GetDateTime(Guid guid);
		void SetDateTime(Guid guid, DateTime dateTime);
		void ResetDateTime(Guid guid);
	}
}
