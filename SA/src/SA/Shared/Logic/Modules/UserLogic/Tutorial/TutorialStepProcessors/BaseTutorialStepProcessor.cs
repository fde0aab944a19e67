/*
 * Base for the handlers that run a single tutorial step. Execute stores the step. OnStepTriggered
 * clears it and calls Finish, which releases the processor and then asks the owning TutorialSystem
 * for its next step. HandleError logs the step's type, sequence and order, then notifies the error
 * handler if one was given.
 */
using System;
using SA.Common.SharedProviders;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
	public abstract class BaseTutorialStepProcessor
	{
		protected TutorialStep Step;

		public Action StepFinishedEvent;

		protected TutorialSystem TutorialSystem;
		
		private readonly ITutorialErrorsHandler _errorsHandler;
        
		protected BaseTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler)
		{
			TutorialSystem = tutorialSystem;
			_errorsHandler = errorsHandler;
		}

		protected TutorialStep CachedStep
		{
			get { return Step; }
		}
        
		public virtual void Execute(TutorialStep step)
		{
			Step = step;
		}

		public virtual void Finish()
		{
			Release();
			TutorialSystem.NextStep();
		}

		public virtual void CleanupOnTutorialFinish()
		{
		}

		public virtual void HandleError(string message)
		{
			var logMessage = CachedStep != null
				? $"Tutorial error in {CachedStep.GetType()} sequence {CachedStep.SequenceID} step {CachedStep.StepOrder}. {message}"
				: "Tutorial error and the CachedStep is null. " + message;

			SharedLogs.Instance.LogError(logMessage);

			// The handler may be absent, because PlayFromStep creates milestone processors with a
			// null handler.
			_errorsHandler?.HandleError();
		}
        
		public virtual void Release()
		{
		}
        
		/// <summary>
		/// Step is nulled before Finish, so an error raised afterwards logs the null-step message.
		/// </summary>
		protected virtual void OnStepTriggered()
		{
			Step = null;
			Finish();
		}
	}
}
