/*
 * Derives display values for one promo offer from the model in the view parameters. Credit, bonus,
 * profit, banner, timing and cost fields pass through, and the item count is split into a preview
 * count and a "more" count.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens;
using UI.NScreens.NPromoScreen;
using UI.NScreens.ShipyardScreen.States;
using SA.ExtensionMethods;

using UnityEngine;

namespace UI.NScreens {
	public class PromoOfferWidgetViewModel : ViewModelBase<ViewParams<NPromoOffersScreenOfferModel>> {
		const int MoreItemsOffset = 5;
		const int MaxPreviewItemsCount = 10;
		
		public int ItemsCount {
			get { return Model.PromoItemsWithoutCredits.Count; }
		}

		public int MoreItemsCount {
			// For example, 12 non-credit items give MoreItemsCount 7 and PreviewItemsCount 10,
			// while 4 items give 0 and 4, so ShowMoreItems is false.
			get { return Mathf.Max(0, ItemsCount - MoreItemsOffset); }
		}

		public int PreviewItemsCount {
			get { return Mathf.Min(ItemsCount, MaxPreviewItemsCount); }
		}

		public bool ShowMoreItems {
			get { return MoreItemsCount > 0; }
		}

		public uint MainCredits {
			get { return Model.UserPromo.Credits; }
		}

		public uint BonusCredits {
			get { return Model.UserPromo.BonusCredits; }
		}

		public string Cost{
			// A null or empty cost is shown as "-".
			get { return string.IsNullOrEmpty(Model.Cost) ? "-" : Model.Cost; }
		}

		public string BannerPath{
			get { return Model.UserPromo.BannerPath; }
		}

		public uint Profit {
			get { return Model.UserPromo.Profit; }
		}

		public long LastShownDate{
			get { return Model.UserPromo.LastShownDate; }
		}

		public long Duration {
			get { return Model.UserPromo.PromoDurationS; }
		}

		public NPromoOffersScreenOfferModel Model{
			get { return ViewParams.Value; }
		}

		public NPromoOffersScreenOfferItemModel GetItem(int index)
		{
			return Model.PromoItemsWithoutCredits.Get(index);
		}
	}
}
