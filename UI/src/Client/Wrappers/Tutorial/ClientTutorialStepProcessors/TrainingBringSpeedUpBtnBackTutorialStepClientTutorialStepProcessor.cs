/*
 * Shows the speed-up button on the fleet construction screen, such as after
 * SetConstructionToOneUnit hid it, and completes the step immediately. It uses FindScreen rather
 * than FindOrCreateScreen, so the screen is expected to exist already when the step runs.
 */
namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
	#region Using

	using QUATELOR;
	using QUATELOR.Screens;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
	using UI.NScreens.NFleetConstructionScreen;

	#endregion

	public class TrainingBringSpeedUpBtnBackTutorialStepClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
	{
		#region Constructor
		
		public TrainingBringSpeedUpBtnBackTutorialStepClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
		{
		}

		#endregion
		#region Overrides
		public override void Execute(TutorialStep step)
		{
			base.Execute(step);
			var screen = (IFleetConstructionScreen) QUATELORSystem.Instance.FindScreen(ScreenType.FleetConstruction);
			screen.ShowSpeedUpButton();
			OnStepTriggered();
		}
		#endregion
	}
}
