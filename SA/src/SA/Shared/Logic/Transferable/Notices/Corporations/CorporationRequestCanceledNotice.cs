/*
 * A notice that the given user's corporation request was canceled; it adds nothing beyond
 * CorporationUserNoticeBase.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
	[MessagePackObject]
	public sealed class CorporationRequestCanceledNotice : CorporationUserNoticeBase
	{
		public CorporationRequestCanceledNotice()
		{
		}

		public CorporationRequestCanceledNotice(int userId, String userName) : base(userId, userName)
		{
		}
	}
}
