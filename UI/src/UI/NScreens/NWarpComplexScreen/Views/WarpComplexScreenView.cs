/*
 * Runs a two-tab screen that switches between a warp beacons panel and a repair workshop panel,
 * animating the background texture, the table sprite's anchors and a shadow overlay on each
 * switch. OnActivated sizes the background and table to the screen and then picks the tab from the
 * screen params. Toggle callbacks, SetViewComposition and the beacons view's request to show the
 * workshop all end in SwitchTabs. SwitchTabs records the chosen composition back into ViewParams,
 * plays the transition, and activates one child view after deactivating the other. View-model
 * events about units added, capacity growth and applied repairs show a floating signed volume
 * notification on the workshop tab and refresh its capacity progress bar.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static VSM_TWCScreen;
using static VSM_TWCScreen.Managers;

namespace UI.NScreens.NWarpComplexScreen.Views
{
    public sealed class WarpComplexScreenView : ScreenViewBase<ViewModels.WarpComplexViewModel, WarpComplexScreenParams>
    {
        /// <summary>
        /// SetViewComposition treats Default and WarpBeacons the same, opening the warp beacons
        /// tab; only RepairWorkshop selects the workshop.
        /// </summary>
        public enum ViewComposition
        {
            Default,
            WarpBeacons,
            RepairWorkshop,
        }

        [SerializeField]
        private UIButton _screenClickCatcher;

        [SerializeField]
        private ViewStateControllerWarpComplexScreen _stateScontoller;

        [SerializeField]
        private UITexture _textureBackground;

        [SerializeField]
        private AnimatedAnchors _spriteTableAnimatedAnchors;

        [SerializeField]
        private UISprite _spriteTable;

        [SerializeField]
        private UIToggle _toggleWarpBeacons;

        [SerializeField]
        private UIToggle _toggleRepairShop;

        [SerializeField]
        private WarpBeaconsView _wViewWarpBeacons;

        [SerializeField]
        private RepairWorkshopView _wViewRepairWorkshop;

        [SerializeField]
        private ValueChangeNotificationTarget _toggleRepairWorkshopValueChangeNotificationTarget;

        [SerializeField]
        private UIProgressBar _progressBarRepairWorkshopSpace;

        [SerializeField]
        private AnimatorAdapter _animatorAdapterRepairWorkshopSpaceProgressBar;

        [SerializeField]
        private QUATELOR.Common.NAnimation.AnimationWidgets.AlphaAnimationWidget _bgShadowAnimationWidget;

        [SerializeField]
        private Animator _tabBlinkAnimatorController;

        [SerializeField]
        private int _valueChangeNotificationFontSize = 24;

        /// <summary>
        /// Packed as x = left, y = right, z = bottom absolute anchor values, the same layout the
        /// SpriteTableCurrentAnchorsLeftRightBottom setter unpacks; this is the target while the
        /// beacons tab is shown.
        /// </summary>
        private readonly Vector3 _spriteTablePositionShownAnchorsLeftRightBottom = new Vector3(
            -51f, 54f, 0f);
        /// <summary>
        /// Anchor target the table tweens to when the repair workshop tab is shown.
        /// </summary>
        private readonly Vector3 _spriteTablePositionHiddenAnchorsLeftRightBottom = new Vector3(
            -300f, 300f, -500f);

        private float _backgroundAnimationTime = 0.4f;
        private float _tableAnimationTime = 0.5f;
        /// <summary>
        /// Extra pixels added to the screen height for the background on activation and on the
        /// workshop tab; the beacons tab tweens it back to exactly Screen.height, e.g. 1180 down to
        /// 1080.
        /// </summary>
        private float _backgroundHeightOversize = 100f;

        private Ease _spriteTableShowEase = Ease.OutSine;
        private Ease _spriteTableHideEase = Ease.InSine;

        /// <summary>
        /// Holds the last anchors written by a tween. It is (0,0,0) until the first tween writes
        /// it, so the first AnimateTable call starts from zero.
        /// </summary>
        private Vector3 _spriteTableCurrentAnchorsLeftRightBottom;
        private Vector3 SpriteTableCurrentAnchorsLeftRightBottom
        {
            get => _spriteTableCurrentAnchorsLeftRightBottom;
            // Writes all three anchors and re-enables the AnimatedAnchors component, which
            // OnInitialized and each tween's OnComplete turn off between animations.
            set
            {
                _spriteTableCurrentAnchorsLeftRightBottom = value;
                var anchors = _spriteTableAnimatedAnchors;
                anchors.LeftAnchorAbs = value.x;
                anchors.RightAnchorAbs = value.y;
                anchors.BottomAnchorAbs = value.z;
                anchors.enabled = true;
            }
        }

        /// <summary>
        /// The GameObject argument is ignored; SwitchTabs reads both toggle states itself to decide
        /// what to do.
        /// </summary>
        public void OnWarpComplexTabToggled(GameObject go = null)
        {
            SwitchTabs();
        }
        
        public void OnRepairWorkshopTabToggled(GameObject go = null)
        {
            SwitchTabs();
        }
        
        /// <summary>
        /// When the target toggle is off, this only sets it on and does not call SwitchTabs here.
        /// When it is already on, SwitchTabs is called directly so the matching child view is still
        /// activated, for example when the screen is reopened on the same tab.
        /// </summary>
        public void SetViewComposition(ViewComposition viewComposition)
        {
            switch (viewComposition)
            {
                case ViewComposition.RepairWorkshop:

                    if (!_toggleRepairShop.value)
                    {
                        _toggleRepairShop.Set(value: true, force: true);
                    }
                    else
                    {
                        SwitchTabs();
                    }
                        
                    break;
                default:

                    if (!_toggleWarpBeacons.value)
                    {
                        _toggleWarpBeacons.Set(value: true, force: true);
                    }
                    else
                    {
                        SwitchTabs();
                    }

                    break;
            }
        }

        /// <summary>
        /// Both child views start hidden and are bound to their own sub-view-models. The table
        /// anchors stay off until a tween runs, and the shadow widget gets the background duration,
        /// so the shadow fade and the background tween last the same 0.4 s.
        /// </summary>
        protected override void OnInitialized()
        {
            _wViewRepairWorkshop.gameObject.SetActive(false);
            _wViewWarpBeacons.gameObject.SetActive(false);
            _wViewWarpBeacons.Initialize(ViewModel.WarpBeacons);
            _wViewRepairWorkshop.Initialize(ViewModel.RepairWorkshop);
            _spriteTableAnimatedAnchors.enabled = false;
            _bgShadowAnimationWidget.Setup(_backgroundAnimationTime, _bgShadowAnimationWidget.ValueAnimationEase);
        }

        /// <summary>
        /// Layout is applied before the tab is chosen, so the tab transition starts from a
        /// screen-sized state. On a 1080-pixel-high screen the background becomes 1180 and the
        /// table's local y becomes -540. The scroll reset and the return from a subscreen only
        /// touch the beacons view, after the tab has been chosen.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            var showType = ViewParams.ShowType;
            SetTextureHeight(Screen.height + _backgroundHeightOversize);
            UpdateTableWidth(Screen.width);
            UpdateTablePosition(Screen.height * -0.5f);
            SetViewComposition(ViewParams.GetComposition());

            if (showType == QUATELORScreen.ShowType.Open)
            {
                _wViewWarpBeacons.ResetScrollView();
            }

            if (showType == QUATELORScreen.ShowType.BackFromSubscreen)
            {
                _wViewWarpBeacons.BackFromSubScreen();
            }
        }

        /// <summary>
        /// Both children are deactivated with animation whatever the instantly argument says.
        /// </summary>
        protected override void OnDeactivated(bool instantly)
        {
            _wViewWarpBeacons.Deactivate(instantly: false);
            _wViewRepairWorkshop.Deactivate(instantly: false);
        }

        protected override void OnDeinitialized()
        {
            _wViewWarpBeacons.Deinitialize();
            _wViewRepairWorkshop.Deinitialize();
        }

        /// <summary>
        /// Each handler added here is removed by the matching line in Unsubscribe.
        /// </summary>
        protected override void Subscribe()
        {
            base.Subscribe();
            _screenClickCatcher.onClick.AddIfNotPresent(OnScreenCatcherClick);
            _wViewWarpBeacons.ShowRepairWorkshopRequested += OnShowRepairWorkshopRequested;
            ViewModel.OnRepairWorkshopUnitsAdded += RepairWorkshopUnitsAdded;
            ViewModel.OnRepairWorkshopTotalSpaceIncreased += RepairWorkshopTotalSpaceIncreased;
            ViewModel.RepairApplied += OnRepairApplied;
        }

        protected override void Unsubscribe()
        {
            _screenClickCatcher.onClick.RemoveIfPresent(OnScreenCatcherClick);
            _wViewWarpBeacons.ShowRepairWorkshopRequested -= OnShowRepairWorkshopRequested;
            ViewModel.OnRepairWorkshopUnitsAdded -= RepairWorkshopUnitsAdded;
            ViewModel.OnRepairWorkshopTotalSpaceIncreased -= RepairWorkshopTotalSpaceIncreased;
            ViewModel.RepairApplied -= OnRepairApplied;
        }

        /// <summary>
        /// The tab change is logged to analytics on every activation, not only the first.
        /// </summary>
        private void ActivateRepairShop()
        {
            if (_wViewWarpBeacons.IsActive)
            {
                _wViewWarpBeacons.Deactivate(instantly: false);
            }

            _wViewRepairWorkshop.Activate(ViewParams.ViewModelParamsRepairWorkshop, instantly: false);
            Core.MainApplication.Instance.Analytics.UI.LogTab("RepairShop");
        }

        /// <summary>
        /// The capacity bar is set instantly first, so on the beacons tab the workshop tab's bar
        /// already shows the current fill and colour with no animation.
        /// </summary>
        private void ActivateWarpBeacons()
        {
            RefreshRepairWorkshopTabCapacityProgressBar(instantly: true);
            if (_wViewRepairWorkshop.IsActive)
            {
                _wViewRepairWorkshop.Deactivate(instantly: false);
            }
            _wViewWarpBeacons.Activate(ViewParams.ViewModelParamsWarpBeacons, instantly: false);
            Core.MainApplication.Instance.Analytics.UI.LogTab("WarpBeacons");
        }

        /// <summary>
        /// Taps on the full-screen catcher are forwarded only to the repair workshop view.
        /// </summary>
        private void OnScreenCatcherClick()
        {
            _wViewRepairWorkshop.OnClickCatcherTriggered();
        }

        /// <summary>
        /// Acts only when a toggle is on and its view is not already active, so a second call for
        /// the current tab does nothing. If both toggles read on, the warp beacons branch wins. The
        /// transition animation starts before the child view is activated.
        /// </summary>
        private void SwitchTabs()
        {
            if (_toggleWarpBeacons.value && !_wViewWarpBeacons.IsActive)
            {
                ViewParams.ViewComposition = ViewComposition.WarpBeacons;
                AnimateSwitchToWarpBeaconsTab();
                ActivateWarpBeacons();
            }
            else if (_toggleRepairShop.value && !_wViewRepairWorkshop.IsActive)
            {
                ViewParams.ViewComposition = ViewComposition.RepairWorkshop;
                AnimateSwitchToRepairWorkshopTab();
                ActivateRepairShop();
            }
        }

        private void SetTextureHeight(float value)
        {
            _textureBackground.height = (int)value;
        }

        private void UpdateTablePosition(float value)
        {
            var pos = _spriteTable.transform.localPosition;
            _spriteTable.transform.localPosition = new Vector3(pos.x, value, pos.z);
        }

        private void UpdateTableWidth(float value)
        {
            _spriteTable.width = (int)value;
        }

        /// <summary>
        /// Adding units consumes workshop space, so the volume is negated: units totalling 40 show
        /// as -40.
        /// </summary>
        private void RepairWorkshopUnitsAdded(IList<UnitInfo> units, long totalVolume)
        {
            RepairWokshopFreeSpaceChanged(-totalVolume);
        }

        private void RepairWorkshopTotalSpaceIncreased(long spaceIncrease)
        {
            RepairWokshopFreeSpaceChanged(spaceIncrease);
        }

        /// <summary>
        /// The notification is anchored bottom-left at the workshop toggle's target and uses the
        /// volume icon with a signed format. Blink is played here and again inside the non-instant
        /// refresh.
        /// </summary>
        private void RepairWokshopFreeSpaceChanged(long change)
        {

            var target = _toggleRepairWorkshopValueChangeNotificationTarget.Target;
            var notificationWidget = QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget;
            notificationWidget.ShowValueChangeNotificationLong(target,
            change,
                new ValueChangeNotificationWidgetParams()
                {
                    Pivot = UIWidget.Pivot.BottomLeft,
                    FontSize = _valueChangeNotificationFontSize,
                    CustomIconSpriteName = Helpers.CommonUIHelpers.GetIconVolume()
                },
                NFormatHelperEnums.ValueFormatLong.DefaultWithSign);

            RefreshRepairWorkshopTabCapacityProgressBar(instantly: false);
            _tabBlinkAnimatorController.Play("Blink");
        }

        /// <summary>
        /// The fill is current over max, computed in double: 30 of 120 gives 0.25. The bar is green
        /// only when free space is strictly greater than the smallest Units value among the game's
        /// unit parameters. With a minimum of 50, free space of 90 is green and free space of
        /// exactly 50 is red.
        /// </summary>
        private void RefreshRepairWorkshopTabCapacityProgressBar(bool instantly)
        {
            var currentSpace = ViewModel.CurrentCapacity;
            var totalSpace = (double)ViewModel.MaxCapacity;
            var value = currentSpace / totalSpace;
            var availableSpace = totalSpace - currentSpace;
            var minSingleUnitSpace = GameParameters.GameParams.Instance.Units.Min(q => q.Units);
            var isGreen = availableSpace > minSingleUnitSpace;

            // The instant path snaps the bar value and jumps the animator straight to the Green or
            // Red state. The other path tweens the bar over 0.3 s, sets only the IsGreen flag and
            // blinks the tab.
            if (instantly)
            {
                _progressBarRepairWorkshopSpace.SetValue(value, -1, string.Empty);
                _animatorAdapterRepairWorkshopSpaceProgressBar.Play(isGreen ? "Green" : "Red");
                _animatorAdapterRepairWorkshopSpaceProgressBar.SetBool("IsGreen", isGreen);
            }
            else
            {
                _progressBarRepairWorkshopSpace.AnimateValue(value, 0.3f);
                _animatorAdapterRepairWorkshopSpaceProgressBar.SetBool("IsGreen", isGreen);
                _tabBlinkAnimatorController.Play("Blink");
            }
        }

        /// <summary>
        /// For the workshop tab the background grows to screen height plus the oversize, the shadow
        /// fades fully out and the table moves to its hidden anchors. The state controller switch
        /// uses a 0.3 s blend.
        /// </summary>
        private void AnimateSwitchToRepairWorkshopTab()
        {

            _stateScontoller.SwitchIntoState(
                VSM_TWCScreen.Managers.VSM_TWCScreenManager.ToString(),
                VSM_TWCScreen.VSM_TWCScreenManager.RepairWorkshopState.ToString(),
                0.3f);

            DOTween.To(
                () => _textureBackground.height,
                SetTextureHeight,
                Screen.height + _backgroundHeightOversize,
                _backgroundAnimationTime)
                    .SetAutoKill();

            _bgShadowAnimationWidget.AnimateTo(newAlpha: 0f);

            AnimateTable(toShown: false);
        }

        /// <summary>
        /// Mirror of the workshop transition: the background shrinks back to screen height, the
        /// shadow fades to 0.815 alpha and the table moves to its shown anchors.
        /// </summary>
        private void AnimateSwitchToWarpBeaconsTab()
        {

            _stateScontoller.SwitchIntoState(
                VSM_TWCScreen.Managers.VSM_TWCScreenManager.ToString(),
                VSM_TWCScreen.VSM_TWCScreenManager.WarpBeaconsState.ToString(),
                0.3f);


            DOTween.To(
                () => _textureBackground.height,
                SetTextureHeight,
                (float)Screen.height,
                _backgroundAnimationTime)
                    .SetAutoKill();

            _bgShadowAnimationWidget.AnimateTo(newAlpha: 0.815f);

            AnimateTable(toShown: true);
        }

        /// <summary>
        /// The tween reads and writes through the property, so every step pushes the anchors and
        /// re-enables the component. OnComplete turns the component off again, and the show and
        /// hide eases differ (OutSine and InSine).
        /// </summary>
        private void AnimateTable(bool toShown)
        {
            DOTween.To(
                () => SpriteTableCurrentAnchorsLeftRightBottom,
                x => SpriteTableCurrentAnchorsLeftRightBottom = x,
                toShown ? _spriteTablePositionShownAnchorsLeftRightBottom : _spriteTablePositionHiddenAnchorsLeftRightBottom,
                _tableAnimationTime)
                    .SetEase(toShown ? _spriteTableShowEase : _spriteTableHideEase)
                    .OnComplete(() => _spriteTableAnimatedAnchors.enabled = false)
                        .SetAutoKill();
        }

        /// <summary>
        /// A zero amount skips the notification, but the capacity bar is still refreshed.
        /// </summary>
        private void OnRepairApplied(long amount)
        {
            if (amount != 0)
            {
                var notificationWidget = QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget;

                notificationWidget.ShowValueChangeNotificationLong(
                    _toggleRepairWorkshopValueChangeNotificationTarget.Target,
                    amount,
                    new ValueChangeNotificationWidgetParams()
                    {
                        Pivot = UIWidget.Pivot.BottomLeft,
                        FontSize = _valueChangeNotificationFontSize,
                        CustomIconSpriteName = Helpers.CommonUIHelpers.GetIconVolume()
                    },
                    NFormatHelperEnums.ValueFormatLong.DefaultWithSign);

            }
            RefreshRepairWorkshopTabCapacityProgressBar(instantly: false);
        }

        /// <summary>
        /// Routed through SetViewComposition so the workshop toggle is switched on along with the
        /// view.
        /// </summary>
        private void OnShowRepairWorkshopRequested()
        {
            SetViewComposition(ViewComposition.RepairWorkshop);
        }
    }
}
