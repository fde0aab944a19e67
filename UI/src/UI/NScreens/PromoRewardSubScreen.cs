/*
 * Sub-screen of type PromoReward whose parameters carry a promo offer model; when hiding starts it
 * runs the base hide first and then tells its view to hide.
 */
using QUATELOR.Screens;
using UI.NScreens.NPromoScreen;

namespace UI.NScreens
{
    public class PromoRewardSubScreen : QUATELORSubScreenMVVM<PromoRewardSubScreenParameters>
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.PromoReward; }
        }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();

            var view = ScreenView as PromoRewardSubScreenView;
            view.Hide();
        }
    }
}
