/*
 * Opens the promo screen with the header's resource panel and home button hidden, and carries the
 * promo id of the offer to center on.
 */
using UI.NScreens.NLocalMapScreen;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoScreenParameters : BaseScreenParameters
	{
		public NPromoScreenParameters(string promoId)
		{
			HeaderParameters.resPanelState = NStandalones.HeaderStandaloneWidget.ResourcePanelState.None;
			HeaderParameters.homeButtonState = NStandalones.HeaderStandaloneWidget.HomeButtonState.None;
            PromoId = promoId;
		}

		public string PromoId { get; private set; }
	}
}
