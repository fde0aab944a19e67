/*
 * Drives the header view: it shows premium currency and three planet resources from the view
 * model, toggles the back, bookmark-search, home and premium controls, and fades the background
 * blur. OnSetup applies the params each time the widget is set up. Update, called every frame,
 * animates premium changes and routes the device back key. Resource changes come from
 * DiscreteUpdateResourcesSystem in two ways. Add and deduct events animate the values and show
 * floating difference notifications. Plain updates set values directly, but are held off while an
 * animation is still running. Cached fields record the last values shown, so only real changes
 * redraw.
 */
using DG.Tweening;
using Core;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System;
using MelveLia.UnityLogClient;
using UI.Helpers;
using UI.NWidgets.NMisc;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NStandalones.Header
{
    public class HeaderStandaloneWidgetView : StandaloneWidgetViewBase<HeaderStandaloneWidgetViewModel, HeaderStandaloneWidgetParams>
    {
        public UIButton BackBtn;
        public UILabel ResourcesPremiumValue;
        public UIButton PremiumBtn;
        public Transform PremiumCoinPivot;

        public ResourcePanelItem PolymerPanelItem;
        public ResourcePanelItem MetalPanelItem;
        public ResourcePanelItem AMPanelItem;
        public UISprite BackgroundBlur;
        public UIWidget ResourcesWidget;
        public UISprite BackgroundShadow;
        public NTable RightTable;
        public EventDelegate BackDelegate;
        public UIButton HomeButton;
        public UIButton SmallButton;

        [SerializeField]
        private UIButton _btnBookmarkSearch;
        public GameObject ContainerHomeButton;
        public GameObject ContainerPremium;
        [SerializeField]
        private AlarmView _alarmView;

        /// <summary>
        /// Time until which instant resource updates are ignored; AnimateResourceChanges pushes it
        /// ResourcesAnimationTime ahead.
        /// </summary>
        private float _lastResourcesUpdateTime;

        private const float PremiumAnimationTime = 1.0f; //in seconds
        private const float ResourcesAnimationTime = 2.0f; //in seconds

        private uint _cachedPremium;
        /// <summary>
        /// Starting at double.MinValue makes the first comparison in AnimateResourceChanges or
        /// UpdateResourcesInstant differ by far more than 0.001. For example, 500 polymer against
        /// MinValue counts as a change, so every resource is drawn on the first pass.
        /// </summary>
        private double _cachedPoly = double.MinValue;
        private double _cachedMetal = double.MinValue;
        private double _cachedAm = double.MinValue;
        /// <summary>
        /// Starting at true means a first setup with ShowBlur false still runs the fade to alpha 0
        /// in OnSetup.
        /// </summary>
        private bool _currentBlurState = true;

        private HeaderStandaloneWidget.ResourcePanelState _currentResPanelState = HeaderStandaloneWidget.ResourcePanelState.Normal;
        private HeaderStandaloneWidget.BackBtnState _currentBackBtnState = HeaderStandaloneWidget.BackBtnState.Icon;
        private Tween _blurTween;

        public static EventTrigger GoToMainScreen = new EventTrigger();
        public static EventTrigger GoToGalaxyScreen = new EventTrigger();
        public static EventTrigger GoToBaseScreen = new EventTrigger();


        /// <summary>
        /// Returns the big home button while it is active, otherwise the small one.
        /// </summary>
        public UIButton CurrentHomeButton => HomeButton.gameObject.activeSelf ? HomeButton : SmallButton;

        public void Update()
        {
            if (ViewModel.User != null)
            {
                // Premium is a uint; the values are copied into longs so the difference can be
                // negative. A drop from 100 to 40 gives -60 instead of wrapping.
                if (_cachedPremium != ViewModel.Premium)
                {
                    long oldPremiumValue = _cachedPremium;
                    long newPremium = _cachedPremium = ViewModel.Premium;
                    
                    ResourcesPremiumValue.AnimateValue(newPremium, QUATELOR.Widgets.NAnimatedData.ReductFormatLong);
                    ShowPremiumDiffEffect(oldPremiumValue, newPremium);

                    // Logs the signed premium change, for example "-60".
                    LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(), LogCmdEnum.prem.ToString(), $"{ newPremium - oldPremiumValue }");
                }
            }

            bool onlyMainOpened = QUATELORSystem.Instance.IsOnlyMainScreenOpened();

            // The back key is consumed only when more than the main screen is open and no
            // deprecated dialog is showing. On the main screen alone, the key is left for other
            // handlers.
            if (!onlyMainOpened && !QUATELOR.Deprecated.Dialogs.QUATELORDialog.DialogIsOpened)
                if (Core.MainApplication.Instance.BackKey.ConsumeBackKey())
                    OnBackBtnPressed();
        }

        protected override void OnInitialized()
        {
            SetupInterfaceAnimations();
            _alarmView.Initialize();
        }

        protected override void OnDeinitialized()
        {
            _alarmView.Deinitialize();
            BackBtn.onClick.Clear();
            PremiumBtn.onClick.Clear();

            if (BackgroundShadow != null)
                Destroy(BackgroundShadow.gameObject);

            // BackgroundShadow is destroyed separately above because OnActivated reparents it out
            // of this object's hierarchy, so destroying gameObject would not take it along.
            Destroy(gameObject);
        }

        protected override void OnActivated(bool instantly)
        {
            // Moves the shadow next to the header under the same parent and anchors it to that
            // parent, so it spans the parent rather than the header.
            BackgroundShadow.transform.parent = transform.parent;
            BackgroundShadow.SetAnchor(transform.parent);
            _alarmView.Activate(new AlarmViewParams(), instantly);
        }

        protected override void OnDeactivated(bool instantly)
        {
            _alarmView.Deactivate(instantly);
        }

        protected override void OnSetup(bool instantSetup)
        {
            SetupWidgetState();

            if (ViewModel.User != null)
            {
                // A zero cache is treated as "never set up", so the first setup just sets the
                // label without a diff effect. On later setups the value is set without animation,
                // and any change since the last value is still shown as a notification.
                bool wasSetupped = _cachedPremium != 0;
                long previousPremiumValue = _cachedPremium;
                _cachedPremium = ViewModel.Premium;
                
                ResourcesPremiumValue.SetValue(ViewModel.Premium, QUATELOR.Widgets.NAnimatedData.ReductFormatLong);

                if (wasSetupped && previousPremiumValue != _cachedPremium)
                    ShowPremiumDiffEffect(previousPremiumValue, _cachedPremium);
            }

            if (ViewParams.ShowBlur != _currentBlurState)
            {
                var blurReceiver = BackgroundBlur.GetComponent<CameraRenderBlurReceiver>();
                
                // The blur receiver is turned on before fading in. It is only turned off in
                // OnComplete after fading out, so the blur stays rendered while it fades.
                if (ViewParams.ShowBlur)
                    blurReceiver.enabled = true;
                
                // Stops any fade still running, so only the latest target alpha is pursued.
                _blurTween.Kill();

                _blurTween = DOTween.To(() => BackgroundBlur.alpha, value => BackgroundBlur.alpha = value, ViewParams.ShowBlur ? 1.0f : 0.0f, 0.15f)
                    .SetEase(Ease.Linear).OnComplete(() =>
                    {
                        blurReceiver.enabled = ViewParams.ShowBlur;
                    });
            }

            // The current-state fields are updated only after the comparison above, so the next
            // setup compares against this one.
            _currentBackBtnState = ViewParams.backBtnState;
            _currentResPanelState = ViewParams.resPanelState;
            _currentBlurState = ViewParams.ShowBlur;
        }

        private void SetupWidgetState()
        {
            // The back button and the bookmark-search button are mutually exclusive: search shows
            // exactly when the back state is None.
            BackBtn.gameObject.SetActive(ViewParams.backBtnState != HeaderStandaloneWidget.BackBtnState.None);
            _btnBookmarkSearch.gameObject.SetActive(ViewParams.backBtnState == HeaderStandaloneWidget.BackBtnState.None);
            switch (ViewParams.resPanelState)
            {
                case HeaderStandaloneWidget.ResourcePanelState.None:
                    ResourcesWidget.gameObject.SetActive(false);
                    break;
                case HeaderStandaloneWidget.ResourcePanelState.Normal:
                    ResourcesWidget.gameObject.SetActive(true);
                    break;
            }

            switch (ViewParams.homeButtonState)
            {
                case HeaderStandaloneWidget.HomeButtonState.None:
                    ContainerHomeButton.gameObject.SetActive(false);
                    ContainerPremium.gameObject.SetActive(false);
                    break;
                case HeaderStandaloneWidget.HomeButtonState.Normal:
                    ContainerHomeButton.gameObject.SetActive(true);
                    ContainerPremium.gameObject.SetActive(true);
                    break;
            }

            // Relayouts the right table after controls were shown or hidden, so the visible items
            // close up.
            RightTable.Reposition();
        }

        protected override void Subscribe()
        {
            // AddIfNotPresent keeps repeated Subscribe calls from attaching the same handler
            // twice.
            PremiumBtn.onClick.AddIfNotPresent(OnBuyBtnPressed);
            BackBtn.onClick.AddIfNotPresent(OnBackBtnPressed);
            _btnBookmarkSearch.onClick.AddIfNotPresent(OnBookmarkSearchButtonPressed);

            // Add and deduct events carry the change and drive the animated path. The plain
            // subscription drives UpdateResourcesInstant.
            GameClient.Instance.DiscreteUpdateResourcesSystem.SubscribeToChange(ResourcesAdded, ResourcesDeducted);
            GameClient.Instance.DiscreteUpdateResourcesSystem.Subscribe(UpdateResourcesInstant);
        }

        private void OnBookmarkSearchButtonPressed()
        {
            MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.Bookmarks, new SubwindowScreenParameters());
        }

        private void OnGoToMainScreen()
        {
            _btnBookmarkSearch.gameObject.SetActive(false);
        }

        private void OnGoToGalaxyScreen()
        {
            _btnBookmarkSearch.gameObject.SetActive(false);
        }

        private void OnGoToBaseScreen()
        {
            _btnBookmarkSearch.gameObject.SetActive(true);
        }

        protected override void Unsubscribe()
        {
            _btnBookmarkSearch.onClick.RemoveIfPresent(OnBookmarkSearchButtonPressed);
            PremiumBtn.onClick.RemoveIfPresent(OnBuyBtnPressed);
            BackBtn.onClick.RemoveIfPresent(OnBackBtnPressed);

            GameClient.Instance.DiscreteUpdateResourcesSystem.UnsubscribeToChange(ResourcesAdded, ResourcesDeducted);
            GameClient.Instance.DiscreteUpdateResourcesSystem.Unsubscribe(UpdateResourcesInstant);

            // Clears any back override so it does not persist into the next use of the header.
            BackDelegate = null;
        }

        private void ResourcesDeducted(RemoveResourcesReason reason, Resources resources)
        {
            AnimateResourceChanges(resources, false);
        }

        private void ResourcesAdded(AddResourcesReason reason, Resources resources)
        {
            AnimateResourceChanges(resources, true);
        }

        private void AnimateResourceChanges(Resources resourcesDiff, bool added)
        {
            // Blocks UpdateResourcesInstant for the animation length. A change at time 10 holds
            // off instant updates until time 12, so the counting animation is not overwritten.
            _lastResourcesUpdateTime = Time.time + ResourcesAnimationTime;

            var newResources = ViewModel.Resources;

            // Redraws only resources whose new value differs from the cached one by more than
            // 0.001. The notifications below instead use the event's own difference.
            var setPoly = Math.Abs(newResources.Polymer - _cachedPoly) > 0.001f;
            var setMetal = Math.Abs(newResources.Metal - _cachedMetal) > 0.001f;
            var setAm = Math.Abs(newResources.AM - _cachedAm) > 0.001f;

            SetResources(setPoly, setMetal, setAm, true);

            // Notifications are placed bottom-left with a fixed offset from each resource label.
            // ShowPremiumDiffEffect uses the same layout.
            var notificationData = new ValueChangeNotificationWidgetParams
            {
                Pivot = UIWidget.Pivot.BottomLeft,
                AnchorPivot = UIWidget.Pivot.BottomLeft,
                FontSize = 18,
                CustomIconSpriteName = string.Empty,
                LocalOffset = new Vector3(-12.0f, -65.0f, 0.0f),
                ForceLocalMapMode = true
            };
            
            // The event's amounts are signed by the event type, so a deduction of 250 metal is
            // shown as -250. The cast to long truncates toward zero, so 12.7 shows as 12.
            var sign = added ? 1L : -1L;

            if (Math.Abs(resourcesDiff.Polymer) > 0.001f)
                QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget.ShowValueChangeNotificationLong(PolymerPanelItem.GetLabel(), sign * (long)resourcesDiff.Polymer, notificationData, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.DefaultWithSign);

            if (Math.Abs(resourcesDiff.Metal) > 0.001f)
                QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget.ShowValueChangeNotificationLong(MetalPanelItem.GetLabel(), sign * (long)resourcesDiff.Metal, notificationData, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.DefaultWithSign);

            if (Math.Abs(resourcesDiff.AM) > 0.001f)
                QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget.ShowValueChangeNotificationLong(AMPanelItem.GetLabel(), sign * (long)resourcesDiff.AM, notificationData, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.DefaultWithSign);
        }

        /// <summary>
        /// Updates the cache before the panel item, so later comparisons use the value now on
        /// screen. Capacity comes from the view model for each resource.
        /// </summary>
        private void SetResources(bool setPoly, bool setMetal, bool setAm, bool animate = false)
        {
            if (setPoly)
            {
                _cachedPoly = ViewModel.Resources.Polymer;
                PolymerPanelItem.SetResourceAmount(_cachedPoly, ViewModel.ResourcesCapacity.Polymer, animate);
            }
            if (setMetal)
            {
                _cachedMetal = ViewModel.Resources.Metal;
                MetalPanelItem.SetResourceAmount(_cachedMetal, ViewModel.ResourcesCapacity.Metal, animate);
            }
            if (setAm)
            {
                _cachedAm = ViewModel.Resources.AM;
                AMPanelItem.SetResourceAmount(_cachedAm, ViewModel.ResourcesCapacity.AM, animate);
            }
        }

        private void UpdateResourcesInstant()
        {
            // Returns while an add or deduct animation is still playing; once it ends, the next
            // call brings the panels up to date.
            if (_lastResourcesUpdateTime > Time.time) //play animation until its finished
                return;

            var newResources = ViewModel.Resources;

            var setPoly = Math.Abs(newResources.Polymer - _cachedPoly) > 0.001f;
            var setMetal = Math.Abs(newResources.Metal - _cachedMetal) > 0.001f;
            var setAm = Math.Abs(newResources.AM - _cachedAm) > 0.001f;

            bool hasChanges = setPoly || setMetal || setAm;

            if (!hasChanges)
                return;

            // Sets values without animation, and only for resources that changed.
            SetResources(setPoly, setMetal, setAm);
        }

        private void SetupInterfaceAnimations()
        {
            // The panel items count over ResourcesAnimationTime, which matches the block window
            // set in AnimateResourceChanges. Premium counts over one second with an OutExpo ease.
            PolymerPanelItem.SetupAnimationTime(ResourcesAnimationTime);
            MetalPanelItem.SetupAnimationTime(ResourcesAnimationTime);
            AMPanelItem.SetupAnimationTime(ResourcesAnimationTime);
            ResourcesPremiumValue.AnimatedData.Setup(PremiumAnimationTime, Ease.OutExpo);
        }

        private void ShowPremiumDiffEffect(long previous, long newPremium)
        {
            var notificationData = new ValueChangeNotificationWidgetParams
            {
                Pivot = UIWidget.Pivot.BottomLeft,
                AnchorPivot = UIWidget.Pivot.BottomLeft,
                FontSize = 18,
                CustomIconSpriteName = string.Empty,
                LocalOffset = new Vector3(-12.0f, -65.0f, 0.0f),
                ForceLocalMapMode = true
            };

            // Shows newPremium minus previous with a sign, for example +25 when the total goes
            // from 75 to 100.
            QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget.ShowValueChangeNotificationLong(ResourcesPremiumValue, newPremium - previous, notificationData, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.DefaultWithSign);
        }

        private void OnBackBtnPressed()
        {
            // A valid BackDelegate replaces the default navigation; without one, the screen system
            // goes back one step.
            if (BackDelegate != null && BackDelegate.isValid) 
                BackDelegate.Execute();
            else
                QUATELORSystem.Instance.Back();
        }

        private void OnBuyBtnPressed()
        {
            // Opens the promo actions screen with no parameters.
            ShowUIScreen.ShowPromoActionsScreen(null);
        }
    }
}
