/*
 * Runs a tutorial step that takes over the back-route button. Once routes are ready, it saves the
 * button's click handlers and replaces them, so a click shows the screen named by the step's
 * target and then triggers the step; the button is also put in tutorial mode. Release clears
 * IgnoreHideHud, drops any pending routes-ready subscription and restores the saved handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.LocalMode.Helpers;
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using UnityEngine;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
	public class BackOverrideEnterScreenClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
	{
		private BackOverrideEnterScreenTutorialStep _forceEnterScreenTutorialStep;
		private ScreenType _cachedScreen;
		private List<EventDelegate> _cachedList;

		public BackOverrideEnterScreenClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler)
			: base(tutorialSystem, errorsHandler)
		{
		}

		public override void Execute(TutorialStep step)
		{
			base.Execute(step);

			LocalMapModeHelper.IgnoreHideHud = true;

			_forceEnterScreenTutorialStep = (BackOverrideEnterScreenTutorialStep)step;
			try
			{
				// TargetID must name a ScreenType member exactly, since Enum.Parse here is
				// case-sensitive; otherwise the error is reported and the button is never taken
				// over.
				_cachedScreen = (ScreenType)Enum.Parse(typeof(ScreenType), _forceEnterScreenTutorialStep.TargetID);
			}
			catch (Exception e)
			{
				HandleError(e.Message);
				return;
			}

			if (QUATELORSystem.Instance.IsRoutesReady)
			{
				OnRoutingFinished();
			}
			else
			{
				// Removing before subscribing keeps a repeated Execute from registering the
				// handler twice.
				QUATELORSystem.Instance.OnRoutesReady.Del(OnRoutingFinished);
				QUATELORSystem.Instance.OnRoutesReady.Subscribe(OnRoutingFinished);
			}
		}

		public override void Simulate()
		{
			base.Simulate();
			QUATELORSystem.BackRouteBtn.SendMessage("ImplementClick");
		}

		private void OnRoutingFinished()
		{
			// ToList copies the handlers so Release can restore them after onClick is replaced.
			_cachedList = QUATELORSystem.BackRouteBtn.onClick.ToList();
			QUATELORSystem.BackRouteBtn.onClick = new List<EventDelegate>
			{
				new EventDelegate(ShowScreen),
				new EventDelegate(OnStepTriggered)
			};

			TutorialHelper.EnterTutorialMode(QUATELORSystem.BackRouteBtn.gameObject, _forceEnterScreenTutorialStep.StringIDs, true);
		}

		private void ShowScreen()
		{
			QUATELORSystem.Instance.ShowScreen(_cachedScreen);
		}

		protected override void OnStepTriggered()
		{
			_forceEnterScreenTutorialStep = null;
			base.OnStepTriggered();
		}

		public override void Release()
		{
			LocalMapModeHelper.IgnoreHideHud = false;
			QUATELORSystem.Instance.OnRoutesReady.Del(OnRoutingFinished);
			// This is still null if routing never finished or parsing failed, so there is nothing
			// to restore.
			if (_cachedList != null)
			{
				QUATELORSystem.BackRouteBtn.onClick = _cachedList;
				_cachedList = null;
			}
			base.Release();
		}
	}
}
