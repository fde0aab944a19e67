/*
 * Parameters for the promo reward sub-screen, holding the offer model that is set once in the
 * constructor and read-only afterwards.
 */
using QUATELOR.Screens;
using UI.NScreens.NPromoScreen;

namespace UI.NScreens
{
    public class PromoRewardSubScreenParameters : SubwindowScreenParameters
    {
        public PromoRewardSubScreenParameters(NPromoOffersScreenOfferModel model)
        {
            Model = model;
        }

        public NPromoOffersScreenOfferModel Model { get; private set; }
    }
}
