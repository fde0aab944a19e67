
/*
 * Declares two corporation event argument types that add no fields of their own and pass the user
 * id and name straight to their shared base constructor.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
	public class CorporationRequestCanceledEventArgs : BasicUserInfoEventArgsBase
	{
		public CorporationRequestCanceledEventArgs(int userId, string userName) : base(userId, userName) { }
	}

	public class MemberJoinedTheCorporationEventArgs : BasicUserInfoEventArgsBase
	{
		public MemberJoinedTheCorporationEventArgs(int userId, string userName) : base(userId, userName) { }
	}
}
