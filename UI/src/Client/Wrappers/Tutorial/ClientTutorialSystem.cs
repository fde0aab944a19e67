/*
 * Plays a tutorial sequence on the client, on top of the shared TutorialSystem. It keeps its own
 * bookmark of the step being played, separate from the base TutorialBookmark, and hands each step
 * to a processor looked up by the step's runtime type. SetSequence picks where to resume, and play
 * starts once TutorialHelper reports it is ready, through OnReadyToShowTutorial and then
 * PlayFromStep. NextStep advances the client bookmark and, after a delay, allows SimulateStep to
 * act. When the index passes the last step, Finished enqueues a FinishTutorialCmd, and
 * FinishSequence releases and cleans up the processors.
 */
namespace Client.Wrappers.Tutorial
{
    using System;
    using System.Collections;
    using Core;
    using Core.ErrorHandling;
    using Core.Statistics;
    using PelteLix.UnityCore.CoroutineSystem;
    using QUATELOR;
    using QUATELOR.Screens;
    using SA.Shared.Client.Commands;
    using SA.Shared.Logic;
    using SA.Shared.Logic.Commands.Results;
    using SA.Shared.Logic.Modules.UserLogic;
    using SA.Shared.Logic.Modules.UserLogic.Tutorial;
    using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
    using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
    using SA.Shared.Logic.SharedLogic.Commands;
    using SA.Shared.Logic.Storable.UserLogic;
    using UI.NScreens.NLocalMapScreen;
    using UnityEngine;

    public sealed class ClientTutorialSystem : TutorialSystem
    {
        /// <summary>
        /// Seconds that WaitBeforeSimulation waits before CanSimulate turns true.
        /// </summary>
        public const float SimulationDelay = 2.5f;

        /// <summary>
        /// Handle to the pending delay coroutine; it is stopped before a new one starts, so only
        /// the latest delay can set CanSimulate.
        /// </summary>
        private ICoroutineProcessor _simulationCoroutineAwaiter;

        /// <summary>
        /// Created in SetSequence; PlayFromStep, NextStep and SimulateStep dereference it without a
        /// null check, so they rely on SetSequence having run first.
        /// </summary>
        private TutorialBookmark _clientTutorialBookmark;

        /// <summary>
        /// Makes OnReadyToShowTutorial start playback once; only FinishSequence clears it.
        /// </summary>
        private bool _showingTutorial = false;

        private bool _canSimulate;

        public ClientTutorialSystem(UserTutorialModuleInfo info) : base(info)
        {
        }

        public EventTrigger<bool> OnSimulationAllowed = new EventTrigger<bool>();

        public bool CachedInitialMapCameraTouchControllerState { get; set; }
        public bool CachedInitialDragMouseInputState { get; set; }
        public bool WasGlobalMapInputDisabled { get; set; }
        private TutorialStep TutorialStep { get; set; }

        /// <summary>
        /// The setter publishes OnSimulationAllowed on every assignment, even when the value does
        /// not change.
        /// </summary>
        private bool CanSimulate
        {
            get => _canSimulate;
            set
            {
                _canSimulate = value;
                OnSimulationAllowed.Publish(_canSimulate);
            }
        }

        public override void Initialize(User user)
        {
            base.Initialize(user);
            // Removing the handler before adding it keeps one subscription when Initialize runs
            // more than once.
            TutorialHelper.ReadyToShowTutorialEvent -= OnReadyToShowTutorial;
            TutorialHelper.ReadyToShowTutorialEvent += OnReadyToShowTutorial;

            // Example: a user with Power 2240 and no wins or defeats gets all UI events ignored; a
            // single win or defeat skips this. SetSequence turns events back on.
            if (user.Power <= 2240 && user.DefeatsCount == 0 && user.WinsCount == 0)
            {
                //In first battle disabling map input while sequence view is active
                UICamera.ignoreAllEvents = true;
            }
        }

        public override void SetSequence(TutorialSequence tutorialSequence, TutorialBookmark bookmark)
        {
            UICamera.ignoreAllEvents = false;
            uLogger.Log("SetSequence " + tutorialSequence, uLogLevel.Info, uLogSystem.Tutorial);

            CurrentSequence = tutorialSequence;
            TutorialBookmark = bookmark;
            // Resumes after the last completed milestone rather than at the stored index. Example:
            // bookmark index 5 with a milestone at 2 gives 3, and if step 3 is a
            // WaitForRefreshTutorialStep play starts at 4.
            var lastStepIndex = this.GetAndSetStepIndexAfterLastCompletedMilestone();
            if (this.CurrentSequence.Steps[lastStepIndex] is WaitForRefreshTutorialStep)
            {
                lastStepIndex++;
            }

            var baseScreen = QUATELORSystem.Instance.FindScreen(ScreenType.Base) as BaseScreen;
            if (baseScreen != null)
                baseScreen.HideBuffsPanel();
            // The client bookmark keeps the base bookmark's timestamp but its own step index.
            _clientTutorialBookmark = new TutorialBookmark(CurrentSequence.ID, lastStepIndex, TutorialBookmark.Timestamp);

            // If the helper is already ready, start now; otherwise the ReadyToShowTutorialEvent
            // starts playback later.
            if (TutorialHelper.ReadyToShowTutorial)
            {
                this.OnReadyToShowTutorial();
            }
        }

        public override void PlayFromStep(int stepIndex)
        {
            // Releases the processor of the step being left, except for milestones. An index out
            // of range or an unregistered step type throws here; it is only logged, and playback
            // still moves on.
            try
            {
                var currentStep = this.CurrentSequence.Steps[this._clientTutorialBookmark.StepIndex];
                if (!(currentStep is IMilestoneTutorialStep))
                {
                    this.TutorialStepProcessors[currentStep.GetType()].Release();
                }
            }
            catch (Exception ex)
            {
                uLogger.Log(ex, uLogLevel.Exception, uLogSystem.Tutorial);
            }

            this._clientTutorialBookmark.StepIndex = stepIndex;
            // Past the last step, Finished has already enqueued the finish command, so nothing is
            // executed.
            if (this.Finished())
            {
                return;
            }

            var nextStep = this.CurrentSequence.Steps[stepIndex];
            // A milestone re-enters tutorial mode with the step's string IDs. Any other step runs
            // its processor if one is registered and is skipped silently if not.
            if (nextStep is IMilestoneTutorialStep)
            {
                TutorialHelper.EnterTutorialMode(null, nextStep.StringIDs, true);
            }
            else
            {
                if (this.TutorialStepProcessors.ContainsKey(nextStep.GetType()))
                {
                    this.TutorialStepProcessors[nextStep.GetType()].Execute(nextStep);
                }
            }

            base.PlayFromStep(stepIndex);
        }

        /// <summary>
        /// Acts only when tutorial mode is on, the index is inside the sequence, the processor is a
        /// ClientBaseTutorialStepProcessor that has not simulated yet, and the delay after the last
        /// NextStep has elapsed.
        /// </summary>
        public void SimulateStep()
        {
            if (!TutorialHelper.IsInTutorialMode || this._clientTutorialBookmark.StepIndex > this.CurrentSequence.Steps.Count - 1)
                return;

            var step = this.CurrentSequence.Steps[this._clientTutorialBookmark.StepIndex];
            if (!this.TutorialStepProcessors.ContainsKey(step.GetType()))
                return;
            var stepProcessor = this.TutorialStepProcessors[step.GetType()] as ClientTutorialStepProcessors.ClientBaseTutorialStepProcessor;

            if (stepProcessor == null)
                return;
            if (stepProcessor.IsSimulated)
                return;
            if (!this.CanSimulate)
                return;

            stepProcessor.Simulate();
        }

        public override void NextStep()
        {
            // Cleared first so that every step gets a fresh SimulationDelay before simulation is
            // allowed again.
            CanSimulate = false;
            this._clientTutorialBookmark.StepIndex++;

            if (this.Finished())
            {
                return;
            }

            this.TutorialStep = this.CurrentSequence.Steps[this._clientTutorialBookmark.StepIndex];
            // A milestone step is not executed here; only the delay is restarted.
            if (this.TutorialStep is IMilestoneTutorialStep)
            {
                this._simulationCoroutineAwaiter?.Stop();
                this._simulationCoroutineAwaiter = MainApplication.Instance.CoroutineManager.StartCoroutine(this, this.WaitBeforeSimulation());
                return;
            }

            if(this.TutorialStepProcessors.ContainsKey(this.TutorialStep.GetType()))
            {
                this.TutorialStepProcessors[this.TutorialStep.GetType()].Execute(this.TutorialStep);
            }
            else
            {
                // A missing processor is only logged, and the delay below is still armed.
                uLogger.Log("Error! TutorialStepProcessor " + this.TutorialStep.GetType() + " missing", uLogLevel.Error, uLogSystem.Tutorial);
            }
            this._simulationCoroutineAwaiter?.Stop();
            this._simulationCoroutineAwaiter = MainApplication.Instance.CoroutineManager.StartCoroutine(this, this.WaitBeforeSimulation());
        }

        public override void InitializeStepProcessors()
        {
            // All processors share one error handler, which skips the whole tutorial on error.
            // They are registered before the base call.
            var errorHandler = new ClientTutorialErrorHandler();

            this.TutorialStepProcessors.Add(typeof(ShowTextTutorialStep), new ClientTutorialStepProcessors.ShowTextClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FocusOnBuildingTutorialStep), new ClientTutorialStepProcessors.FocusOnBuildingClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(TapOnBuildingTutorialStep), new ClientTutorialStepProcessors.TapOnBuildingClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(EnterScreenTutorialStep), new ClientTutorialStepProcessors.EnterScreenClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(ForceEnterScreenTutorialStep), new ClientTutorialStepProcessors.ForceEnterScreenClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(BackOverrideEnterScreenTutorialStep), new ClientTutorialStepProcessors.BackOverrideEnterScreenClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(HighlightWidgetTutorialStep), new ClientTutorialStepProcessors.HighlightWidgetClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FunctionBtnPressedTutorialStep), new ClientTutorialStepProcessors.FunctionBtnPressedClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(WaitForRefreshTutorialStep), new ClientTutorialStepProcessors.WaitForRefreshClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(WaitForFrameTutorialStep), new ClientTutorialStepProcessors.WaitForFrameTutorialStepClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(TrainingBringSpeedUpBtnBackTutorialStep), new ClientTutorialStepProcessors.TrainingBringSpeedUpBtnBackTutorialStepClientTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FakeCreatePirateTutorialStep), new ClientTutorialStepProcessors.FakeCreatePirateTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FakePlanetPopupTutorialStep), new ClientTutorialStepProcessors.FakePlanetPopupTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FakeSetPredictionPanelTutorialStep), new ClientTutorialStepProcessors.FakeSetPredictionPanelTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FakeSetMaxMilitaryTutorialStep), new ClientTutorialStepProcessors.FakeSetMaxMilitaryTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(FakeSendFleetTutorialStep), new ClientTutorialStepProcessors.FakeSendFleetTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(BlockTechnologiesDragTutorialStep), new ClientTutorialStepProcessors.BlockTechnologiesDragTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(ReportScrollTutorialStep), new ClientTutorialStepProcessors.ReportScrollTutorialStepProcessor(this, errorHandler));
            this.TutorialStepProcessors.Add(typeof(SetConstructionToOneUnitTutorialStep), new ClientTutorialStepProcessors.SetConstructionToOneUnitTutorialStepProcessor(this, errorHandler));
            base.InitializeStepProcessors();
        }

        public override void FinishSequence(bool force = false)
        {
            uLogger.Log("FinishSequence", uLogLevel.Info, uLogSystem.Tutorial);
            try
            {
                // Returns without any cleanup when FinishSequenceInternal returns false. An
                // exception is reported silently, and cleanup continues.
                if (this.FinishSequenceInternal(force) == false)
                    return;
            }
            catch (Exception e)
            {
                GameError.Silent(GameErrorType.TutorialErr, "FinishSequenceError", e.ToString());
            }

            this._showingTutorial = false;

            TutorialHelper.Uninitialize();

            // Every registered processor is cleaned up, not only the ones that ran.
            foreach (var procesor in this.TutorialStepProcessors)
            {
                procesor.Value.CleanupOnTutorialFinish();
            }

            // Called without force, whatever was passed in.
            base.FinishSequence();

            StatisticsHelper.SendEvent(StatisticsClientEvent.Tutorial, StatisticsClientEventParam.Complete);
        }

        private IEnumerator WaitBeforeSimulation()
        {
            yield return new CoroutineSystemWaitForSeconds(SimulationDelay);
            CanSimulate = true;
        }

        /// <summary>
        /// Returns false when there is no sequence, or when steps remain and force is off. Example:
        /// with 10 steps and client index 10 it returns true with nothing released. A forced finish
        /// releases the processor at the client index, then the one at the base bookmark index;
        /// when both point to the same step, Release runs twice.
        /// </summary>
        private bool FinishSequenceInternal(bool force = false)
        {
            if (this.CurrentSequence == null)
                return false;

            if ((this._clientTutorialBookmark.StepIndex < this.CurrentSequence.Steps.Count) && !force)
                return false;

            if (force && this.CurrentSequence != null && this.CurrentSequence.Steps.Count > this._clientTutorialBookmark.StepIndex)
            {
                var currentStep = this.CurrentSequence.Steps[this._clientTutorialBookmark.StepIndex];
                if (this.TutorialStepProcessors.ContainsKey(currentStep.GetType()))
                    this.TutorialStepProcessors[currentStep.GetType()].Release();
                
                if (this.TutorialBookmark.StepIndex < this.CurrentSequence.Steps.Count)
                {
                    currentStep = this.CurrentSequence.Steps[this.TutorialBookmark.StepIndex];
                    if (this.TutorialStepProcessors.ContainsKey(currentStep.GetType()))
                        this.TutorialStepProcessors[currentStep.GetType()].Release();
                }
            }
            return true;
        }

        private bool Finished()
        {
            // Also counts as finished when the bookmark or the steps are null. Every call past the
            // end enqueues another FinishTutorialCmd.
            if (this._clientTutorialBookmark != null && this.CurrentSequence?.Steps != null && this._clientTutorialBookmark.StepIndex < this.CurrentSequence.Steps.Count)
                return false;

            GameClient.Instance.Commander.EnqueueCommand(new FinishTutorialCmd());

            return true;
        }

        private void OnReadyToShowTutorial()
        {
            // Without a sequence or bookmark, nothing plays yet; a later SetSequence calls this
            // again once the helper is ready.
            if (this.CurrentSequence == null || this.TutorialBookmark == null)
                return;
            
            if (this._showingTutorial)
                return;

            this._showingTutorial = true;
            // PlayFromStep runs the step's processor, or re-enters tutorial mode for a milestone.
            this.PlayFromStep(this._clientTutorialBookmark.StepIndex);
        }

        private int GetAndSetStepIndexAfterLastCompletedMilestone()
        {
            // Walks back from the step before the bookmark down to index 1, so index 0 is never
            // checked. Example: StepIndex 5 with a milestone at 2 records that milestone and
            // returns 3. With no milestone, the loop ends at 0. A StepIndex of 0 starts at -1, and
            // Math.Max turns it into 0.
            var stepIndex = this.TutorialBookmark.StepIndex - 1;
            for (; stepIndex > 0; stepIndex--)
            {
                if (this.CurrentSequence.Steps[stepIndex] is IMilestoneTutorialStep milestone)
                {
                    TutorialHelper.LastCompletedMilestoneStep = milestone;
                    stepIndex++;
                    break;
                }
            }

            return Math.Max(0, stepIndex);
        }

        /// <summary>
        /// Shared by every processor registered in InitializeStepProcessors.
        /// </summary>
        public class ClientTutorialErrorHandler : ITutorialErrorsHandler
        {
            public void HandleError()
            {
                TutorialHelper.SkipTutorial();
            }
        }
    }
}
