/*
 * List item for the wrap content bridge: Activate keeps the item model and passes it to its
 * CommonItemWidget, and the parent list argument goes unused.
 */
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UnityEngine;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreenOfferItem : MonoBehaviour, NWrapContentBridge.IListItem<NPromoOffersScreenOfferItemModel
		, NPromoOffersScreenFullList>
	{
		[SerializeField] private CommonItemWidget _itemWidget;

		NPromoOffersScreenOfferItemModel _model;

		public void Activate(NPromoOffersScreenOfferItemModel source, NPromoOffersScreenFullList parent)
		{
			_model = source;
			_itemWidget.Setup(_model);
		}
	}
}
