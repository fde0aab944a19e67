/*
 * Drives one content entry of a warp beacon list. It mirrors a WarpBeaconCellContentViewModel into
 * two view-state groups, main and warp, on a ViewStateController, fills the power, volume and
 * price widgets, and turns button presses into view-model calls or screen requests. Refresh first
 * derives the warp state and then fills the widgets from it, and view-model events lead back into
 * Refresh or into a volume-only update. A warp press goes through space, price and resource
 * checks, may pass through a partial-warp screen, and ends in BeginWarp, which plays a spin and
 * expand animation and calls ViewModel.Warp after a 0.15 second delay.
 */
using System;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using Core;
using Core.Utilities.Extensions;
using PelteLix.UnityCore.CoroutineSystem;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Widgets.Labels.LabelWidget;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Common;
using QUATELOR.Screens;
using Nordanor.VSM;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UI.NScreens.NResourcesContextUseScreen;
using UI.NSubScreens.NWarpPartialSubScreen;
using static VSM_TwcWarpBeaconListItemContent;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using Ease = DG.Tweening.Ease;
using Object = System.Object;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using QUATELOR.Widgets;
using System.Collections;

namespace UI.NScreens.NWarpComplexScreen.Views
{
    public class WarpBeaconCellContentView : ViewBase<WarpBeaconCellContentViewModel, WarpBeaconCellContentViewParams>
    {
        #region Serialized Fields

        /// <summary>
        /// Holds both the main and warp state groups; each group is driven through an animated
        /// manager and a matching Instant manager that this class switches with zero duration.
        /// </summary>
        [SerializeField] private ViewStateController _contentViewStateController;

        [SerializeField] private Transform _circleBlueTransform;
        [SerializeField] private CircleRotator _circleBlueRotator;
        [SerializeField] private Transform _circlePurpleTransform;
        [SerializeField] private CircleRotator _circlePurpleRotator;

        [SerializeField] private NWidgetValue _powerWidgetAvailableAndWarped;
        [SerializeField] private NWidgetValue _powerWidgetLost;
        [SerializeField] private NWidgetValueSlashValue _volumeWidget;

        [SerializeField] private NValueButton _warpButton;
        [SerializeField] private NLocalizedButton _activateBoostWarpCellButton;

        [SerializeField] private UIButton _infoButton;

        [SerializeField] private GameObject _containerMain;
        [SerializeField] private UIWidget _widgetAlpha;

        [SerializeField] private Animator _elementAnimator;

        /// <summary>
        /// Duration and easing for non-immediate state switches; immediate switches use 0 and
        /// Ease.Flash instead.
        /// </summary>
        [SerializeField] private float _switchViewStateTime = 0.15f;
        [SerializeField] private Ease _switchViewStateEase = Ease.OutSine;

        #endregion

        #region Private Fields

        private VSM_TwcWarpBeaconListItemContentMainState _contentMainViewState = VSM_TwcWarpBeaconListItemContentMainState.Normal;
        /// <summary>
        /// Set by RefreshWarpViewState; RefreshData reads it to decide whether lost power is shown,
        /// so it must be set before the widgets are filled.
        /// </summary>
        private VSM_TwcWarpBeaconListItemContentWarpState _contentWarpViewState = VSM_TwcWarpBeaconListItemContentWarpState.NotWarped;

        #endregion

        /// <summary>
        /// Starts as an empty delegate so ShowRepairWorkshop can raise it even with no subscriber
        /// attached.
        /// </summary>
        public event Action ShowRepairWorkshopRequested = delegate{};

        public Transform CircleBlue => _circleBlueTransform;
        public Transform CirclePurple => _circlePurpleTransform;
        public Transform ViewTransform => transform;

        public UIWidget WidgetAlpha => _widgetAlpha;

        public int FlightId => ViewModel.FlightId;

        public event Action<WarpBeaconCellContentViewModel, WarpBeaconCellContentView, Transform> OnInfoRequested;

        #region NBaseMVVMWidget overrides

        protected override void OnActivated(bool instantly)
        {
            // Refresh is called with its default refreshMainViewState of false here, so activation
            // never recomputes the premium or locked state.
            if (ViewModel.ViewParams.RefreshOnActivate)
            {
                Refresh(instantly);
            }
        }

        protected override void OnSetup(bool immediateSetup)
        {
            // Initial fill without animation; the main state is left as is and changes only
            // through SetupMainViewState or Refresh with refreshMainViewState true.
            Refresh(true);
        }

        protected override void OnDeactivated(bool instantly)
        {

        }
        
        protected override void Subscribe()
        {
            ViewModel.OnChanged += Changed;
            ViewModel.OnUsed += Used;
            ViewModel.OnRepairWorkshopFreeSpaceChanged += RepairWorkshopFreeSpaceChanged;

            _infoButton.onClick.AddIfNotPresent(InfoBtnPressed);
            _activateBoostWarpCellButton.onClick.AddIfNotPresent(ActivateBoostWarpCellBtnPressed);
            _warpButton.onClick.AddIfNotPresent(WarpBtnPressed);
        }
        
        protected override void Unsubscribe()
        {
            ViewModel.OnChanged -= Changed;
            ViewModel.OnUsed -= Used;
            ViewModel.OnRepairWorkshopFreeSpaceChanged -= RepairWorkshopFreeSpaceChanged;

            _infoButton.onClick.RemoveIfPresent(InfoBtnPressed);
            _activateBoostWarpCellButton.onClick.RemoveIfPresent(ActivateBoostWarpCellBtnPressed);
            _warpButton.onClick.RemoveIfPresent(WarpBtnPressed);
         }

        #endregion

        #region Public Functions

        /// <summary>
        /// The warp state is derived before RefreshData because RefreshData picks widgets from
        /// _contentWarpViewState; in the reverse order the widgets would show values for the
        /// previous state. The main state is recomputed only when refreshMainViewState is true.
        /// </summary>
        public void Refresh(bool immediately, bool refreshMainViewState = false)
        {
            RefreshWarpViewState(immediately);

            if (refreshMainViewState)
            {
                SetupMainViewState(ViewModel.IsPremium, ViewModel.IsSlotUnlocked, immediately);
            }

            RefreshData();
        }

        #endregion

        #region Private Functions

        private void RefreshData()
        {
            // Partially warped shows two figures, lost power and saved power; fully warped and not
            // warped put the total Power in the shared widget and leave the lost widget untouched.
            if (_contentWarpViewState == VSM_TwcWarpBeaconListItemContentWarpState.PartiallyWarped)
            {
                _powerWidgetLost.SetupLongValue(ViewModel.PowerLost);
                _powerWidgetAvailableAndWarped.SetupLongValue(ViewModel.PowerSaved);
            }
            else
            {
                _powerWidgetAvailableAndWarped.SetupLongValue(ViewModel.Power);
            }

            _volumeWidget.SetupLongValue(ViewModel.UnitsOccupiedSpace, ViewModel.RepairWorkshopFreeSpace);
            // The price button is set up again on every refresh, so a changed WarpPrice reaches it
            // as well.
            _warpButton.Setup(null, ViewModel.WarpPrice, NValueButton.DepricatedLegacyValueFormat.Short, string.Empty, "content_resource_am_S");
        }

        private void RefreshWarpViewState(bool immediately)
        {
            // Example: a used slot with IsFullyWarped false gives PartiallyWarped; an unused slot
            // gives NotWarped whatever IsFullyWarped says.
            if (ViewModel.WarpSlotContents.IsUsed)
            {
                _contentWarpViewState = ViewModel.IsFullyWarped ? VSM_TwcWarpBeaconListItemContentWarpState.FullyWarped : VSM_TwcWarpBeaconListItemContentWarpState.PartiallyWarped;
            }
            else
            {
                _contentWarpViewState = VSM_TwcWarpBeaconListItemContentWarpState.NotWarped;
            }

            _contentViewStateController.SwitchIntoState(VSM_TwcWarpBeaconListItemContent.Managers.VSM_TwcWarpBeaconListItemContentWarpState.ToString(), _contentWarpViewState.ToString(),
                immediately ? 0 : _switchViewStateTime, immediately ? Ease.Flash : _switchViewStateEase);
            
            // The Instant manager takes the same state with zero duration, so elements bound to it
            // snap while the animated manager is still easing.
            _contentViewStateController.SwitchIntoState(VSM_TwcWarpBeaconListItemContent.Managers.VSM_TwcWarpBeaconListItemContentWarpStateInstant.ToString(), _contentWarpViewState.ToString(),
                0, Ease.Flash);
        }

        /// <summary>
        /// Premium content maps to PremiumUnlocked or PremiumLocked by isUnlocked, and non-premium
        /// content is Normal whatever isUnlocked is. Here the Instant manager is switched before
        /// the animated one, the reverse of the warp state order.
        /// </summary>
        public void SetupMainViewState(bool isPremium, bool isUnlocked, bool immediately)
        {
            if (isPremium)
            {
                _contentMainViewState = isUnlocked ? VSM_TwcWarpBeaconListItemContentMainState.PremiumUnlocked : VSM_TwcWarpBeaconListItemContentMainState.PremiumLocked;
            }
            else
            {
                _contentMainViewState = VSM_TwcWarpBeaconListItemContentMainState.Normal;
            }

            _contentViewStateController.SwitchIntoState(VSM_TwcWarpBeaconListItemContent.Managers.VSM_TwcWarpBeaconListItemContentMainStateInstant.ToString(), _contentMainViewState.ToString(), 0, Ease.Flash);
            _contentViewStateController.SwitchIntoState(VSM_TwcWarpBeaconListItemContent.Managers.VSM_TwcWarpBeaconListItemContentMainState.ToString(), _contentMainViewState.ToString(),
                immediately ? 0 : _switchViewStateTime, immediately ? Ease.Flash : _switchViewStateEase);
        }

        #endregion

        #region Buttons Functions

        private void InfoBtnPressed()
        {
            // Info is forwarded only when the content sits in a slot; otherwise the press is
            // ignored.
            if (ViewModel.IsContentInASlot)
            {
                OnInfoRequested.SafeInvoke(ViewModel, this, transform);
            }
        }

        private void ActivateBoostWarpCellBtnPressed()
        {
            ViewModel.Unlock();
        }

        private void WarpBtnPressed()
        {
            // Presses while the view model is processing, or while the slot is not usable, do
            // nothing.
            if (!ViewModel.IsProcessing && ViewModel.IsSlotUsable)
            {
                if (ViewModel.IsEnoughFreeSpaceForPartialWarp || ViewModel.WarpPrice <= 0)
                {
                    MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(NLocaleSystem.GetString("twc_workshop_not_enough_space"));
                    return;
                }

                // When resources are short, the press opens the resources context screen for the
                // WarpPrice amount instead of warping, and this method does not resume the warp.
                if (!ViewModel.IsEnoughResources)
                {
                    MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.ResourcesContext,
                        new NResourcesContextUseScreenParameters(new Resources { AM = ViewModel.WarpPrice }, NLocaleSystem.GetString("twc_warp_context_resources_use"), IconsHelper.GetWarpSpriteName(),
                            new ItemTarget { TargetType = EntityParams.EntityType.None }));
                    return;
                }

                // When the contents cannot all be warped, the partial warp screen is shown with
                // BeginWarp to start the warp and ShowRepairWorkshop as its other action;
                // otherwise the warp starts at once.
                bool hasSomethingLeftInside = !ViewModel.CanWarpCompletely;

                if (ViewModel.IsSlotUsable)
                {
                    if (hasSomethingLeftInside)
                    {
                        var screenParams = new WarpPartialSubScreenParameters(new WarpPartialScreenViewModel(ViewModel), BeginWarp, ShowRepairWorkshop);
                        QUATELORSystem.Instance.ShowScreen(ScreenType.TwcPartialWarp, screenParams);
                    }
                    else
                    {
                        BeginWarp();
                    }
                }                
            }
        }

        /// <summary>
        /// Spins both circles fast and plays Expand; the coroutine later slows them and makes the
        /// actual ViewModel.Warp call, so the warp request comes 0.15 seconds after this method
        /// runs.
        /// </summary>
        private void BeginWarp()
        {
            _circleBlueRotator.SetAngularSpeed(-1000f);
            _circlePurpleRotator.SetAngularSpeed(-1000f);
            _elementAnimator.Play("Expand");
            MainApplication.Instance.CoroutineManager.StartCoroutine(this, AnimationDelay());
        }

        private void ShowRepairWorkshop()
        {
            ShowRepairWorkshopRequested();
        }

        private IEnumerator AnimationDelay()
        {
            // Example: the circles turn at -1000 for 0.15 seconds, then drop to -10, and only then
            // is Warp called.
            yield return new CoroutineSystemWaitForSeconds(0.15f);          
            _circleBlueRotator.SetAngularSpeed(-10f);
            _circlePurpleRotator.SetAngularSpeed(-10f);
            ViewModel.Warp();
        }

        #endregion

        #region VM Events

        /// <summary>
        /// View-model changes animate the warp state and refill the data but keep the main state.
        /// </summary>
        private void Changed()
        {
            Refresh(false);
        }

        /// <summary>
        /// Only the volume widget depends on the workshop's free space, so nothing else is
        /// refreshed.
        /// </summary>
        private void RepairWorkshopFreeSpaceChanged()
        {
            _volumeWidget.SetupLongValue(ViewModel.UnitsOccupiedSpace, ViewModel.RepairWorkshopFreeSpace);
        }

        private void Used(bool isAllUnitsMoved)
        {
            // The isAllUnitsMoved flag is not read; this refresh runs the same way as any other
            // change.
            Refresh(false);
        }

        #endregion
    }
}
