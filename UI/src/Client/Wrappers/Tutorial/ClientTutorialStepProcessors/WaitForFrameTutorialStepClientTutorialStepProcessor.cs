/*
 * Enters tutorial mode with no target object and no text, then completes the step one frame later
 * through a coroutine started on MainApplication.
 */
namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
	#region Using
	using System.Collections;
	using Core;
	using Game;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial;
	using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
	using UnityEngine;

	#endregion


	public class WaitForFrameTutorialStepClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
	{
		#region Constructor

		public WaitForFrameTutorialStepClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
		{
		}

		#endregion

		#region Overrides

		public override void Execute(TutorialStep step)
		{
			base.Execute(step);

		    TutorialHelper.EnterTutorialMode(null, null, true);
            MainApplication.Instance.StartCoroutine(WaitForFrame());
        }

	    private IEnumerator WaitForFrame()
	    {
            // Yielding null resumes the coroutine on the next frame, so OnStepTriggered runs after
            // the tutorial mode change has taken effect.
            yield return null;
            OnStepTriggered();
	    }

		#endregion
	}
}
