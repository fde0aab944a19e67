/*
 * Corporation selection screen with two tabs, recommended and top, each backed by a content state
 * component on the same object. ActivateContents builds the tab header, mapping each tab to a show
 * callback and to SameStateActivate for reselection. It then inits both states before handing them
 * to the state switcher. The first Update after activation sets the toggles so the recommended one
 * is on. Only once that flag is set do the toggle handlers switch content.
 */
using QUATELOR.Widgets;

namespace UI.NScreens.NCorporationSelectionScreen
{
    using System.Collections.Generic;
    using QUATELOR.Screens;
    using QUATELOR.Widgets.Deprecated.NContentModes;
    using QUATELOR.Widgets.Deprecated.NTabs;
    using UnityEngine;

    public class NCorporationSelectionScreen : QUATELORScreen, ICorporationSelectionScreen
    {
        public override ScreenType ScreenType
        {
            get
            {
                return ScreenType.CorporationSelection;
            }
        }
        
        [SerializeField]
        protected NAnimatedTab TabRecommended;

        [SerializeField]
        protected NAnimatedTab TabTop;
        
        [SerializeField]
        private UIToggle _topCorporationToggle;

        [SerializeField]
        private UIToggle _recomedationCorporationToggle;

        /// <summary>
        /// False from activation until the first Update has set the toggles; while it is false,
        /// both toggle callbacks ignore changes.
        /// </summary>
        private bool _tabButtonsUpdated = false;
        
        protected NTabs Header = new NTabs();

        protected NContentStates MainModes = new NContentStates();

        protected CorporationsRecommendedState StateRecommended;

        protected CorporationsTopState StateTop;
        
        public void ShowTopCorporationTab()
        {
            // This acts only while the toggle is on, so a callback fired for the toggle turning
            // off does nothing.
            if (_topCorporationToggle.value && _tabButtonsUpdated)
            {
                ShowTopCorporations();
            }
        }
        
        public void ShowRecomendationCorporationTab()
        {
            if (_recomedationCorporationToggle.value && _tabButtonsUpdated)
            {
                ShowRecommendedCorporations();
            }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);
            
            _tabButtonsUpdated = false;

            var tabsSource = new Dictionary<NTabProvider, ITabOption>()
                                 {
                                       {
                                           new NTabProvider() { Tab = TabRecommended }, new NTabCallbackOption(ShowRecommendedCorporations, SameStateActivate)
                                       },
                                       {
                                           new NTabProvider() { Tab = TabTop }, new NTabCallbackOption(ShowTopCorporations, SameStateActivate)
                                       },
                                   };

            var source = new NTabsSource(tabsSource, "CorporationSelectionHeader");
            Header.Init(source);
            
            StateRecommended = GetComponent<CorporationsRecommendedState>();
            StateTop = GetComponent<CorporationsTopState>();

            var statesSource = new Dictionary<NStateId, IContentState>()
                                   {
                                       {new NStateId("CorporationsRecommended"), StateRecommended},
                                       {new NStateId("CorporationsTop"), StateTop},
                                   };

            // The states get the screen before the switcher receives them, so their bridges
            // already exist when a switch activates one.
            StateRecommended.Init(this);
            StateTop.Init(this);
            MainModes.Init(new NContentStatesSource(statesSource));
        }

        private void ShowTopCorporations()
        {
        }

        private void ShowRecommendedCorporations()
        {
            Core.MainApplication.Instance.Analytics.UI.LogTab("RecommendedCorporations");
            MainModes.Switch(new NStateId("CorporationsRecommended"), new CommonStateTransition());
        }

        private void SameStateActivate()
        {
            // When no current state is returned, reselecting a tab does nothing.
            var currentState = MainModes.GetCurrent<CorporationsSelectionBaseState>();
            if (currentState != null)
            {
                currentState.Reset();
            }
        }

        protected override void ScreenHideFinished()
        {
            // The switcher and header are released when hiding finishes, matching their setup in
            // ActivateContents, so the next show builds them again.
            MainModes.Uninit();
            Header.Uninit();
            base.ScreenHideFinished();
        }

        private void Update()
        {
            if (!_tabButtonsUpdated)
            {
                _tabButtonsUpdated = true;
                // The flag is set before the toggles change, so any toggle callbacks fired here
                // pass their guard, and the recommended toggle is turned on last.
                _topCorporationToggle.Set(false, true);
                _recomedationCorporationToggle.Set(true, true);
            }
        }
    }
}
