/*
 * Holds a user's tutorial progress: the running sequence, a bookmark of its step index, and the
 * lists of completed and ready-to-launch sequence IDs, all restored from UserTutorialModuleInfo.
 * Subclasses supply NextStep and SetSequence, while Initialize binds the user and step processors
 * once. PlayFromStep jumps to the first milestone step at or after an index and runs a cached
 * processor for that step's type, and OnMilestoneFinished repeats this from the following step.
 * FinishSequence records the completion, raises the completion event, marks the user as having
 * passed and clears the sequence.
 */
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial
{
	public abstract class TutorialSystem
	{
		protected bool Initialized;
		public TutorialSequence CurrentSequence { get; protected set; }
		public TutorialBookmark TutorialBookmark { get; protected set; }
		public List<int> CompletedSequenceIDs { get; private set; }
		public List<int> ReadyToLaunchSequenceIDs { get; private set; }
		public User User { get; private set; }

		public event Action<TutorialUserEventArgs> TutorialSequenceCompleteEvent;
		public readonly Dictionary<Type, BaseTutorialStepProcessor> TutorialStepProcessors = new Dictionary<Type, BaseTutorialStepProcessor>();

		protected TutorialSystem(UserTutorialModuleInfo info)
		{
			// With a null info, the bookmark and both ID lists stay null, yet IsActualized and
			// FinishSequence read CompletedSequenceIDs.
			if (info == null) return;

			if (info.TutorialBookmark != null)
				TutorialBookmark = new TutorialBookmark(info.TutorialBookmark);
			// The stored list object itself is kept when present, so later Adds also appear in
			// info's list; a null becomes a fresh empty list.
			CompletedSequenceIDs = info.CompletedTutorialSequences ?? new List<int>();
			ReadyToLaunchSequenceIDs = info.ReadyToLaunchTutorialSequences ?? new List<int>();
		}

		public virtual void Initialize(User user)
		{
			// Further calls do nothing until UnInitialize clears the flag.
			if (Initialized)
				return;

			User = user;
			InitializeStepProcessors();
			Initialized = true;
		}

		public virtual void UnInitialize()
		{
			// Only the flag is reset, so the next Initialize sets User again and reruns
			// InitializeStepProcessors.
			Initialized = false;
		}

		public virtual void InitializeStepProcessors()
		{
		}

		public abstract void NextStep();
		public abstract void SetSequence(TutorialSequence tutorialSequence, TutorialBookmark bookmark);

		public bool IsActualized(TutorialSequence sequence)
		{
			// A sequence counts as actualized when it is the one running or its ID is among the
			// completed ones.
			return (CurrentSequence != null && sequence.ID == CurrentSequence.ID) ||
				   CompletedSequenceIDs.Contains(sequence.ID);
		}

		/// <summary>
		/// Play seqence from some specific seqence step
		/// </summary>
		public virtual void PlayFromStep(int stepIndex)
		{
			TutorialBookmark.StepIndex = stepIndex;
			// Scans forward for the first milestone step. With 5 steps, stepIndex 2 and a
			// milestone only at 4, the bookmark becomes 4; with no milestone from 2 on, i reaches
			// 5 and the method returns with the bookmark left at 2.
			for (var i = TutorialBookmark.StepIndex; i <= CurrentSequence.Steps.Count; i++)
			{
				// When no milestone remains, nothing runs and the sequence is not finished here.
				if (i >= CurrentSequence.Steps.Count)
					return;

				if (!(CurrentSequence.Steps[i] is IMilestoneTutorialStep)) continue;
				TutorialBookmark.StepIndex = i;
				break;
			}

			var currentSequenceStep = CurrentSequence.Steps[TutorialBookmark.StepIndex];
			var stepStateProcessor = default(BaseTutorialStepProcessor);
			var step = currentSequenceStep.GetType();
			// The lookup key is the step's exact runtime type, so each type shares one cached
			// processor, and only the six types below can get one here.
			if (!TutorialStepProcessors.TryGetValue(step, out stepStateProcessor))
			{
				// Если стейт процессор не проинициализирован (раньше не запускался), то создадим новый здесь и добавим в словарь
				if (step == typeof(TutorialStepDerived.StartBuildingTutorialStep))
					stepStateProcessor = new StartBuildingTutorialStepProcessor(this, null);
				else if (step == typeof(TutorialStepDerived.FinishBuildingTutorialStep))
					stepStateProcessor = new FinishBuildingTutorialStepProcessor(this, null);
				else if (step == typeof(TutorialStepDerived.StartResearchingTutorialStep))
					stepStateProcessor = new StartResearchingTutorialStepProcessor(this, null);
				else if (step == typeof(TutorialStepDerived.FinishResearchingTutorialStep))
					stepStateProcessor = new FinishResearchingTutorialStepProcessor(this, null);
				else if (step == typeof(TutorialStepDerived.QuestClaimedTutorialStep))
					stepStateProcessor = new QuestClaimedTutorialStepProcessor(this, null);
				else if (step == typeof(TrainingStartedTutorialStep))
					stepStateProcessor = new TrainingStartedTutorialStepProcessor(this, null);

				// Any other milestone type ends the whole sequence instead of skipping the step,
				// and no processor is cached for it.
				if (stepStateProcessor == null)
				{
					SA.Common.SharedProviders.SharedLogs.Instance.LogError(
						$"Error! Milestone tutorial step processor for {currentSequenceStep.GetType()} not defined! Can not continue. Finishing the sequence.");
					FinishSequence();
					return;
				}

				TutorialStepProcessors.Add(step, stepStateProcessor);
			}

			// When the processor's step triggers, Finish calls NextStep on this system.
			stepStateProcessor.Execute(currentSequenceStep);
		}

		/// <summary>
		/// force only skips the nick-change visual event; completion is recorded and the event
		/// raised either way.
		/// </summary>
		public virtual void FinishSequence(bool force = false)
		{
			if (CurrentSequence != null)
			{
				CompletedSequenceIDs.Add(CurrentSequence.ID);
			}

			TutorialBookmark = null;
			// The event fires before CurrentSequence is cleared, so handlers still receive the
			// finished sequence.
			TutorialSequenceCompleteEvent?.Invoke(new TutorialSequenceStateChangedEventArgs(User, CurrentSequence));
			CurrentSequence = null;

			// This is set on every finished sequence, not only the last.
			User.PassedTutorial = true; 

            User.OnMessengerInit();
            
			if (!force)
			{
                User.VisualEvents.CreateAndAddNickChangeVisualEvent();
			}
		}

		public virtual void OnMilestoneFinished()
		{
			// Needs a bookmark and a current sequence; a bookmark at 3 starts the milestone scan
			// at 4.
			PlayFromStep(TutorialBookmark.StepIndex + 1);
		}
	}
}
