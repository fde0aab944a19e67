/*
 * Runs the game's UI screens, creating each screen from a cached prefab on first use and placing
 * it under the UI camera. It keeps one current screen with its parameters, a back stack of history
 * entries and an optional registered main screen, which is shown again when nothing else is open.
 * Every show passes through the private ShowScreen. That method compares old and new parameters to
 * decide whether to show the screen, push the old one to history and hide it, then switches the
 * standalone widgets, adjusts the game view cameras and framerate, and wires up routing buttons
 * once the screen reports them. Back pops the history and skips Subsequents entries. Init must run
 * first because it publishes the static Instance and finds the UI camera that later lookups use;
 * Reset and FullReset tear everything down.
 */
using System.Collections.Generic;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Screens.Deprecated;

using System;
using System.Collections;
using System.Linq;
using Client.Base;
using Client.Helpers;
using Client.Wrappers;
using Core;
using Core.ErrorHandling;
using Core.Hardware;
using static Core.Hardware.MainPerformance;
using Core.Versioning;
using Game;
using Game.LocalMode.Helpers;
using QUATELOR.Common;
using QUATELOR.Common.NMasking;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Particles;
using QUATELOR.TrailEffects;
using UI.NScreens.NLocalMapScreen;
using UI.NStandalones;
using UnityEngine;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Logic.Parameters;
using UI.NScreens.NBuildingScreen;
using QUATELOR.Widgets;
using EventType = SA.Shared.Logic.Parameters.EventType;

namespace QUATELOR
{
    /// <summary>
    /// Init sets the single live instance into Instance and FullReset sets it back to null. The
    /// static helpers such as ScreenIsOpened read that instance and return false while it is null.
    /// </summary>
    public class QUATELORSystem
    {
        public static QUATELORSystem Instance { get; private set; }
        public IUIEvents UIEvents { get; private set; }
        public ClientDeferredEvents ClientDeferredEvents { get; private set; }
        public NTrailEffectSystem TrailEffectSystem { get; private set; }
        public UINavigationSystem NavigationSystem { get; private set; }
        public NParticleSystem ParticleSystem { get; private set; }
        public GameObject UICameraObject { get; private set; }
        public QUATELORScreen CurrentScreen { get; private set; }
        /// <summary>
        /// Finds the child "QUATELORContextMenu" under the UI camera on first access and caches it.
        /// Reset drops the cache, so the next access searches again. UICameraObject must already be
        /// set by Init.
        /// </summary>
        private ContextMenuStandaloneWidget ContextMenu => _contextMenu ??= (UICameraObject.transform.Find("QUATELORContextMenu")).GetComponent<ContextMenuStandaloneWidget>();

        /// <summary>
        /// True while a real screen is open (see ScreenIsOpened) or while a deprecated dialog is
        /// open, so other input can be blocked.
        /// </summary>
        public static bool OnlyUIIsInteractable => ScreenIsOpened || QUATELORDialog.DialogIsOpened;

        /// <summary>
        /// Refines NGUI's isOverUI. When the last raycast hit a collider tagged "UIBackground", the
        /// pointer does not count as over UI. When no collider was hit, isOverUI is returned
        /// unchanged.
        /// </summary>
        public static bool IsOverUIExceptBackground
        {
            get
            {
                var isOverUI = UICamera.isOverUI;

                return UICamera.lastHit.collider == null ? isOverUI : isOverUI && UICamera.lastHit.collider.gameObject.tag != TagBackground;
            }
        }

        /// <summary>
        /// Undefined and GlobalMap count as "no screen". A null current type, as left by Reset or
        /// HideAllExceptMain, also gives false.
        /// </summary>
        public static bool ScreenIsOpened => Instance != null
                                             && Instance._currentScreenType.HasValue
                                             && Instance._currentScreenType.Value != ScreenType.Undefined
                                             && Instance._currentScreenType.Value != ScreenType.GlobalMap;

        /// <summary>
        /// The order matters. Instance is set before anything can query it. UICameraObject is
        /// looked up by scene path and is needed later by FindOrCreateScreen, GetWidget and
        /// ContextMenu. The asset cache is created last; GetScreensToLoad, AddScreenAsset and
        /// FindOrCreateScreen all depend on it.
        /// </summary>
        public void Init(QUATELORSettings settings)
        {
            _settings = settings;
            Instance = this;

            UIEvents = new BaseUIEvents();
            ParticleSystem = new NParticleSystem();
            ClientDeferredEvents = new ClientDeferredEvents();

            NavigationSystem = new UINavigationSystem();

            TrailEffectSystem = new NTrailEffectSystem();
            UICameraObject = GameObject.Find("-UICommon/UICamera");

            TrailEffectSystem.Init();
            _screenAssets = new ScreenAssetsCache();
        }

        /// <summary>
        /// Tears down the UI state. Particle and trail systems are reset when they exist, history
        /// and interest points are cleared, and every created screen is hidden and then destroyed.
        /// </summary>
        public void Reset(bool isFullReset = false)
        {
            ParticleSystem?.Reset();

            TrailEffectSystem?.Reset();

            ClearHistory();
            EventPointInterestHelpers.Clear();
            // Each screen is hidden with isBack false before Unity's Destroy, which only removes
            // the object at the end of the frame.
            for (int i = 0; i < _screens.Count; i++)
            {
                var screen = _screens[i];
                screen.Hide(false);
                UnityEngine.Object.Destroy(screen.gameObject);
            }
            // Disposes the widgets from the front one at a time until the list is empty, removing
            // each entry after its Dispose call.
            while (_widgets.Count > 0)
            {
                _widgets[0].Dispose();
                _widgets.RemoveAt(0);
            }

            _screens.Clear();

            _currentScreenType = null;
            _contextMenu = null;

            
        }

        /// <summary>
        /// A no-op when no instance exists. Afterwards Instance is null, so ScreenIsOpened reports
        /// false until a new Init.
        /// </summary>
        public static void FullReset()
        {
            if (Instance != null)
            {
                Instance.Reset(false);
                Instance = null;
            }
        }

        /// <summary>
        /// Hides every screen whose type is not the registered main type. If the hidden one was
        /// current, the current screen, type and parameters are cleared so that a later ShowScreen
        /// does not compare against it. History is left as it is.
        /// </summary>
        public void HideAllExceptMain()
        {
            for (var i = 0; i < _screens.Count; i++)
            {
                var screen = _screens[i];
                if (!IsMainScreen(screen.ScreenType))
                {
                    var isCurrentScreen = CurrentScreen == screen;
                    screen.Hide(false);
                    if (isCurrentScreen)
                    {
                        CurrentScreen = null;
                        _currentParameters = null;
                        _currentScreenType = null;
                    }
                }
            }
        }

        /// <summary>
        /// A coroutine that creates screens ahead of time according to device performance. A screen
        /// is created when the status's int value is at least its LoadOnStart value. For example, a
        /// status with int value 2 loads screens whose LoadOnStart is 1 or 2, but not 3; entries
        /// set to None are skipped. It yields one frame after each creation to spread the
        /// instantiation cost.
        /// </summary>
        public IEnumerator LoadStartScreens(PerformanceStatus status)
        {
            var intStatus = (int)status;
            foreach (var screenSettings in _settings.Screens)
            {
                if (screenSettings.LoadOnStart == QUATELORSettings.LoadOnStartType.None)
                {
                    continue;
                }

                if (intStatus >= (int)screenSettings.LoadOnStart)
                {
                    FindOrCreateScreen(screenSettings.Type);
                    yield return 0;
                }
            }

            // The nickname-change screen is also created for users who have passed the tutorial,
            // without a yield after it.
            var user = GameClient.Instance?.User;
            if (user != null && user.PassedTutorial)
            {
                FindOrCreateScreen(ScreenType.NicknameChange);
            }
        }

        /// <summary>
        /// Returns the settings entries whose prefab is not yet in the cache. Loading them and
        /// passing each one to AddScreenAsset is left to the caller.
        /// </summary>
        public List<QUATELORSettings.ScreenSource> GetScreensToLoad()
        {
            return _settings.Screens
                .Where(s => !_screenAssets.IsAssetLoaded(s.Type)).ToList();
        }

        public void AddScreenAsset(ScreenType type, GameObject screenAsset)
        {
            _screenAssets.AddScreenAsset(type, screenAsset);
        }

        public bool IsAssetLoaded(ScreenType type)
        {
            return _screenAssets.IsAssetLoaded(type);
        }

        public void OpenAndRegisterMainScreen(ScreenType screenType)
        {
            OpenAndRegisterMainScreen(screenType, new BaseScreenParameters(true, false));
        }

        /// <summary>
        /// Hides the previous main screen and clears history before showing the new one, so the
        /// back stack never reaches past the main screen. A null parameters object becomes the
        /// default BaseScreenParameters(true, false). If ShowScreen refuses the type and returns
        /// null, the registration still records the type, with a null Screen.
        /// </summary>
        public void OpenAndRegisterMainScreen(ScreenType screenType, AbstractScreenParameters parameters)
        {
            CloseAndUnregisterMainScreen();

            ClearHistory();
            if (parameters == null)
            {
                parameters = new BaseScreenParameters(true, false);
            }
            var screen = ShowScreen(screenType, parameters);

            _mainScreenRegistration = new MainScreenRegistration
            {
                Type = screenType,
                Screen = screen
            };
        }

        /// <summary>
        /// Returns without doing anything when there is no registration or its Screen is null. In
        /// that second case the registration is kept.
        /// </summary>
        public void CloseAndUnregisterMainScreen()
        {
            if (_mainScreenRegistration == null || _mainScreenRegistration.Screen == null)
            {
                return;
            }

            _mainScreenRegistration.Screen.Hide(false);
            _mainScreenRegistration = null;
        }

        public bool IsOnlyMainScreenOpened()
        {
            return CurrentScreen != null && IsMainScreen(CurrentScreen.ScreenType);
        }
        /// <summary>
        /// Main-screen identity is decided by type alone, not by instance.
        /// </summary>
        private bool IsMainScreen(ScreenType type)
        {
            return _mainScreenRegistration != null && _mainScreenRegistration.Type == type;
        }

        public QUATELORScreen ShowScreenAndClearHistory(ScreenType screenType)
        {
            return ShowScreenAndClearHistory(screenType, new BaseScreenParameters(true, false));
        }

        /// <summary>
        /// History is cleared only after a successful show. By then ShowScreen has already pushed
        /// the previous screen, and that entry is thrown away too. On a null result the history is
        /// left untouched.
        /// </summary>
        public QUATELORScreen ShowScreenAndClearHistory(ScreenType screenType, AbstractScreenParameters parameters)
        {
            var screen = ShowScreen(screenType, parameters);
            if (screen != null)
            {
                ClearHistory();
            }
            return screen;
        }

        /// <summary>
        /// The result of the non-generic ShowScreen is used directly. Use this only for types that
        /// ShowScreen does not refuse, such as StarGate, and that it does not skip.
        /// </summary>
        public T ShowScreen<T>(ScreenType screenType) where T : QUATELORScreen
        {
            return ShowScreen(screenType, new BaseScreenParameters(true, false)).gameObject.GetComponent<T>();
        }


        public QUATELORScreen ShowScreen(ScreenType screenType)
        {
            return ShowScreen(screenType, new BaseScreenParameters(true, false));
        }

        /// <summary>
        /// Public entry point that applies feature gates before the real show. The AnsibleRing
        /// building and the corporation screens show "coming soon" and return null while the
        /// Corporations feature is unavailable. StarGate always does this.
        /// </summary>
        public QUATELORScreen ShowScreen(ScreenType screenType, AbstractScreenParameters parameters)
        {
            var mainApplication = MainApplication.Instance;
            var mainVersioning = mainApplication.MainVersioning;

            if (screenType == ScreenType.Building)
            {
                var nEntityScreenParameters = parameters as NEntityScreenParameters;
                if (nEntityScreenParameters != null &&
                    !mainVersioning.CheckIfAvailable(MainVersioning.Functionality.Corporations) &&
                    nEntityScreenParameters.EntityID == "AnsibleRing")
                {
                    mainVersioning.ShowComingSoon();
                    return null;
                }
            }

            if (screenType == ScreenType.CorporationMain)
            {
                if (!mainVersioning.CheckIfAvailable(MainVersioning.Functionality.Corporations))
                {
                    mainVersioning.ShowComingSoon();
                    return null;
                }


                if (!UserPlanetHelper.CheckIfCanShowCorporationWindow())
                {
                    return null;
                }

                // Players outside a corporation are sent to the lobby instead. From here on, the
                // lobby type is used for lookup, history and widgets.
                if (!GameClient.Instance.User.Corporations.InCorporation)
                {
                    screenType = ScreenType.CorporationLobby;
                }
            }

            if (screenType == ScreenType.StarGate)
            {
                mainVersioning.ShowComingSoon();
                return null;
            }

            // FindOrCreateScreen returns null only when the type has no settings entry, which
            // leads to the exception below.
            var screen = FindOrCreateScreen(screenType);
            if (screen != null)
            {
                if (screenType == ScreenType.CorporationCreation)
                {
                    // Corporation creation needs local-map base mode, so it is switched to first
                    // when another mode is active.
                    if (GameSceneManager.CurrentGameModeType !=
                        Game.Common.Modes.GameModeType.Base)
                    {
                        mainApplication.GetScene<GameSceneManager>().ActivateLocalMapMode(false, false);
                    }
                }

                if (CurrentScreen != null)
                {
                    // Records which screen was current when this one opened, before the current
                    // screen is replaced below.
                    screen.LastScreenType = CurrentScreen.ScreenType;
                }

                return ShowScreen(screen, screenType, parameters, true);
            }

            throw new Exception("Unable to get the screen " + screenType);
        }

        /// <summary>
        /// The core show sequence; both public ShowScreen and Back end up here. It reports and logs
        /// first, even when the show is then skipped. The steps that follow read the outgoing
        /// _currentScreenType and _currentParameters. PushCurrentToHistory, ScreenNeedsHiding and
        /// HideParentWindowOfNeeded must therefore run before those fields are overwritten.
        /// </summary>
        private QUATELORScreen ShowScreen(QUATELORScreen screen, ScreenType screenType, AbstractScreenParameters parameters, bool pushToHistory, QUATELORScreen.ShowType showType = QUATELORScreen.ShowType.Open)
        {
            SharedActionsReporter.Instance.Get().ReportCommon(ReportedUserActionType.ScreenOpen, screenType.ToString());
            Core.MainApplication.Instance.Analytics.UI.LogScreen(screen, screenType, parameters);

            var startTime = Time.time;
            uLogger.Log("Showing screen " + screenType + " at " + startTime, uLogLevel.Info);

            // Skipped when the same type is requested with parameters that are equal to or less
            // detailed than the current ones.
            if (!ScreenIsWorthShowing(screenType, _currentScreenType, parameters, _currentParameters))
            {
                // CurrentScreen can be null here while _currentScreenType still names the type,
                // because HideCurrentScreen clears only CurrentScreen. In that case the skip
                // returns null.
                if (CurrentScreen != null && CurrentScreen.ScreenType == screenType)
                {
                    uLogger.Log("Returning current screen " + screenType, uLogLevel.Debug, "QUATELORSystem");
                    return CurrentScreen;
                }

                uLogger.Log("Skip showing " + screenType, uLogLevel.Debug, "QUATELORSystem");
                return null;
            }

            // Routes stay unavailable to GetRoute from this point until SetupRouting runs for the
            // new screen.
            IsRoutesReady = false;

            var baseScreen = CurrentScreen as UI.NScreens.NLocalMapScreen.BaseScreen;
            if (baseScreen != null)
            {
                baseScreen.HideBuildingMenu(true, true, true);
            }

            if (HeaderWidget != null)
            {
                HeaderWidget.BackDelegate = null;
            }

            PushCurrentToHistory(screenType, parameters, pushToHistory);
            if (ScreenNeedsHiding(screenType, _currentScreenType, parameters, _currentParameters))
            {
                // closeEvenMain is true, so the main screen can be hidden here without falling
                // back to ShowMainScreen. isBack is taken from the Back bit of showType.
                HideCurrentScreen(true, false, (showType & QUATELORScreen.ShowType.Back) != 0);
            }

            SwitchWidgets(screenType, parameters);
            HideParentWindowOfNeeded(screenType, parameters);

            CurrentScreen = screen;
            _currentScreenType = screenType;
            _currentParameters = parameters;
            UpdateViewController(screenType);

            // If Show throws, a reloadable error is reported and the new current screen is hidden.
            // HideCurrentScreen then shows the main screen, so the value returned below may be the
            // main screen or null rather than the requested one.
            var isShown = false;
            try
            {
                parameters.ShowType = showType;
                screen.Show(parameters, pushToHistory, startTime);
                isShown = true;
            }
            catch (Exception ex)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "ShowScreen", "Error showing screen " + ex));
                HideCurrentScreen(false, false);
            }

            if (isShown)
            {
                // When the screen has not built its routes yet, SetupRouting is subscribed and
                // removes itself when it runs. Until then BackRouteBtn is null.
                if (!screen.RoutesCreated)
                {
                    screen.OnRoutesCreated += SetupRouting;
                    BackRouteBtn = null;
                    IsRoutesReady = false;
                }
                else
                {
                    SetupRouting();
                }
            }
            if (OnShow != null)
            {
                OnShow.Publish(CurrentScreen, parameters);
            }

            return CurrentScreen;
        }

        /// <summary>
        /// Pushes the outgoing screen onto the back stack. Nothing is pushed when there is no
        /// current screen, when pushToHistory is false (the Back path), or when the current screen
        /// is the main one. This is why Back from the first screen after main finds an empty
        /// history.
        /// </summary>
        private void PushCurrentToHistory(ScreenType newScreenType, AbstractScreenParameters newScreenParameters, bool pushToHistory)
        {
            if (CurrentScreen == null || !pushToHistory || _currentScreenType == null || IsMainScreen(_currentScreenType.Value))
            {
                return;
            }

            // The screen may replace its stored parameters with up-to-date ones before they are
            // saved, and that replacement also becomes _currentParameters. Its PushToHistory flag
            // can then opt out.
            _currentParameters = CurrentScreen.GetActualScreenParametersForUISystem(_currentParameters);
            if (!_currentParameters.PushToHistory)
            {
                return;
            }

            if (ScreenIsWorthPushingToHistory(newScreenType, _currentScreenType, newScreenParameters, _currentParameters))
            {
                PushScreenToHistory(_currentScreenType.Value, _currentParameters);
            }
        }

        /// <summary>
        /// When a window opens over a current subwindow, the window beneath that subwindow is also
        /// hidden. That is the latest Window-class history entry. It stays visible when it is the
        /// same type that is being opened.
        /// </summary>
        private void HideParentWindowOfNeeded(ScreenType newScreenType, AbstractScreenParameters newScreenParameters)
        {
            if (!newScreenParameters.IsWindow)
            {
                return;
            }

            if (_currentParameters == null || !_currentParameters.IsSubWindow)
            {
                return;
            }

            var lastScreenItemInHistory = FindLastScreenItemInHistory();
            if (lastScreenItemInHistory == null || newScreenType == lastScreenItemInHistory.Value.ScreenType)
            {
                return;
            }

            var screen = FindScreen(lastScreenItemInHistory.Value.ScreenType);
            if (screen != null)
            {
                screen.Hide(false);
            }
        }

        /// <summary>
        /// Returns null for a type with no settings entry. UpdateViewController and OnScreenHidden
        /// use the result without a null check.
        /// </summary>
        private QUATELORSettings.ScreenSource GetSettings(ScreenType screenType)
        {
            return _settings.Screens.FirstOrDefault(x => x.Type == screenType);
        }

        /// <summary>
        /// Sets the framerate and the game view cameras from the screen's visibility setting.
        /// FullScreen and TransparentBackground select the interface framerate. Partial selects the
        /// game framerate only for Undefined, and it also clears the history. Any other visibility
        /// value leaves the framerate unchanged.
        /// </summary>
        private void UpdateViewController(ScreenType screenType)
        {
            var screenSource = GetSettings(screenType);
            var isPartialScreen = false;
            var isTransparentBackground = false;
            var isFullScreen = false;

            switch (screenSource.Visibility)
            {
                case QUATELORSettings.ScreenVisibilityType.FullScreen:
                    isFullScreen = true;
                    MainApplication.Instance.MainHardware.SetTargetFramerate(MainHardware.FramerateType.Interface);
                    break;
                case QUATELORSettings.ScreenVisibilityType.Partial:
                    isPartialScreen = true;
                    MainApplication.Instance.MainHardware.SetTargetFramerate(screenType == ScreenType.Undefined ? MainHardware.FramerateType.Game : MainHardware.FramerateType.Interface);
                    ClearHistory();
                    break;
                case QUATELORSettings.ScreenVisibilityType.TransparentBackground:
                    isTransparentBackground = true;
                    MainApplication.Instance.MainHardware.SetTargetFramerate(MainHardware.FramerateType.Interface);
                    break;
            }

            // Without an attached views controller, only the framerate and history changes above
            // take effect.
            if (_viewsController != null)
            {
                foreach (var view in _viewsController.Views)
                {
                    // Partial screens keep the world visible. The game camera is activated, and if
                    // the UI camera is active, the view switches back to the usual camera.
                    if (isPartialScreen)
                    {
                        if (view.IsUICameraExistsAndEnabled())
                        {
                            view.ActivateCamera();
                            view.ChangeToUsualCamera();
                        }
                        else
                        {
                            view.ActivateCamera();
                        }
                    }
                    else if (isTransparentBackground)
                    {
                        // Transparent backgrounds render the scene through the UI camera. Every
                        // screen except corporation creation also moves to the planet base.
                        view.DeactivateCamera();
                        view.ChangeToUICamera();
                        if (screenType != ScreenType.CorporationCreation)
                        {
                            LocalMapModeHelper.GoToPlanetBaseWithoutUI();
                        }
                    }
                    else
                    {
                        // FullScreen (and any other visibility) turns off the UI camera. The game
                        // camera stays on only for the screens in _standaloneSubscreens; otherwise
                        // it is switched off after a delay.
                        if (isFullScreen && view.IsUICameraExistsAndEnabled())
                        {
                            view.ChangeToUsualCamera();
                        }
                        if (_standaloneSubscreens.Contains(screenType))
                        {
                            view.ActivateCamera();
                        }
                        else
                        {
                            view.DeactivateCameraWithDelay();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs an attached views controller. pointIndex is used as a direct array index, so it
        /// must lie between 0 and UICameraPoints.Length - 1. A missing building, or one with no
        /// points, ends the whole method, so no view is moved.
        /// </summary>
        public void MoveUIViewCameraToPoint(string buildingName, int pointIndex, float time, bool fromStart, bool animate = false)
        {
            foreach (var view in _viewsController.Views)
            {
                var building = LocalMapModeHelper.GetBuildingVisual(buildingName);
                if (building == null || building.UICameraPoints.Length <= 0)
                {
                    return;
                }
                view.MoveUICameraToPoint(building.UICameraPoints[pointIndex], time, fromStart, animate);

            }
        }



        /// <summary>
        /// Returns the first created screen of that type. A null type matches nothing, because
        /// comparing an enum with a null nullable is false.
        /// </summary>
        public QUATELORScreen FindScreen(ScreenType? screenType)
        {
            return _screens.FirstOrDefault(x => x.ScreenType == screenType);
        }

        /// <summary>
        /// Returns the existing screen, or creates one when the type has a settings entry;
        /// otherwise it returns null. Creation adds the screen to _screens, so there is at most one
        /// screen per type.
        /// </summary>
        public QUATELORScreen FindOrCreateScreen(ScreenType? screenType)
        {
            var screen = FindScreen(screenType);
            if (screen != null)
            {
                return screen;
            }

            var source = _settings.Screens.FirstOrDefault(x => screenType != null && x.Type == screenType.Value);
            if (source != null)
            {
                var instance = _screenAssets.GetScreenAsset(source);
                // The cached prefab is deactivated for the duration of the clone, so the copy
                // starts inactive and Unity does not run its Awake or OnEnable yet. ScreenCreated
                // therefore runs on an inactive object. The prefab's own active flag is restored
                // afterwards.
                var isActive = instance.gameObject.activeSelf;
                instance.gameObject.SetActive(false);
                var screenObject = NGUITools.AddChild(UICameraObject, instance);
                screenObject.name = source.Name;

                screen = screenObject.GetComponent<QUATELORScreen>();
                _screens.Add(screen);

                screen.ScreenCreated();
                instance.gameObject.SetActive(isActive);
            }

            return screen;
        }

        /// <summary>
        /// Removes and destroys one screen. It clears the current state and the main registration
        /// when they refer to that type, so nothing keeps pointing at the destroyed object. The
        /// next FindOrCreateScreen instantiates the type again.
        /// </summary>
        private void DestroyScreen(ScreenType? screenType)
        {
            if (screenType == null)
            {
                uLogger.Log("Null screen type passed for DestroyScreen", uLogLevel.Error);
                return;
            }
            var screen = FindScreen(screenType);
            if (screen == null)
            {
                return;
            }

            uLogger.Log("Destroying screen " + screenType, uLogLevel.Info);
            if (CurrentScreen != null)
            {
                if (CurrentScreen.ScreenType == screenType)
                {
                    CurrentScreen = null;

                    _currentParameters = null;
                    _currentScreenType = null;
                }
            }

            if (IsMainScreen(screenType.Value))
            {
                _mainScreenRegistration = null;
            }

            _screens.Remove(screen);
            UnityEngine.Object.Destroy(screen.gameObject);
        }

        /// <summary>
        /// Re-shows the current screen with its stored parameters, forced to Open, without pushing
        /// history. OnShow gets null parameters here. _currentParameters must be set whenever
        /// CurrentScreen is.
        /// </summary>
        public void OpenCurrentScreen()
        {
            if (CurrentScreen == null)
            {
                return;
            }

            _currentParameters.ShowType = QUATELORScreen.ShowType.Open;
            CurrentScreen.Show(_currentParameters);
            if (OnShow != null)
            {
                OnShow.Publish(CurrentScreen, null);
            }
        }

        /// <summary>
        /// Publishes OnHardBack before hiding. Because history is cleared, the ShowMainScreen
        /// inside HideCurrentScreen finds it empty and shows the main screen.
        /// </summary>
        public void BackToMainScreen()
        {
            OnHardBack.Publish();
            HideCurrentScreen(closeEvenMain: false, clearHistory: true);
        }

        /// <summary>
        /// With closeEvenMain false, the main screen is never hidden, and ShowMainScreen runs after
        /// the hide. With closeEvenMain true, any screen is hidden and nothing is shown in its
        /// place. Only CurrentScreen is cleared; _currentScreenType and _currentParameters remain
        /// for the next ShowScreen comparison.
        /// </summary>
        public void HideCurrentScreen(bool closeEvenMain, bool clearHistory, bool isBack = false, Action afterHideAction = null)
        {
            if (CurrentScreen == null)
            {
                return;
            }

            if (!closeEvenMain)
            {
                if (IsMainScreen(CurrentScreen.ScreenType))
                {
                    uLogger.Log("Unable to hide current screen because it is a main screen", uLogLevel.Debug);
                    return;
                }
            }

            CurrentScreen.Hide(isBack, afterHideAction);
            if (OnHide != null)
            {
                // Published before CurrentScreen is cleared, so subscribers receive the screen
                // that was just hidden.
                OnHide.Publish(CurrentScreen);
            }

            CurrentScreen = null;
            if (clearHistory)
            {
                _screenHistory.Clear();
            }

            if (!closeEvenMain)
            {
                ShowMainScreen();
            }
        }

        /// <summary>
        /// Destroys the given screen when its settings set DestroyOnClose.
        /// </summary>
        public void OnScreenHidden(QUATELORScreen screen)
        {
            if (GetSettings(screen.ScreenType).DestroyOnClose)
            {
                DestroyScreen(screen.ScreenType);
            }
        }

        /// <summary>
        /// When no main screen is registered, Base is registered, which already shows it. The main
        /// screen is then shown only when nothing is current and the history is empty. With history
        /// left, a hide can therefore leave no screen current.
        /// </summary>
        public void ShowMainScreen()
        {
            if (_mainScreenRegistration == null)
            {
                OpenAndRegisterMainScreen(ScreenType.Base);
            }

            if (CurrentScreen != null)
            {
                return;
            }
            if (_screenHistory.Count > 0)
            {
                return;
            }   

            if (_mainScreenRegistration == null)
            {
                throw new Exception("Main screen object is null");
            }

            ShowScreen(_mainScreenRegistration.Type);
        }

        /// <summary>
        /// Republishes OnShow for the current screen with its stored parameters, so listeners can
        /// refresh without a new show.
        /// </summary>
        public void OnScreenRefreshed()
        {
            if (OnShow != null)
            {
                OnShow.Publish(CurrentScreen, _currentParameters);
            }
        }

        /// <summary>
        /// Cases in order. No current screen shows the main screen. An empty history hides the
        /// current screen, which brings back the main one unless the current screen is main. The
        /// main screen with history does nothing. Otherwise the latest usable history entry is
        /// shown with the Back show types.
        /// </summary>
        public void Back()
        {
            if (CurrentScreen == null)
            {
                uLogger.Log("Unable to go Back because CurrentScreen is null", uLogLevel.Debug);
                ShowMainScreen();
                return;
            }

            if (CurrentScreen != null && _screenHistory.Count <= 0)
            {
                HideCurrentScreen(closeEvenMain: false, clearHistory: false);
                ShowMainScreen();
                return;
            }

            if (CurrentScreen != null && IsMainScreen(CurrentScreen.ScreenType))
            {
                uLogger.Log("Unable to go Back because CurrentScreen is main screen", uLogLevel.Debug);
                return;
            }

            QUATELORScreenHistoryItem? historyItem = null;
            if (_screenHistory.Count > 0)
            {
                historyItem = _screenHistory.Pop();
                // Subsequents entries are never shown by Back. A stack of Subsequents,
                // Subsequents, Shop (top first) ends at Shop. A stack holding only Subsequents
                // ends at null and falls through to a plain hide.
                while (historyItem.Value.ScreenType == ScreenType.Subsequents)
                {
                    if (_screenHistory.Count == 0)
                    {
                        historyItem = null;
                        break;
                    }
                    historyItem = _screenHistory.Pop();
                }
            }
            if (historyItem != null)
            {
                var screen = FindOrCreateScreen(historyItem.Value.ScreenType);
                if (screen != null)
                {
                    // Captured before ShowScreen below overwrites _currentParameters with the
                    // history entry's parameters.
                    var isSubWindow = _currentParameters != null && _currentParameters.Class == AbstractScreenParameters.ScreenClass.Subwindow;
                    // Going back from a Window to a Subwindow entry: the subwindow's parent
                    // window, the latest Window-class entry still in history, is shown again
                    // first. It is shown without pushing history, with BackFromScreen, and with
                    // its widgets, so the subwindow reappears over it.
                    if (historyItem.Value.Parameters.Class == AbstractScreenParameters.ScreenClass.Subwindow && _currentParameters != null && _currentParameters.Class == AbstractScreenParameters.ScreenClass.Window)
                    {
                        var prevHistoryItem = FindLastScreenItemInHistory();
                        if (prevHistoryItem != null)
                        {
                            var item = prevHistoryItem.Value;
                            var historyItemScreen = FindOrCreateScreen(item.ScreenType);
                            if (CurrentScreen != null && _currentScreenType != item.ScreenType)
                            {
                                HideCurrentScreen(false, false, true);
                            }
                            if (item.Parameters != null)
                            {
                                item.Parameters.ShowType = QUATELORScreen.ShowType.BackFromScreen;
                                if (historyItemScreen != null)
                                {
                                    historyItemScreen.Show(item.Parameters, false, 0);
                                }
                            }
                            try
                            {
                                SwitchWidgets(item.ScreenType, item.Parameters);
                            }
                            catch (Exception exception)
                            {
                                // A widget switch failure is only logged silently, so the back
                                // navigation still goes ahead.
                                GameError.Silent(GameErrorType.Excp, "Switch Widgets NRE", exception.ToString());
                            }
                        }
                    }

                    // A subwindow being left back to an earlier screen uses
                    // BackFromScreenWithLastScreen; all other cases use Back.
                    var showType = isSubWindow ? QUATELORScreen.ShowType.BackFromScreenWithLastScreen : QUATELORScreen.ShowType.Back;
                    ShowScreen(screen, historyItem.Value.ScreenType, historyItem.Value.Parameters, false, showType);
                }
                else
                {
                    // The popped entry's type could not be created, so the entry is dropped and
                    // only the widgets are hidden.
                    HideAllWidgets();
                }
            }
            else
            {
                HideCurrentScreen(closeEvenMain: false, clearHistory: false, isBack: true);
            }
            // Reached on every path except the three early returns above.
            OnBack.Publish();
        }

        /// <summary>
        /// OnBack.Clear() runs together with the history reset, whenever any caller clears the
        /// history through this method. HideCurrentScreen's clearHistory flag clears only the
        /// stack.
        /// </summary>
        public void ClearHistory()
        {
            OnBack.Clear();
            _screenHistory.Clear();
        }

        public void ShowContextMenu(ContextMenuStandaloneWidget.Parameters parameters)
        {
            ContextMenu.Setup(parameters);
        }

        public void HideContextMenu(bool instantly)
        {
            ContextMenu.Hide(instantly);
        }


        /// <summary>
        /// Stack&lt;T&gt; enumerates from the most recent push, so this returns the newest entry
        /// whose parameters are null or Window-class. The nullable cast makes an empty result null
        /// instead of a default struct.
        /// </summary>
        private QUATELORScreenHistoryItem? FindLastScreenItemInHistory()
        {
            return _screenHistory.Where((screenHistoryItem) =>
                screenHistoryItem.Parameters == null || screenHistoryItem.Parameters.Class == AbstractScreenParameters.ScreenClass.Window
            ).Select(screenHistoryItem => (QUATELORScreenHistoryItem?)screenHistoryItem).FirstOrDefault();
        }

        private void PushScreenToHistory(ScreenType screenType, AbstractScreenParameters parameters)
        {
            _screenHistory.Push(new QUATELORScreenHistoryItem(screenType, parameters));
            uLogger.Log("ScreenHistory.Push " + screenType + parameters, uLogLevel.Debug, "QUATELORSystem");
        }

        /// <summary>
        /// "current" here means the incoming screen and "prev" the one on display. A different
        /// type, or no previous type, is always shown. The same type is shown only when the new
        /// parameters are neither equal to nor less detailed than the old ones.
        /// </summary>
        private bool ScreenIsWorthShowing(ScreenType currentScreenType, ScreenType? prevScreenType,
            AbstractScreenParameters currentParameters, AbstractScreenParameters prevParameters)
        {
            if (currentScreenType != prevScreenType || prevScreenType == null)
            {
                return true;
            }

            var compareResult = currentParameters.CompareWith(prevParameters);
            return compareResult != ScreenParametersCompareResult.I_AM_EQUAL
                   && compareResult != ScreenParametersCompareResult.I_AM_LESS_DETAILED;
        }

        /// <summary>
        /// The same building type is always pushed, so moving from one building to another keeps a
        /// back step. Other same-type changes are pushed only when the parameters are totally
        /// different.
        /// </summary>
        private bool ScreenIsWorthPushingToHistory(ScreenType currentScreenType, ScreenType? prevScreenType,
            AbstractScreenParameters currentParameters, AbstractScreenParameters prevParameters)
        {
            if (currentScreenType != prevScreenType || prevScreenType == null)
            {
                return true;
            }

            if (prevScreenType != null && currentScreenType == prevScreenType && currentScreenType == ScreenType.Building)
            {
                return true;
            }

            var compareResult = currentParameters.CompareWith(prevParameters);
            return compareResult == ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
        }

        /// <summary>
        /// A same-type show never hides, because the same screen object is shown again. Across
        /// types, a new window always hides the current screen. A new subwindow hides it only when
        /// the current screen is also a subwindow; the property pattern treats null previous
        /// parameters as not a subwindow.
        /// </summary>
        private bool ScreenNeedsHiding(ScreenType currentScreenType, ScreenType? prevScreenType,
            AbstractScreenParameters currentParameters, AbstractScreenParameters prevParameters)
        {
            if (currentScreenType != prevScreenType || prevScreenType == null)
            {
                return currentParameters.IsWindow || (currentParameters.IsSubWindow && prevParameters is { IsSubWindow: true });
            }

            return false;
        }

        /// <summary>
        /// Matches an existing permanent entry with the same context and a target with the same
        /// name.
        /// </summary>
        public bool Has(EventPointInterestHelper point)
        {
            var match = EventPointInterestHelpers.FirstOrDefault(p => p.IsPermanent && p.Context == point.Context && p.Target.name == point.Target.name);
            return EventPointInterestHelpers.Count > 0 && match != null;
        }

        /// <summary>
        /// Skipped when an equal permanent entry exists. For Tap and TapOrDrag points, entries with
        /// the same target instance are overwritten in place with the new point. The point is then
        /// appended in every case, so it can be listed more than once.
        /// </summary>
        public void AddNewEventPointInterest(EventPointInterestHelper point)
        {
            if (Has(point))
            {
                return;
            }

            for (var i = 0; i < EventPointInterestHelpers.Count; i++)
            {
                if (point.EventType == EventType.Tap || point.EventType == EventType.TapOrDrag)
                {
                    if (point.Target == null || EventPointInterestHelpers[i].Target == null)
                    {
                        continue;
                    }
                    if (EventPointInterestHelpers[i].Target.GetInstanceID() == point.Target.GetInstanceID())
                    {
                        EventPointInterestHelpers[i] = point;
                    }
                }
            }

            EventPointInterestHelpers.Add(point);
        }

        /// <summary>
        /// Returns the first entry with this event type whose context matches, or whose context is
        /// empty (a wildcard), and whose target is alive and active in the hierarchy. Entries
        /// flagged IsPermanent are removed when returned; other entries stay. Returns null when
        /// nothing matches.
        /// </summary>
        public Transform GetEventPointInterest(EventType _eventType, string _context)
        {
            for (var i = 0; i < EventPointInterestHelpers.Count; i++)
            {
                if (EventPointInterestHelpers[i].EventType == _eventType)
                {
                    if (EventPointInterestHelpers[i].Context == _context || EventPointInterestHelpers[i].Context == string.Empty)
                    {
                        if (EventPointInterestHelpers[i].Target != null && EventPointInterestHelpers[i].Target.gameObject.activeInHierarchy)
                        {
                            var target = EventPointInterestHelpers[i].Target;
                            var interestHelper = EventPointInterestHelpers[i];
                            if (interestHelper.IsPermanent)
                            {
                                // Removal happens just before the return, so the loop never
                                // continues over the changed list.
                                EventPointInterestHelpers.Remove(interestHelper);
                            }
                            return target;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Created on first access from a resource and parented under "-UICommon". Local scale is
        /// set to one after SetParent, because Unity keeps the world scale by default when
        /// reparenting.
        /// </summary>
        public NGUIMaskRenderer MaskRenderer
        {
            get
            {
                if (_maskRenderer == null)
                {
                    var mask = MainApplication.Instance.MainResources.GetAndCreate("CommonWidgets/Masks/MaskRenderer").Instance.GetComponent<Transform>();
                    mask.SetParent(GameObject.Find("-UICommon").transform);
                    mask.localScale = Vector3.one;

                    _maskRenderer = mask.GetComponent<NGUIMaskRenderer>();
                }

                return _maskRenderer;
            }
        }

        /// <summary>
        /// False from the start of each ShowScreen until SetupRouting runs for the new screen.
        /// </summary>
        public bool IsRoutesReady { get; private set; }

        /// <summary>
        /// Each GetRoute overload logs an error and returns null while routes are not ready;
        /// otherwise it asks the current screen.
        /// </summary>
        public UIButton GetRoute(ButtonFunctionTypes function, bool noErrorOnNull = false)
        {
            if (!RoutesAreReadyForAccess())
            {
                return null;
            }
            return CurrentScreen.GetRoute(function, noErrorOnNull);
        }

        public UIButton GetRoute(ScreenWithExtraInfo screenRouteInfo, bool noErrorOnNull = false)
        {
            if (!RoutesAreReadyForAccess())
            {
                return null;
            }

            // Screens reachable from the menu widget resolve to menu buttons before the current
            // screen is asked.
            var exceptionButton = GetRouteException(screenRouteInfo.Type);

            if (exceptionButton != null)
            {
                return exceptionButton;
            }

            return CurrentScreen.GetRoute(screenRouteInfo, noErrorOnNull);
        }

        public UIButton GetRoute(ScreenType screenType, bool noErrorOnNull = false)
        {
            if (!RoutesAreReadyForAccess())
            {
                return null;
            }

            var exceptionButton = GetRouteException(screenType);
            if (exceptionButton != null)
            {
                return exceptionButton;
            }

            return CurrentScreen.GetRoute(screenType, noErrorOnNull);
        }

        /// <summary>
        /// Runs directly after a show when routes already exist, or from the screen's
        /// OnRoutesCreated event. The back button comes from the screen when it implements
        /// IBackRouteOwner. Otherwise it comes from an active header widget; if neither applies it
        /// is null. Only after that is the ready flag set and OnRoutesReady published.
        /// </summary>
        private void SetupRouting()
        {
            if (CurrentScreen == null)
            {
                return;
            }

            var screen = CurrentScreen;
            screen.OnRoutesCreated -= SetupRouting;
            if (screen is IBackRouteOwner owner)
            {
                BackRouteBtn = owner.BackRouteBtn;
            }
            else
            {
                if (HeaderWidget != null && HeaderWidget.gameObject.activeInHierarchy)
                {
                    BackRouteBtn = HeaderWidget.BackRouteBtn;
                }
                else
                {
                    BackRouteBtn = null;
                }
            }

            IsRoutesReady = true;
            if (OnRoutesReady != null)
            {
                OnRoutesReady.Publish();
            }
        }

        /// <summary>
        /// Used only while the menu widget exists and is active. It maps corporation, shop and
        /// messenger screens to its buttons and returns null for every other type.
        /// </summary>
        private UIButton GetRouteException(ScreenType screenType)
        {
            if (_menuWidget != null && _menuWidget.gameObject.activeInHierarchy)
            {
                if (screenType == ScreenType.CorporationMain)
                    return _menuWidget.CorporationButton;
                if (screenType == ScreenType.Shop)
                    return _menuWidget.ItemsButton;
                if (screenType == ScreenType.Messenger)
                    return _menuWidget.ReportsButton;
            }

            return null;
        }

        private bool RoutesAreReadyForAccess()
        {
            if (!IsRoutesReady)
            {
                uLogger.Log("Error! Trying to access routes before they are set up!", uLogLevel.Error);
            }

            return IsRoutesReady;
        }

        /// <summary>
        /// While no controller is attached, UpdateViewController skips camera work and
        /// MoveUIViewCameraToPoint cannot be used.
        /// </summary>
        public void AttachViewController(IGameViewsController controller)
        {
            _viewsController = controller;
        }

        public void DettachViewController()
        {
            _viewsController = null;
        }

        /// <summary>
        /// Not created on demand, unlike the widgets below. It stays null until SwitchWidgets shows
        /// it for Base or GlobalMap.
        /// </summary>
        public MenuStandaloneWidget MenuWidget => _menuWidget;

        /// <summary>
        /// These properties create their widget on first access through GetWidget.
        /// </summary>
        public RewardStandaloneWidget RewardWidget => GetWidget(ref _rewardWidget);

        public ShopFxStandaloneWidget ShopFxWidget => GetWidget(ref _shopFxWidget);
        
        public ValueChangeNotificationStandaloneWidget ValueChangeNotificationStandaloneWidget => GetWidget(ref _valueChangeNotificationStandaloneWidget);

        public TooltipContainerStandaloneWidget TooltipContainerStandaloneWidget => GetWidget(ref _tooltipContainerStandaloneWidget);

        public BlurBGStandaloneWidget BlurBgWidget => GetWidget(ref _blurBgWidget);

        /// <summary>
        /// Shows the tutorial widget, creating it if needed, or hides it, depending on
        /// widgetParams.Show. When hidden and never created, the returned field is null.
        /// </summary>
        public TutorialStandaloneWidget SwitchTutorialWidget(TutorialStandaloneWidgetParams widgetParams)
        {
            SwitchWidget(ref _tutorialWidget, widgetParams);
            return _tutorialWidget;
        }

        /// <summary>
        /// Uses a cached field passed by ref, so creation happens once per widget. The resource
        /// path is built from the type name, so each widget class needs a prefab named exactly like
        /// it. A created widget is added to _widgets for HideAllWidgets and Reset. If creation
        /// yields no object, null is returned and nothing is cached.
        /// </summary>
        private T GetWidget<T>(ref T widgetReference) where T : BaseStandaloneWidget
        {
            if (widgetReference != null)
            {
                return widgetReference;
            }

            var app = MainApplication.Instance;
            var mainResources = app.MainResources;

            var go = mainResources.GetAndCreate(UICameraObject.transform, "QUATELORStandaloneWidgets/" + typeof(T).Name).Instance;
            if (go == null)
            {
                return null;
            }

            go.name = typeof(T).Name;
            widgetReference = go.GetComponent<T>();

            _widgets.Add(widgetReference);

            return widgetReference;
        }

        private void HideAllWidgets()
        {
            foreach (var w in _widgets)
            {
                HideWidget(w);
            }
        }

        private void HideWidget<T>(T widgetReference) where T : BaseStandaloneWidget
        {
            if (widgetReference == null)
            {
                return;
            }

            widgetReference.Hide();
        }

        /// <summary>
        /// A subwindow only turns the blur on and leaves the other widgets as the parent set them.
        /// Any other screen turns the blur off. Base and GlobalMap get the full header, menu and
        /// chat, plus the debug widget when the debug window is enabled. Cheats takes its header
        /// from the parameters and hides menu, chat and debug. Every other type takes its header
        /// from the parameters and hides menu and chat only.
        /// </summary>
        private void SwitchWidgets(ScreenType screenType, AbstractScreenParameters parameters)
        {
            if (parameters.IsSubWindow)
            {
                SwitchWidget(ref _blurBgWidget, new StandaloneWidgetParams(true));
                return;
            }
            SwitchWidget(ref _blurBgWidget, new StandaloneWidgetParams(false));

            var isDebug = MainApplication.Instance.Debug.IsEnabled && MainApplication.Instance.Debug.Provider.DebugWindow;
            switch (screenType)
            {
                case ScreenType.GlobalMap:
                case ScreenType.Base:
                    var state = HeaderStandaloneWidget.ResourcePanelState.Normal;
                    SwitchWidget(ref HeaderWidget, new UI.NStandalones.Header.HeaderStandaloneWidgetParams(true, true, HeaderStandaloneWidget.BackBtnState.None, state, HeaderStandaloneWidget.HomeButtonState.Normal));
                    SwitchWidget(ref _menuWidget, new MenuStandaloneWidgetParams(true));
                    SwitchWidget(ref _chatWidget, new ChatStandaloneWidgetParams(true, 118, -130, -4, 78));
                    if (isDebug)
                    {
                        SwitchWidget(ref _debugWidget, new DebugStandaloneWidgetParams(MainApplication.Instance.Debug.Provider.DebugWindowShowHeap));
                    }
                    else
                    {
                        if (_debugWidget != null)
                        {
                            HideWidget(_debugWidget);
                        }
                    }
                    break;
                case ScreenType.Cheats:
                    SwitchWidget(ref HeaderWidget, parameters.HeaderParameters);
                    HideWidget(_menuWidget);
                    HideWidget(_chatWidget);
                    if (_debugWidget != null)
                    {
                        HideWidget(_debugWidget);
                    }
                    break;
                default:
                    SwitchWidget(ref HeaderWidget, parameters.HeaderParameters);
                    HideWidget(_menuWidget);
                    HideWidget(_chatWidget);
                    break;
            }
            // Tooltips are closed on every non-subwindow switch.
            HideWidget(_tooltipContainerStandaloneWidget);
        }

        /// <summary>
        /// Showing creates the widget on demand. Hiding never creates one; a widget that does not
        /// exist yet stays null.
        /// </summary>
        private void SwitchWidget<T>(ref T widgetReference, StandaloneWidgetParams widgetParams) where T : BaseStandaloneWidget
        {
            if (widgetParams.Show)
            {
                GetWidget(ref widgetReference).Show(widgetParams);
            }
            else
            {
                HideWidget(widgetReference);
            }
        }

        /// <summary>
        /// A public field so that it can be passed by ref to SwitchWidget. It is created on the
        /// first screen that shows a header.
        /// </summary>
        public UI.NStandalones.HeaderStandaloneWidget HeaderWidget;

        /// <summary>
        /// Static, so it keeps its value through Reset and FullReset. Only ShowScreen and
        /// SetupRouting assign it.
        /// </summary>
        public static UIButton BackRouteBtn;

        public EventTrigger OnRoutesReady = new EventTrigger();

        /// <summary>
        /// Published after each show with the screen and its parameters. OpenCurrentScreen passes
        /// null parameters.
        /// </summary>
        public EventTrigger<QUATELORScreen, AbstractScreenParameters> OnShow = new EventTrigger<QUATELORScreen, AbstractScreenParameters>();
        public EventTrigger<QUATELORScreen> OnScreenUpdated = new EventTrigger<QUATELORScreen>();
        public EventTrigger<QUATELORScreen> OnHide = new EventTrigger<QUATELORScreen>();
        public EventTrigger OnHardBack = new EventTrigger();
        /// <summary>
        /// Published at the end of Back; ClearHistory calls its Clear().
        /// </summary>
        public EventTrigger OnBack = new EventTrigger();

        /// <summary>
        /// Entries pair a screen type with its parameters. The main screen is never pushed, and
        /// Back skips Subsequents entries.
        /// </summary>
        private readonly Stack<QUATELORScreenHistoryItem> _screenHistory = new Stack<QUATELORScreenHistoryItem>();
        private const string TagBackground = "UIBackground";
        /// <summary>
        /// Registered interest points, searched in list order by GetEventPointInterest and cleared
        /// by Reset.
        /// </summary>
        private List<EventPointInterestHelper> EventPointInterestHelpers = new List<EventPointInterestHelper>();

        private MainScreenRegistration _mainScreenRegistration;
        private IGameViewsController _viewsController;

        private UI.NStandalones.ContextMenuStandaloneWidget _contextMenu;
        private ScreenAssetsCache _screenAssets;

        private QUATELORSettings _settings;
        /// <summary>
        /// Every instantiated screen, at most one per type. DestroyScreen and Reset remove entries.
        /// </summary>
        private readonly List<QUATELORScreen> _screens = new List<QUATELORScreen>();
        /// <summary>
        /// Both describe the last shown screen. They survive HideCurrentScreen, and ShowScreen
        /// compares against them.
        /// </summary>
        private AbstractScreenParameters _currentParameters;
        private ScreenType? _currentScreenType;
        /// <summary>
        /// In the full-screen branch of UpdateViewController, these screens keep the game camera
        /// active instead of switching it off after a delay.
        /// </summary>
        private readonly HashSet<ScreenType> _standaloneSubscreens = new HashSet<ScreenType>
        {
            ScreenType.PlayerSettings,
            ScreenType.NicknameChange,
            ScreenType.ChatModeration,
            ScreenType.EspionageInfo,
            ScreenType.RateUs
        };
        private NGUIMaskRenderer _maskRenderer;

        /// <summary>
        /// Every widget made by GetWidget, for bulk hiding and for disposal in Reset.
        /// </summary>
        private readonly List<BaseStandaloneWidget> _widgets = new List<BaseStandaloneWidget>();

        private MenuStandaloneWidget _menuWidget;
        private RewardStandaloneWidget _rewardWidget;
        private ShopFxStandaloneWidget _shopFxWidget;
        private ValueChangeNotificationStandaloneWidget _valueChangeNotificationStandaloneWidget;
        private TooltipContainerStandaloneWidget _tooltipContainerStandaloneWidget;
        private DebugStandaloneWidget _debugWidget;
        private ChatStandaloneWidget _chatWidget;
        private BlurBGStandaloneWidget _blurBgWidget;
        private TutorialStandaloneWidget _tutorialWidget;

        /// <summary>
        /// Holds the main screen's type and the object that was shown for it; Screen is null when
        /// the show was refused.
        /// </summary>
        private class MainScreenRegistration
        {
            public ScreenType Type { get; set; }
            public QUATELORScreen Screen { get; set; }
        }

        /// <summary>
        /// A game view whose cameras UpdateViewController switches between the usual and UI
        /// cameras, and which MoveUIViewCameraToPoint moves.
        /// </summary>
        public interface IGameView
        {
            void DeactivateCamera();

            void DeactivateCameraWithDelay();

            void ActivateCamera();

            void ChangeToUICamera();

            void ChangeToUsualCamera();

            bool IsUICameraExistsAndEnabled();

            void MoveUICameraToPoint(GameObject finalPoint, float time, bool fromStart, bool animate);
        }

        /// <summary>
        /// Source of the views iterated by UpdateViewController and MoveUIViewCameraToPoint, set
        /// through AttachViewController.
        /// </summary>
        public interface IGameViewsController
        {
            IEnumerable<IGameView> Views { get; }
        }

    }
}
