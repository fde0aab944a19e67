/*
 * Handles promo notices on the client: a bought promo is logged and added to the user's inventory
 * before the shared base handling, while a promo update is only logged and passed on.
 */
using Client.Base;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Transferable.Notices;
using UnityEngine;

namespace Client.Helpers
{
	public class ClientPromoNoticeHandler : PromoNoticeHandler
	{
		public ClientPromoNoticeHandler(User user) : base(user) { }

		public override void Apply(PromoBoughtNotice notice)
		{
            Debug.LogWarning("ApplyPromoItem " + notice.Bought);
			GameClient.Instance.User.Inventory.ApplyPromoItem(notice.Bought, string.Empty);
			base.Apply(notice);
		}

		public override void Apply(PromosUpdatedNotice notice)
		{
			Debug.Log("update promo");
			base.Apply(notice);
		}
	}
}
