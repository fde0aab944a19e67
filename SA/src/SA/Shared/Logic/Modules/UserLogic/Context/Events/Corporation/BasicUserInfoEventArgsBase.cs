/*
 * Base event arguments holding a user id and a possibly null user name, both set only in the
 * constructor.
 */
using System;
using JetBrains.Annotations;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
	public abstract class BasicUserInfoEventArgsBase : EventArgs
	{
		protected BasicUserInfoEventArgsBase(int userId, [CanBeNull] string userName)
		{
			UserId = userId;
			UserName = userName;
		}

		public int UserId { get; private set; }

		[CanBeNull]
		public string UserName { get; private set; }
	}
}
