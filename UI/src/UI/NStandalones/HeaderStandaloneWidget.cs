/*
 * Wraps the header view as a standalone widget, giving other code access to its buttons, panel
 * items, premium coin pivot and back delegate. As the back-route owner, it reports the back button
 * as its route button. Each frame, it forwards Update to the view.
 */
using QUATELOR.Navigation;
using UI.NWidgets.NMisc;
using UnityEngine;

namespace UI.NStandalones
{
    public class HeaderStandaloneWidget : BaseStandaloneWidgetMVVM<Header.HeaderStandaloneWidgetView, Header.HeaderStandaloneWidgetParams>, IBackRouteOwner
    {
        public enum BackBtnState { None, Icon, Text }
        public enum HomeButtonState { Normal, None }
        public enum ResourcePanelState { Normal, None }

        static HeaderStandaloneWidget()
        {
            // Sets the shared widget name once, when the type is first used.
            Name = "HeaderStandaloneWidget";
        }

        public UIButton BackBtn => View.BackBtn;
        /// <summary>
        /// BackBtn and BackRouteBtn both return the same view button.
        /// </summary>
        public UIButton BackRouteBtn => View.BackBtn;

        /// <summary>
        /// Reads and writes the view's BackDelegate. Setting it overrides what the back button and
        /// back key do until the view unsubscribes.
        /// </summary>
        public EventDelegate BackDelegate
        {
            get { return View.BackDelegate; }
            set { View.BackDelegate = value; }
        }

        public Transform PremiumCoinPivot => View.PremiumCoinPivot;
        public ResourcePanelItem PolymerPanelItem => View.PolymerPanelItem;
        public ResourcePanelItem MetalPanelItem => View.MetalPanelItem;
        public ResourcePanelItem AMPanelItem => View.AMPanelItem;
        
        /// <summary>
        /// HomeButton returns whichever home button is active at the moment; the other two
        /// properties always return the big or small one.
        /// </summary>
        public UIButton HomeButton => View.CurrentHomeButton;
        public UIButton HomeButtonBig => View.HomeButton;
        public UIButton HomeButtonSmall => View.SmallButton;

        private void Update()
        {
            View.Update();
        }
    }
}
