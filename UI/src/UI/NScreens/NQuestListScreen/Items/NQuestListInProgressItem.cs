/*
 * Row for a recommended or in-progress quest with a progress bar. Progress comes from the quest's
 * timeline process, polled every frame in Update, or else from the model's change event. Once
 * progress reaches 1, the quest list screen is set up again. Before the tutorial is passed, the
 * function button opens the quest's related screen; otherwise it switches to local map mode and
 * starts quest navigation.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using Client.Helpers;
using Game;
using Game.Common.Modes;
using Game.LocalMode.Helpers;
using QUATELOR;
using QUATELOR.Widgets;
using UnityEngine;
using Core;

namespace UI.NScreens.NQuestListScreen.Items
{
	public class NQuestListInProgressItem : NQuestListBaseItem
	{
		[SerializeField]
		private NProgressBar _progressBar;

		private ITimelineProcess _timelineProcess;

		public override void Setup(UserQuest userQuest, NQuestListSwitchItem.ItemType visualType)
		{
			// Detach from the previous model before base.Setup replaces it, so a reused row stops
			// hearing the old quest.
			if (Model != null) {
				Model.Progress.OnProgressChanged -= OnProgressChanged;
			}

			base.Setup(userQuest, visualType);

			_progressBar.SetValueTo(QuestHelper.QuestProgressToString(userQuest, 0), userQuest.Progress.Progress);
			_progressBar.SetAnimationFlag(false);

			_timelineProcess = QuestHelper.GetQuestTimelineProcess(userQuest);

			if (_timelineProcess != null) {
				OnProgressChanged(_timelineProcess.Progress);
			}
			else {
				OnProgressChanged(Model.Progress.Progress);
			}

			Model.Progress.OnProgressChanged += OnProgressChanged;
		}

		protected override void Update()
		{
			base.Update();

			if (_timelineProcess == null) {
				return;
			}

			OnProgressChanged(_timelineProcess.Progress);
		}

		protected override void OnFunctionBtnPressed()
		{
			base.OnFunctionBtnPressed();

			if (!GameClient.Instance.User.PassedTutorial) {

				QuestHelper.ShowQuestRelatedScreen(Model);
				return;
			}

			if (GameSceneManager.CurrentGameModeType == GameModeType.GlobalMap) {
				Game.LocalMode.Helpers.LocalMapModeHelper.GoToCurrentPlanetBase();
			}
			else {
				MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode();
			}
			QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(Model);
		}

		private void OnProgressChanged(float progress)
		{
			_progressBar.SetValueTo(QuestHelper.QuestProgressToString(Model, progress), progress);
			_progressBar.SetAnimationFlag(false);

			// Below 1 only the bar changes; at 1 or more, the open list screen, if any, is set up
			// again.
			if (progress < 1) {
				return;
			}

			NQuestListScreen screen = UnityEngine.Object.FindObjectOfType<NQuestListScreen>();
			if (screen != null) {
				screen.Setup(false);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (Model != null) {
				Model.Progress.OnProgressChanged -= OnProgressChanged;
			}
		}
	}
}
