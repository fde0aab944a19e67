/*
 * Drives the bunker screen's two tabs, fleets and resources, switched by a pair of UI toggles.
 * Initializing, activating and deactivating the screen passes through to both tab views. A toggle
 * handler acts only once its toggle is on. It then activates the matching tab, deactivates the
 * other, logs the tab to analytics and animates the layout. Each animation moves two state
 * managers, the main panel and the bottom panels, over 0.3 s with a sine ease.
 */
using Core;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NHyperBunker.ViewModels;
using UI.NScreens.NHyperBunker.ViewsParams;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.Views
{
    public sealed class BunkerScreenView : ScreenViewBase<ViewModelBunkerScreen, SParamsBunker>
    {
        #region Editor

        [SerializeField] private UIToggle _fleetsToggle;
        [SerializeField] private UIToggle _resourcesToggle;

        [SerializeField] private FleetsTabView _viewFleetsTab;
        [SerializeField] private ResourcesTabView _viewResourcesTab;

        [SerializeField] private ViewStateControllerBunkerScreen _animationController;

        #endregion

        /// <summary>
        /// Returns when the toggle is off, so only the toggle that was switched on runs the switch
        /// and logs analytics.
        /// </summary>
        public void OnFleetsTabToggled(GameObject go = null)
        {
            if (!_fleetsToggle.value)
            {
                return;
            }
            SwitchTabs();
            MainApplication.Instance.Analytics.UI.LogTab("FleetsTab");
        }

        public void OnResourcesTabToggled(GameObject go = null)
        {
            if (!_resourcesToggle.value)
            {
                return;
            }
            SwitchTabs();
            MainApplication.Instance.Analytics.UI.LogTab("ResourcesTab");
        }

        protected override void OnInitialized()
        {
            // Makes the fleets tab the one selected when the screen first opens.
            _fleetsToggle.startsActive = true;
            _viewFleetsTab.Initialize();
            _viewResourcesTab.Initialize();

        }
        protected override void OnDeinitialized()
        {
            _viewFleetsTab.Deinitialize();
            _viewResourcesTab.Deinitialize();
        }
        protected override void OnActivated(bool instantly)
        {
            // Passing false and no params activates both tab views together when the screen
            // activates; SwitchTabs later leaves only one of them active.
            _viewFleetsTab.Activate(null, false);
            _viewResourcesTab.Activate(null, false);
        }
        protected override void OnDeactivated(bool instantly)
        {
            _viewFleetsTab.Deactivate(false);
            _viewResourcesTab.Deactivate(false);
        }

        /// <summary>
        /// If both toggles are on, both branches run and the resources tab ends up active and
        /// animated last.
        /// </summary>
        private void SwitchTabs()
        {
            if (_fleetsToggle.value)
            {
                _viewFleetsTab.Activate();
                _viewResourcesTab.Deactivate();


                AnimateFleetsTab();
            }
            if (_resourcesToggle.value)
            {
                _viewFleetsTab.Deactivate();
                _viewResourcesTab.Activate();

                AnimateResourcesTab();
            }
        }

        private void AnimateFleetsTab()
        {
            // The manager and state names are passed as strings built from enum values, so
            // renaming those enum members changes which states are switched.
            _animationController.SwitchIntoState(VSM_BunkerScreen.Managers.VSM_BunkerScreen_Manager.ToString(),
                VSM_BunkerScreen.VSM_BunkerScreen_Manager.State_Bunker_Fleets.ToString(),
                0.3f, Ease.InOutSine);
            _animationController.SwitchIntoState(VSM_BunkerScreen.Managers.VSM_BunkerScreen_BottomPanelsManager.ToString(),
                VSM_BunkerScreen.VSM_BunkerScreen_BottomPanelsManager.State_ShowFleets.ToString(),
                0.3f, Ease.InOutSine);
        }

        private void AnimateResourcesTab()
        {
            _animationController.SwitchIntoState(VSM_BunkerScreen.Managers.VSM_BunkerScreen_Manager.ToString(),
                VSM_BunkerScreen.VSM_BunkerScreen_Manager.State_Bunker_Resources.ToString(),
                0.3f, Ease.InOutSine);
            _animationController.SwitchIntoState(VSM_BunkerScreen.Managers.VSM_BunkerScreen_BottomPanelsManager.ToString(),
                VSM_BunkerScreen.VSM_BunkerScreen_BottomPanelsManager.State_ShowResources.ToString(),
                0.3f, Ease.InOutSine);
        }
    }
}
