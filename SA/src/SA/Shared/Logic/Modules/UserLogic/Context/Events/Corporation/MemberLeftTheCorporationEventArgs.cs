/*
 * Event arguments for a member leaving a corporation. They add the removal reason to the base user
 * id and name, set once at construction.
 */
using SA.Shared.Logic.Modules.World.Corporations;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
	public class MemberLeftTheCorporationEventArgs : BasicUserInfoEventArgsBase
	{
		public MemberLeftTheCorporationEventArgs(int userId, string userName, CorporationMemberRemovalReason reason)
			: base(userId, userName)
		{
			Reason = reason;
		}

		public CorporationMemberRemovalReason Reason { get; private set; }
	}
}
