/*
 * Runs a tutorial step that activates the tutorial's light fighter unit and then sets the fleet
 * construction screen to build exactly one of it. Execute enqueues an activate command through the
 * client commander, and its result arrives in ActivateCmdCallback. On success, a coroutine waits
 * one frame, finds or creates the construction screen, sets the count, hides the speed-up button
 * and completes the step. On failure it retries once after a delay. The _retryActivate flag is
 * reset on each Execute, so each run gets exactly one retry; a second failure only logs an error
 * and never completes the step.
 */
namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
	#region Using

	using System.Collections;
	using QUATELOR.Screens;
	using SA.Shared.Client;
	using SA.Shared.Client.Commands;
	using SA.Shared.Logic.Commands;
	using SA.Shared.Logic.Commands.Common;
	using SA.Shared.Logic.Commands.Results;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
	using UI.NScreens.NFleetConstructionScreen;
	using UnityEngine;

	#endregion

	public class SetConstructionToOneUnitTutorialStepProcessor : BaseTutorialStepProcessor
	{
		#region Constants

		private const string TutorialUnitId = "LightFighter";

		/// <summary>
		/// Delay in seconds before the single retry of a failed activation.
		/// </summary>
		private const float RetryTimeout = 1.0f;

		#endregion

		#region Instance Fields

		/// <summary>
		/// Set when the one allowed retry has been scheduled, so a further failure logs instead of
		/// retrying again.
		/// </summary>
		private bool _retryActivate;

		#endregion

		#region Constructor

		public SetConstructionToOneUnitTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
		{
		}

		#endregion

		#region Overrides
		public override void Execute(TutorialStep step)
		{
			base.Execute(step);
			// Cleared here so that executing the step again grants a fresh retry.
			_retryActivate = false;
			SendActivateCommand();
		}

		#endregion

		private void SendActivateCommand()
		{
			var activateUnitCmd = new ActivateUnitCmd()
			                      {
					                      EntityId = TutorialUnitId
			                      };

			// The outcome is delivered to ActivateCmdCallback, which decides between continuing,
			// retrying or giving up.
			GameClient.Instance.Commander.EnqueueCommand(activateUnitCmd,
			                                             CommandFailBehaviour.Wait,
			                                             ActivateCmdCallback,
			                                             null);
		}

		/// <summary>
		/// Trace of two failures: the first has _retryActivate false, so it sets the flag and calls
		/// SendActivateCommand again after 1.0 s. The second finds the flag true and falls through
		/// to the error log.
		/// </summary>
		private void ActivateCmdCallback(VoidResult result)
		{
			if(result.Success)
			{
				GameClient.Instance.HelperBehaviour.StartCoroutine(SelectUnitCoroutine());
			}
			else if(!_retryActivate)
			{
				_retryActivate = true;
				GameClient.Instance.HelperBehaviour.StartCoroutine(RetryActivateCoroutine());
			}
			else
			{
				uLogger.Log(string.Format("Can't activate {0}, Result: {1}, ErrorCode: {2}", TutorialUnitId, result.Result, result.ErrorCode), uLogLevel.Error);
			}
		}

		private IEnumerator RetryActivateCoroutine()
		{
			yield return new WaitForSeconds(RetryTimeout);
			SendActivateCommand();
		}

		private IEnumerator SelectUnitCoroutine()
		{
			// Yields one frame so the screen changes run after the command callback has returned.
			yield return null;
			var fleetConstruction = (IFleetConstructionScreen) QUATELOR.QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.FleetConstruction);
			fleetConstruction.SetUnitsCountToBuild(TutorialUnitId,1);
			fleetConstruction.HideSpeedUpButton();
		    // Reached only on the success path, so the step completes only after the unit count is
		    // set.
		    OnStepTriggered();
		}
	}
}
