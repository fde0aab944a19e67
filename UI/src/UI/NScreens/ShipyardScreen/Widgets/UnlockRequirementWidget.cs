/*
 * Displays one unlock requirement entity from its view model: name, icon and an animation state.
 * OnInitialized fetches the animation controller, so it must run before any refresh. RefreshWidget
 * runs on setup and again on each UnlockStatusChanged event from the view model. Subscribe adds
 * that handler and Unsubscribe removes it.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.ShipyardScreen.States;
using SA.Shared.Logic.Parameters;
// ReSharper disable UnusedMember.Local

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnlockRequirementWidget : ViewBase<UnlockRequirementViewModel, ViewParams<GameParameters.EntityParams>>
    {
        [SerializeField] UISprite _entityIcon;
        [SerializeField] UILabel _entityName;
        
        private ViewStateControllerUnlockRequirementsWidget _animationController;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The state controller must sit on the same GameObject, or RefreshWidget fails when it
            // switches state.
            _animationController = GetComponent<ViewStateControllerUnlockRequirementsWidget>();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.UnlockStatusChanged += RefreshWidget;
        }

        protected override void Unsubscribe()
        {
            // The handler is detached before base teardown, the reverse of Subscribe's order.
            ViewModel.UnlockStatusChanged -= RefreshWidget;
            base.Unsubscribe();
        }

        protected override void OnSetup(bool immediateSetup)
        {
            RefreshWidget();
        }

        private void RefreshWidget()
        {
            _entityName.text = ViewModel.Text;
            _entityIcon.spriteName = ViewModel.SpriteName;

            #region Animations
            // Switches the widget's state group to ViewModel.AnimationState with zero duration, so
            // a status change shows at once with no tween.
            _animationController.SwitchIntoState(VSM_UnlockRequirementsWidget.Managers.VSM_UnlockRequirementsWidget_State.ToString(), ViewModel.AnimationState, 0f, Ease.Flash, false);
            #endregion Animations
        }


        private void OnClick()
        {
            ViewModel.ShowInfoScreen();
        }
    }
}
