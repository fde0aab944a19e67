/*
 * A static tutorial state holder that shows, highlights and dismisses the tutorial overlay for the
 * client. EnterTutorialMode switches the tutorial widget on, puts a TutorialUITag on the target
 * object and adds "Tutorial" to UICamera.RequiredTags; ExitTutorialMode undoes that, restores the
 * global map input the tutorial system disabled, and reports that the tutorial was passed.
 * Initialize hooks the preloader so that ReadyToShowTutorial turns true once the game scene has
 * loaded, which opens the screen for LastCompletedMilestoneStep. The skip methods ask the server
 * to skip through a command and react in its callback. All state is static, so Reset or
 * Uninitialize must run before it is reused.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.ErrorHandling;
using Core.SceneLoader;
using Core.Statistics;
using Game;
using Game.Common.Input;
using Game.GlobalMode;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Fleets;
using MelveLia.UnityLogClient;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Common.Misc;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Cheats;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Stat;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Utilities;
using SA.Shared.Protocol.GameToClientProtocol;
using UI.Helpers;
using UI.NScreens;
using UI.NScreens.NLocalMapScreen;
using UI.NStandalones;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Client.Wrappers.Tutorial
{
    public static class TutorialHelper
    {
        private static string _focusedBuildingId;
        public static event Action FocusChanged;

        /// <summary>
        /// Raises FocusChanged only when the id really changes; setting the same id twice notifies
        /// once.
        /// </summary>
        public static string FocusedBuildingId
        {
            get { return _focusedBuildingId; }
            set
            {
                if (_focusedBuildingId == value)
                {
                    return;
                }

                _focusedBuildingId = value;
                FocusChanged.NullCheckInvoke();
            }
        }

        public static FunnelDataType CurStep=FunnelDataType.None;
        private static bool _isInTutorialMode;
        public static event Action TutorialModeStateChanged;

        /// <summary>
        /// Raises TutorialModeStateChanged only on a real change. Reset writes the backing field
        /// directly, so it clears the mode without notifying anyone.
        /// </summary>
        public static bool IsInTutorialMode
        {
            get { return _isInTutorialMode; }
            private set
            {
                if (_isInTutorialMode == value)
                {
                    return;
                }

                _isInTutorialMode = value;
                TutorialModeStateChanged.NullCheckInvoke();
            }
        }

        /// <summary>
        /// The object that now carries the "Tutorial" tag component; RestoreLayer strips the tag
        /// and clears this before a new object is tagged.
        /// </summary>
        private static GameObject _cachedObject;
        /// <summary>
        /// Substitute widget found on the tagged object; it receives EnterTutorialSubmode so it can
        /// move the highlight onto another object.
        /// </summary>
        private static CommonTutorialSubstituteWidget _cachedSubstitute;
        public static NpcInfo FakeNpcInfo;

        /// <summary>
        /// Clears static state between sessions. It does not touch UICamera tags, the tutorial
        /// widget or the cached substitute.
        /// </summary>
        public static void Reset()
        {
            _isInTutorialMode = false;
            // FocusChanged is dropped before the id is nulled, so clearing the focus notifies no
            // old subscriber.
            FocusChanged = null;
            FocusedBuildingId = null;

            TutorialTextFinishedEvent = null;
            ReadyToShowTutorialEvent = null;

            _cachedObject = null;
            _readyToShowTutorial = false;

            BlockAnythingBesidesUIMode = false;
        }

        /// <summary>
        /// Set from EnterTutorialMode's blockAnythingBesidesUI argument and cleared on exit, Reset
        /// and Uninitialize.
        /// </summary>
        public static bool BlockAnythingBesidesUIMode { get;  private set; }

        #region ShowTutorial Trigger Checkpoint

        /// <summary>
        /// Backing field for ReadyToShowTutorial; it is set only through the property so that the
        /// false-to-true edge can be detected.
        /// </summary>
        private static bool _readyToShowTutorial;
        public static event Action ReadyToShowTutorialEvent;

        /// <summary>
        /// Milestone to return to once the game scene is ready; OnReadyToShowTutorial consumes it
        /// and sets it back to null.
        /// </summary>
        public static IMilestoneTutorialStep LastCompletedMilestoneStep;

        #endregion

        /// <summary>
        /// Needed before ReadyToShowTutorial can ever become true, since only the preloader event
        /// sets it.
        /// </summary>
        public static void Initialize()
        {
            PreloaderManager.AllTasksFinishedForSceneEvent += OnAllPreloadingTasksFinished;
        }

        /// <summary>
        /// The exit runs inside try so a failure is reported as a tutorial error and the static
        /// fields below are still cleared.
        /// </summary>
        public static void Uninitialize()
        {
            PreloaderManager.AllTasksFinishedForSceneEvent -= OnAllPreloadingTasksFinished;

            try { ExitTutorialMode(); }
            catch (Exception ex)
            {
                GameError.Notifying(GameErrorType.TutorialErr, "TutorialExitError", ex.Message, ex.ToString());
            }
            TutorialTextFinishedEvent = null;

            ReadyToShowTutorialEvent = null;

            _cachedObject = null;
            _readyToShowTutorial = false;
            IsInTutorialMode = false;
            BlockAnythingBesidesUIMode = false;
        }
        
        /// <summary>
        /// Skips only while tutorial mode is on. On success it opens the nickname change screen so
        /// the player picks the name themselves.
        /// </summary>
        public static void SkipTutorialNoNameChange()
        {
            if (!IsInTutorialMode)
            {
                return;
            }

            GameClient.Instance.Commander.EnqueueCommand(
                new Cheat_SkipTutorialCmd(), CommandFailBehaviour.ReloadOnAny,
                cmdResult =>
                {
                    if (cmdResult.Success)
                    {
                        QUATELORSystem.Instance.ShowScreen(ScreenType.NicknameChange,
                            new SubwindowChangeNameScreenParams()); //update name as it was changed during the tutorial
                    }
                });
        }
        
        /// <summary>
        /// Marks the name as entered before the skip command, then in its callback asks the server
        /// to rename the user to a generated name.
        /// </summary>
        public static void SkipTutorial()
        {
            if (!IsInTutorialMode)
            {
                return;
            }
            GameClient.Instance.User.CustomNameEntered = true;
            GameClient.Instance.Commander.EnqueueCommand(
                new Cheat_SkipTutorialCmd(), CommandFailBehaviour.ReloadOnAny
                , cmdResult =>
                {
                    var user = GameClient.Instance.User;
                    // The generated name is derived from the user id and is applied locally only
                    // once the server accepts it.
                    var newName = BotNameGeneration.CreateName(user.Id);

                    GameClient.Instance.Commander.RequestUserNameChange(newName,
                        (result) =>
                        {
                            uLogger.Log("Nickname change result " + result, uLogLevel.Full);

                            // The funnel end event and the Facebook app event go out only when the
                            // server reports the name was changed (Success, as it answers the
                            // change-name screen).
                            if (result == NicknameChangeResult.Success)
                            {
                                GameClient.Instance.User.SetName(newName);
                                StatisticsHelper.SendFunnel(FunnelDataType.TutorialEnd);
                                if (Facebook.Unity.FB.IsInitialized)
                                {
                                    Facebook.Unity.FB.LogAppEvent("TutorialEnd");
                                }
                            }
                        });
                });
        }

        /// <summary>
        /// Passes the sequence and bookmark from the server command straight to the client tutorial
        /// system.
        /// </summary>
        public static void SetSequence(SetTutorialCommand setTutorialCommand)
        {
            GameClient.Instance.TutorialSystem.SetSequence(
                setTutorialCommand.Sequence,
                setTutorialCommand.Bookmark);
        }

        /// <summary>
        /// The setter runs OnReadyToShowTutorial and the event only on a false-to-true change:
        /// false to true fires, true to true does nothing, and any value to false just stores it,
        /// so a later true fires again.
        /// </summary>
        public static bool ReadyToShowTutorial
        {
            get { return _readyToShowTutorial; }
            private set
            {
                var wasReady = _readyToShowTutorial;
                _readyToShowTutorial = value;
                if (wasReady || !value)
                {
                    return;
                }

                OnReadyToShowTutorial();
                ReadyToShowTutorialEvent?.Invoke();
            }
        }

        public static void OnAllPreloadingTasksFinished(string sceneManagerClassName)
        {
            // Any scene whose class name does not contain the game scene name sets this back to
            // false, arming the next transition.
            ReadyToShowTutorial = sceneManagerClassName.Contains(PreloaderManager.GameSceneName);
        }

        public static void OnReadyToShowTutorial()
        {
            // Opens the screen matching the stored milestone, then clears it so the same step is
            // not reopened on a later ready edge.
            if (LastCompletedMilestoneStep != null)
            {
                GoToStepScreen(LastCompletedMilestoneStep);
            }

            LastCompletedMilestoneStep = null;
        }

        /// <summary>
        /// Order matters: the previous object loses its tag and the old substitute is reset before
        /// the new object is tagged, and IsInTutorialMode is set last so handlers of its event see
        /// the widget and tag already in place.
        /// </summary>
        public static void EnterTutorialMode(GameObject tutorialObject = null, string[] textIDs = null,
            bool blockAnythingBesidesUI = true)
        {
            BlockAnythingBesidesUIMode = blockAnythingBesidesUI;

            var eventParams = new TutorialStandaloneWidgetParams(true)
            {
                TextIDs = textIDs,
                ArrowObject = tutorialObject,
            };
            QUATELORSystem.Instance.SwitchTutorialWidget(eventParams);
            RestoreLayer(ref _cachedObject);

            if (_cachedSubstitute != null)
            {
                _cachedSubstitute.Reset();
                _cachedSubstitute = null;
            }

            // The check keeps the tag from being added twice when Enter is called again without an
            // exit.
            if (!UICamera.RequiredTags.Contains("Tutorial"))
            {
                UICamera.RequiredTags.Add("Tutorial");
            }

            if (tutorialObject != null)
            {
                _cachedObject = tutorialObject;
                tutorialObject.AddComponent<TutorialUITag>().TagID = "Tutorial";

                // Objects without a CommonTutorialSubstituteWidget just keep the tag; with one,
                // the widget may later call EnterTutorialSubmode to move it.
                _cachedSubstitute = tutorialObject.GetComponent<CommonTutorialSubstituteWidget>();
                if (_cachedSubstitute != null)
                {
                    _cachedSubstitute.Setup(EnterTutorialSubmode);
                }
            }

            IsInTutorialMode = true;
        }

        /// <summary>
        /// Returns at once unless tutorial mode is on, so repeated calls or the call from
        /// Uninitialize do nothing after the first exit.
        /// </summary>
        private static void ExitTutorialMode()
        {
            if (!IsInTutorialMode)
            {
                return;
            }
            QUATELORSystem.Instance.ParticleSystem.StopTutorialHighlight();


            // Removing the required tag lets UICamera pass input to untagged objects again.
            UICamera.RequiredTags.Remove("Tutorial");

            RestoreLayer(ref _cachedObject);

            if (_cachedSubstitute != null)
            {
                _cachedSubstitute.Reset();
            }

            BlockAnythingBesidesUIMode = IsInTutorialMode = false;
            var eventParams = new TutorialStandaloneWidgetParams(false);
            QUATELORSystem.Instance.SwitchTutorialWidget(eventParams);

            var tutorialSystem = GameClient.Instance.TutorialSystem;
            // Only the input component for the current input mode is restored, to the state cached
            // by the tutorial system, and the flag is cleared so this runs once per disable.
            if (tutorialSystem.WasGlobalMapInputDisabled)
            {
                var mainScene = MainApplication.Instance.GetScene<GameSceneManager>();
                var globalMapGameMode =
                    mainScene.GetMode<GlobalMapGameMode>(Game.Common.Modes.GameModeType.GlobalMap);
                if (InputHelper.InputMode == InputMode.Mouse)
                {
                    var dragMouseInput =
                        globalMapGameMode.gameObject.GetComponent<DragMouseInput>();
                    if (dragMouseInput != null)
                    {
                        dragMouseInput.enabled = tutorialSystem.CachedInitialDragMouseInputState;
                    }
                }
                else
                {
                    var globalMapCameraTouchController =
                        globalMapGameMode.gameObject.GetComponent<GlobalMapCameraTouchController>();
                    if (globalMapCameraTouchController != null)
                    {
                        globalMapCameraTouchController.enabled =
                            tutorialSystem.CachedInitialMapCameraTouchControllerState;
                    }
                }

                tutorialSystem.WasGlobalMapInputDisabled = false;
            }

            var baseScreen = QUATELORSystem.Instance.FindScreen(ScreenType.Base) as  BaseScreen;
            if (baseScreen != null)
            {
                baseScreen.ShowBuffsPanel();
            }

            // Detaches RemoveNpcsExceptFake from UserGalaxy.TryingToAddNpc, so that handler stops
            // running on later NPC additions.
            GameClient.Instance.UserGalaxy.TryingToAddNpc -= GameClient.Instance.UserGalaxy.RemoveNpcsExceptFake;
            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.TutorialPassed);
        }

        /// <summary>
        /// Moves the highlight to a new object without touching the widget, the block flag or
        /// IsInTutorialMode; a null object only removes the old tag.
        /// </summary>
        private static void EnterTutorialSubmode(GameObject tutorialObject)
        {
            RestoreLayer(ref _cachedObject);

            if (!UICamera.RequiredTags.Contains("Tutorial"))
            {
                UICamera.RequiredTags.Add("Tutorial");
            }

            if (tutorialObject != null)
            {
                _cachedObject = tutorialObject;
                tutorialObject.AddComponent<TutorialUITag>().TagID = "Tutorial";
            }
        }

        #region Utils

        /// <summary>
        /// Destroys the tag component, which Unity does at the end of the frame, and nulls the
        /// caller's field through ref so no stale object is kept.
        /// </summary>
        private static void RestoreLayer(ref GameObject refGameObject)
        {
            if (refGameObject == null)
            {
                return;
            }

            Object.Destroy(refGameObject.GetComponent<TutorialUITag>());
            refGameObject = null;
        }

        #endregion
        #region ReadyToShowTutorial

        /// <summary>
        /// Type checks run in order and the first match opens its screen: start or finish building
        /// opens construction for TargetID, a claimed quest opens quests, and training opens fleet
        /// construction with UnitManufacturer.
        /// </summary>
        public static void GoToStepScreen(IMilestoneTutorialStep step)
        {
            var knownStep = step as StartBuildingTutorialStep;
            if (knownStep != null)
            {
                ShowUIScreen.ShowBuildingConstructionScreen(knownStep.TargetID);
                return;
            }

            var knownStepEnd = step as FinishBuildingTutorialStep;
            if (knownStepEnd != null)
            {
                ShowUIScreen.ShowBuildingConstructionScreen(knownStepEnd.TargetID);
                return;
            }

            var knownStepQuestClaimed = step as QuestClaimedTutorialStep;
            if (knownStepQuestClaimed != null)
            {
                ShowUIScreen.ShowQuestsScreen();
                return;
            }

            var knownStepTrainingStart = step as TrainingStartedTutorialStep;
            if (knownStepTrainingStart != null)
            {
                ShowUIScreen.ShowFleetConstructionScreen(knownStepTrainingStart.TargetID,
                    SpecializationType.UnitManufacturer);
                return;
            }

            // Any other milestone type only logs a warning and opens nothing.
            uLogger.Log("Unrecognized MileStone", uLogLevel.Warning);
        }

        #endregion

        #region Tutorial texts events

        public static event Action TutorialTextFinishedEvent;

        /// <summary>
        /// Carries the same three values EnterTutorialMode takes, so a tutorial mode call can be
        /// stored and replayed later.
        /// </summary>
        public class CachedTutorialModeData
        {
            public GameObject TutorialObject;
            public string[] TextIDs;
            public bool BlockAnythingBesidesUI;

            public CachedTutorialModeData(GameObject tutorialObject, string[] textIDs, bool blockAnythingBesidesUI)
            {
                TutorialObject = tutorialObject;
                TextIDs = textIDs;
                BlockAnythingBesidesUI = blockAnythingBesidesUI;
            }
        }

        /// <summary>
        /// Raises TutorialTextFinishedEvent for whoever waits on the tutorial text; Reset and
        /// Uninitialize drop those subscribers.
        /// </summary>
        public static void OnTutorialTextFinished()
        {
            TutorialTextFinishedEvent.NullCheckInvoke();
        }

        #endregion
    }
}
