/*
 * A notice that the given user joined the corporation; it adds no data beyond
 * CorporationUserNoticeBase.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
	[MessagePackObject]
	public sealed class MemberJoinedTheCorporationNotice : CorporationUserNoticeBase
	{
		public MemberJoinedTheCorporationNotice()
		{
		}

		public MemberJoinedTheCorporationNotice(int userId, String userName) : base(userId, userName)
		{
		}
	}
}
