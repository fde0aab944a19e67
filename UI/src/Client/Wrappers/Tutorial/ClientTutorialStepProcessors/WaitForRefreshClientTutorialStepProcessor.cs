/*
 * Completes the step the next time the current screen raises its Refreshed event. Execute
 * subscribes and Release unsubscribes, each on whichever screen is current at that moment. Release
 * therefore must run while the same screen is still current for the handler to be removed from it.
 */
namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
	#region Using

	using Core;
	using QUATELOR;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;

	#endregion

	public class WaitForRefreshClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
	{
		#region Constructor
		
		public WaitForRefreshClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
		{
		}

		#endregion

		#region Overrides
		public override void Execute(TutorialStep step)
		{
			base.Execute(step);
			// Removing before adding leaves one handler on the screen even if Execute runs more
			// than once.
			QUATELORSystem.Instance.CurrentScreen.Refreshed -= OnStepTriggered;
		    QUATELORSystem.Instance.CurrentScreen.Refreshed += OnStepTriggered;
        }

        public override void Release()
		{
            QUATELORSystem.Instance.CurrentScreen.Refreshed -= OnStepTriggered;
            base.Release();
        }
        #endregion
    }
}
