/*
 * Drives the game scene's two modes, the local map (Base) and the global map. Init finds both
 * modes on objects from InternalLevelsLoader and initializes them one after another. It then
 * attaches itself as the QUATELORSystem view controller and creates SceneAmbientControl, and
 * Uninit undoes these steps. Mode switches go through ActivateMode, which deactivates every other
 * active mode, activates the target, records it in the static CurrentGameModeType and raises
 * GameModeChangedEvent. A failed activation reports a silent error and reloads through
 * PreloaderManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.ErrorHandling;
using Core.Hardware;
using Core.SceneLoader;
using Core.Utilities;
using Game.Common.Modes;
using Game.Common.Visual;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NGlobalMapScreen;
using UnityEngine;
using static QUATELOR.QUATELORSystem;

namespace Game
{
    public class GameSceneManager : BaseSceneManager, IGameViewsController
    {
        private GameMode _baseGameMode;
        private GameMode _globalMapMode;
        private Dictionary<GameModeType, GameMode> _modes;

        private IEnumerator _request;

        public event Action GameModeChangedEvent;

        private class PendingModeRequest
        {
            public PendingModeRequest(GameModeType type, object parameters)
            {
                Type = type;
                Parameters = parameters;
            }

            public GameModeType Type { get; private set; }
            public object Parameters { get; private set; }
        }

        public static GameModeType CurrentGameModeType { get; private set; }

        public static GameMode CurrentGameMode
        {
            get
            {
                // Resolves the mode through MainApplication rather than this manager's dictionary.
                // It gives null for other mode types or when there is no MainApplication instance.
                if (CurrentGameModeType == GameModeType.Base) return MainApplication.Instance?.GetGameMode<LocalMode.LocalMapGameMode>();
                if (CurrentGameModeType == GameModeType.GlobalMap) return MainApplication.Instance?.GetGameMode<GlobalMode.GlobalMapGameMode>();
                return null;
            }
        }

        public IEnumerable<IGameView> Views
        {
            // _modes is created in Init, so reading this before Init throws a
            // NullReferenceException.
            get { return _modes.Values.OfType<IGameView>(); }
        }

        public override IEnumerator Init()
        {
            IsInited = true;

            MainApplication application = MainApplication.Instance;

            _baseGameMode = application.InternalLevelsLoader.LocalMapGameObject.GetComponent<LocalMode.LocalMapGameMode>();
            _globalMapMode = application.InternalLevelsLoader.GlobalMapGameObject.GetComponent<GlobalMode.GlobalMapGameMode>();

            _modes = new Dictionary<GameModeType, GameMode>
            {
                {GameModeType.Base, _baseGameMode},
                {GameModeType.GlobalMap, _globalMapMode},
            };

            foreach (var mode in _modes)
            {
                IEnumerator initRequest = mode.Value.Init();
                // The mode's enumerator is stepped by hand, one frame per step, so anything it
                // yields is not waited on as a Unity yield instruction. Modes therefore initialize
                // one after another, in dictionary order.
                while (initRequest.MoveNext())
                {
                    yield return 0;
                }
            }

            yield return 0;
            Core.MainApplication.Instance.QUATELORSystem.AttachViewController(this);
            Core.MainApplication.Instance.MainStatisticsProviders.StartSendingDiagInfoEvents();
            SceneAmbientControl.Init();
        }

        public override void Uninit()
        {
            IsInited = false;
            base.Uninit();
            GameModeChangedEvent = null;
            foreach (var mode in _modes)
            {
                // Deactivate and Uninit are wrapped separately, so an exception from one mode is
                // logged and the remaining steps and modes still run.
                try
                {
                    mode.Value.Deactivate();
                }
                catch (Exception ex)
                {
                    uLogger.Log("Mode deactivating error: "+ex, uLogLevel.Fatal);
                }
                try
                {
                    mode.Value.Uninit();
                }
                catch (Exception ex)
                {
                    uLogger.Log("Mode uniting error: "+ex, uLogLevel.Fatal);
                }
            }
            Core.MainApplication.Instance.QUATELORSystem.DettachViewController();

            SceneAmbientControl.Uninit();
        }

        public void ActivateLocalMapMode(bool clearHistory = true, bool showUI = true)
        {
            // The mode receives both flags in one bool array, with clearHistory at index 0 and
            // showUI at index 1.
            ActivateMode(GameModeType.Base, new bool[] { clearHistory, showUI });
        }

        public void ActivateGlobalMapMode(GlobalMapScreenParameters parameters = null)
        {
            ActivateMode(GameModeType.GlobalMap, parameters);
        }

        public void DeactivateCurrentMode()
        {
            foreach (var mode in _modes)
            {
                if (mode.Value.Active)
                {
                    mode.Value.Deactivate();
                }
            }
        }

        private void ActivateMode(GameModeType targetMode, object parameters)
        {
            if (MainApplication.Instance.ApplicationSettings.InvokeCleanupTasksOnGameModesSwitch)
                MainApplication.Instance.PreloaderManager.Cleanup();

            // PostSwitchMode contains no yield return, so StartCoroutine runs the whole switch
            // before it returns, and the framerate below is set after the switch.
            if (_request != null)
                StopCoroutine(_request);
            _request = PostSwitchMode(new PendingModeRequest(targetMode, parameters));
            StartCoroutine(_request);

            // Base gets the LocalMap framerate; every other mode type gets GlobalMap.
            Core.MainApplication.Instance.MainHardware.SetTargetFramerate(targetMode == GameModeType.Base ? MainHardware.FramerateType.LocalMap : MainHardware.FramerateType.GlobalMap);
        }

        public T GetMode<T>(GameModeType type) where T : GameMode
        {
            // Throws KeyNotFoundException for a type not in the dictionary, and returns null when
            // the stored mode is not a T.
            return _modes[type] as T;
        }

        private IEnumerator PostSwitchMode(PendingModeRequest request)
        {
            foreach (var mode in _modes)
            {
                if (mode.Key != request.Type && mode.Value.Active)
                {
                    mode.Value.PreDeactivate();
                    mode.Value.Deactivate();
                }
            }

            // A type not in the dictionary yields a default pair with a null Value; accessing it
            // below throws, which lands in the catch.
            var targetMode = _modes.FirstOrDefault(x => x.Key == request.Type);
            try
            {
                // Requesting the mode that is already active skips Activate, but still updates the
                // type and raises the event.
                if (!targetMode.Value.Active)
                    targetMode.Value.Activate(request.Parameters);
            }
            catch (Exception e)
            {
                // On failure CurrentGameModeType keeps its old value and no change event is
                // raised.
                GameError.Silent(GameErrorType.SceneErr, "ModeActivationErr", e.ToString());
                Core.MainApplication.Instance.PreloaderManager.Reload();
                yield break;
            }
            CurrentGameModeType = request.Type;

            GameModeChangedEvent.NullCheckInvoke();
            Core.MainApplication.Instance.Performance.TryUnloadResources();
            Core.MainApplication.Instance.State.LoadingFinished();
        }
    }
}
