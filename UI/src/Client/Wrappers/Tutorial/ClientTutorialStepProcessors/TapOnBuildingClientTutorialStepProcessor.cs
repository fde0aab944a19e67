/*
 * Runs a tutorial step that waits for the player to open the HUD of one building on the local map.
 * Execute points tutorial mode at the building's visual, restricts map input to that building and
 * listens for OnBuildingHudShown. While the step is active, the ShowClaim button is tagged, and
 * its click handlers are swapped for one that focuses the camera on the target. Completion
 * unsubscribes the current screen's menu. Release undoes the button swap, the event subscription
 * and the input restriction.
 */
namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    #region Using

    using System.Collections.Generic;
    using Core;
    using Game.LocalMode.Helpers;
    using QUATELOR;
    using QUATELOR.Navigation;
    using SA.Shared.Logic.Modules.UserLogic.Tutorial;
    using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
    using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
    using UI.NScreens.NLocalMapScreen;
    using UnityEngine;

    #endregion

    public class TapOnBuildingClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
	{
		#region Instance Fields

		private TapOnBuildingTutorialStep _tapOnBuildingTutorialStep;
        private UIButton _showClaimButton;
	    /// <summary>
	    /// The claim button's own click handlers, kept so Release can put them back.
	    /// </summary>
	    private List<EventDelegate> _bufferedDelegates;

		#endregion

		#region Constructor
		public TapOnBuildingClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
		{
		}

		#endregion

		#region Overrides

		public override void Execute(TutorialStep step)
		{
			base.Execute(step);
			_tapOnBuildingTutorialStep = (TapOnBuildingTutorialStep) step;
            TutorialHelper.EnterTutorialMode(LocalMapModeHelper.GetBuildingVisual(_tapOnBuildingTutorialStep.TargetID).gameObject, _tapOnBuildingTutorialStep.StringIDs, false);
		    LocalMapModeHelper.RestrictInputTo(new[] { _tapOnBuildingTutorialStep.TargetID });

            // Unsubscribing first keeps a single handler when Execute is repeated.
            LocalMapModeHelper.OnBuildingHudShown -= OnStepTriggered;
            LocalMapModeHelper.OnBuildingHudShown += OnStepTriggered;

            // The value is resolved by name at run time; Enum.Parse throws if ButtonFunctionTypes
            // has no member named ShowClaim.
            var showClaimsBtn = (ButtonFunctionTypes) System.Enum.Parse(typeof(ButtonFunctionTypes), "ShowClaim");

		    _showClaimButton = QUATELORSystem.Instance.GetRoute(showClaimsBtn, true);
		    // Release later destroys this component, and the button's onClick is restored there
		    // too.
		    _showClaimButton.gameObject.AddComponent<TutorialUITag>().TagID = "Tutorial";
            _bufferedDelegates = _showClaimButton.onClick;
            // The list is replaced rather than edited, so the saved _bufferedDelegates list stays
            // intact for restoring.
            _showClaimButton.onClick = new List<EventDelegate>{new EventDelegateCustom(FocusOnBuilding, _tapOnBuildingTutorialStep.TargetID)};
		}

	    public override void Simulate()
	    {
	        base.Simulate();
	        // The menu is subscribed only when the current screen is a BaseScreen; otherwise the
	        // null-conditional call is skipped, and the camera still focuses.
	        var localMapScreen = MainApplication.Instance.QUATELORSystem.CurrentScreen as BaseScreen;
	        localMapScreen?.SubscribeMenu();
            FocusOnBuilding();
        }

	    private void FocusOnBuilding()
	    {
            LocalMapModeHelper.FocusOn(_tapOnBuildingTutorialStep.TargetID, null, false, true);
	    }

        /// <summary>
        /// Its parameters match the OnBuildingHudShown event and are not used, so any building HUD
        /// raised while subscribed completes the step.
        /// </summary>
        private void OnStepTriggered(BuildingMenuView hud, string building)
	    {
	        base.OnStepTriggered();
            _tapOnBuildingTutorialStep = null;

            var localMapScreen = MainApplication.Instance.QUATELORSystem.CurrentScreen as BaseScreen;
            localMapScreen?.UnsubscribeMenu();
        }

        public override void Release()
        {
            // This guard lets Release run even if Execute never assigned the button; clearing the
            // field afterwards stops a second Release from restoring twice.
            if (_showClaimButton != null)
            {
                Object.Destroy(_showClaimButton.gameObject.GetComponent<TutorialUITag>());
                _showClaimButton.onClick = _bufferedDelegates;
                _showClaimButton = null;
            }

            LocalMapModeHelper.OnBuildingHudShown -= OnStepTriggered;
            LocalMapModeHelper.RemoveInputRestrictions();
            
            base.Release();
        }
		#endregion
	}
}
