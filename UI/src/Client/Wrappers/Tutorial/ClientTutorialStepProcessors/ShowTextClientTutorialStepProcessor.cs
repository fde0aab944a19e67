/*
 * Shows a sequence of tutorial strings and completes the step when TutorialHelper raises
 * TutorialTextFinishedEvent. Execute subscribes to that event and Release unsubscribes, while
 * Simulate completes the step at once without showing text.
 */
namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
	#region Using
	using SA.Shared.Logic.Modules.UserLogic.Tutorial;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;

	#endregion

	public class ShowTextClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
	{
		#region Instance Fields

		private ShowTextTutorialStep _showTextTutorialStep;

		#endregion

		#region Constructor
		
		public ShowTextClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
		{
		}

		#endregion

		#region Overrides
		public override void Execute(TutorialStep step)
		{
		    base.Execute(step);
			_showTextTutorialStep = (ShowTextTutorialStep) step;
            // Removing the handler before adding it keeps a single subscription if Execute runs
            // twice, so one finished text cannot trigger the step twice.
            TutorialHelper.TutorialTextFinishedEvent -= OnStepTriggered;
		    TutorialHelper.TutorialTextFinishedEvent += OnStepTriggered;
            TutorialHelper.EnterTutorialMode(null, _showTextTutorialStep.StringIDs,true);
		}

	    public override void Simulate()
	    {
            OnStepTriggered();
	    }

        protected override void OnStepTriggered()
        {
            // Dropping the step reference before base completion means a later trigger no longer
            // holds the finished step.
            _showTextTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
		{
            TutorialHelper.TutorialTextFinishedEvent -= OnStepTriggered;
			base.Release();
			
		}
		#endregion
	}
}
