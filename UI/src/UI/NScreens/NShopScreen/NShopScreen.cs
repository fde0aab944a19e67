/*
 * Shows the shop through the MVVM base with ShopScreenView and ties navigation routing to the
 * view's item lifecycle, through an event subscription held only while the screen is enabled.
 */
using Core;
using DG.Tweening;
using QUATELOR.Localization;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Storable.Planet;
using UnityEngine;

namespace UI.NScreens.NShopScreen
{
    public class NShopScreen : QUATELORScreenMVVM<ShopScreenView, ShopScreenViewParams>, IFunctionOwner, IScreenRouteOwner
    {
        public override ScreenType ScreenType => ScreenType.Shop;

        protected override void SetupRouting()
        {
            base.SetupRouting();
            FinishedSetupRouting();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Routing is rebuilt whenever the view reports that its items have been created.
            ScreenView.OnItemsInited += ItemsInited;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removing the handler here pairs with the subscription in OnEnable, so repeated
            // enable and disable cycles never attach ItemsInited twice.
            ScreenView.OnItemsInited -= ItemsInited;
        }

        private void ItemsInited()
        {
            RefreshRouting();
        }
    }
}
