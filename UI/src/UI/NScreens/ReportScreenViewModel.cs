/*
 * Drives the report screen. It holds the current report, steps to the previous or next report in
 * the players or NPC category that report belongs to, and loads the enemy's galaxy entity to
 * decide whether attack and share are offered. SetReport is the path for changing the report. It
 * resets attack and share, starts the entity lookup, marks the report read, recomputes history and
 * raises ReportChanged. The category model is built on activation, and its ReportAdded handler is
 * removed on deactivation.
 */
using System;
using Game.GlobalMode.Helpers;
using QUATELOR.Screens;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;
using UI.Helpers;
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NMessengerScreen.Model;
using System.Linq;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
	public class ReportScreenViewModel : ViewModelBase<NReportScreen.NReportScreenParameters>
	{
		private ReportsScreenModel _reportsModel;
		private ReportsScreenCategoryModel _categoryModel;
		private GalaxyEntity _targetEntity;
		private int _currentReportId;

		/// <summary>
		/// Each event starts with an empty handler, so it can be invoked without a null check.
		/// </summary>
		public event Action ReportChanged = delegate { };
		public event Action TargetEntityLoaded = delegate { };
		public event Action ReportsChanged = delegate { };

		public ReportScreenViewModel()
		{
		}

		public Report CurrentReport { get; private set; }
		public ReportsScreenCategoryModel Model { get { return _categoryModel; } }
		/// <summary>
		/// Previous and next are bounded by the current report's position in the category list.
		/// Without a category model, neither is possible.
		/// </summary>
		public bool CanShowPrevious { get { return _categoryModel != null && CurrentIndex > 0; } }
		public bool CanShowNext { get { return _categoryModel != null && CurrentIndex < _categoryModel.Reports.Count - 1; } }
		public bool CanAttack { get; private set; }
		public bool CanShare { get; private set; }
		public bool ShowHistory { get; private set; }
		public bool CanToggleFavorites { get { return false; } }
		public int HistoryReportsCount
		{
			get
			{
				return Model == null ? 0 : Model.GetHistoryReports(CurrentReport).Count;
			}
		}

		private PlanetId EnemyPlanetId { get; set; }

		private int CurrentIndex
		{
			get
			{
				// When the current report is not in the category, position 0 is returned.
				// CanShowPrevious is then false, and CanShowNext depends on the list holding more
				// than one report.
				var report = _categoryModel == null
					? null
					: _categoryModel.Reports.FirstOrDefault(r => r.Id == CurrentReport.Id);

				if (report == null)
					return 0;

				return _categoryModel.Reports.IndexOf(report);
			}
		}

		public void ShowPrevious()
		{
			if (!CanShowPrevious)
				return;

			var report = _categoryModel.Reports.Get(CurrentIndex - 1);
			SetReport(report);
		}

		public void ShowNext()
		{
			if (!CanShowNext)
				return;

			var report = _categoryModel.Reports.Get(CurrentIndex + 1);
			SetReport(report);
		}

		public void ToggleFavorites()
		{
		}

		public void ShareReport()
		{
			if (_targetEntity == null)
				return;

			LinkMessage message = new LinkMessage(_targetEntity);
			ShowUIScreen.ShowShareLinkSubScreen(message);
		}

		public void ShowEnemyOnMap()
		{
			GlobalMapModeHelper.ShowObjectOnMap(EnemyPlanetId);
		}

		public void Attack()
		{
			if (_targetEntity == null || !GalaxyEntityHelper.CanAttack(_targetEntity))
				return;

			// When the screen was opened from fleet sending, Attack goes back to that screen
			// rather than opening the send fleet screen again.
			if (ViewParams.PreviousScreen == ScreenType.FleetSend)
				QUATELOR.QUATELORSystem.Instance.Back();
			else
				ShowUIScreen.ShowSendFleetScreen(_targetEntity, FlightMissionType.Attack);
		}

		public void SetReport(Report report)
		{
			if (report == null)
				return;

			CurrentReport = report;
			ViewParams.CurrentReport = report;

			// Attack and share stay off until the entity lookup for this report completes.
			CanAttack = false;
			CanShare = false;
			_currentReportId = report.Id;
			_targetEntity = null;
			EnemyPlanetId = UI.Helpers.ReportHelper.GetEnemyPlanetId(report);

			// The report id is captured so that a lookup which finishes after the user has moved
			// to another report is ignored.
			int requestReportId = _currentReportId;
			GalaxyEntityHelper.GetGalaxyEntity(EnemyPlanetId, entity => OnTargetEntityLoaded(entity, requestReportId));

			MarkAsRead();
			SetHistory();

			ReportChanged.Invoke();
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			CreateReportsModel();

			SetReport(ViewParams.CurrentReport);
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();

			if (_categoryModel != null)
				_categoryModel.ReportAdded -= OnReportAdded;

			_reportsModel.Uninit();
			_targetEntity = null;
		}

		private void OnTargetEntityLoaded(GalaxyEntity entity, int requestReportId)
		{
			//check if it is still same report
			bool isSameReport = requestReportId == _currentReportId;

			// A result is dropped when the screen is inactive or the report has changed. For
			// example, a lookup started for report 5 that finishes after a switch to report 6 is
			// dropped.
			if (!IsActive || !isSameReport)
				return;

			_targetEntity = entity;

			ReportEntityId reportEnemyId = ReportHelper.GetEnemyId(CurrentReport);
			ReportEntityId targetEnemyId = new ReportEntityId(_targetEntity);
			// Attack is offered only when the loaded entity matches the report's enemy.
			bool isEnemy = targetEnemyId == reportEnemyId;

			CanAttack = isEnemy;
			CanShare = _targetEntity != null;

			TargetEntityLoaded();
		}

		private void CreateReportsModel()
		{
			_reportsModel = new ReportsScreenModel();
			_reportsModel.Init();

			var report = ViewParams.CurrentReport;
			var battleReport = report as BattleReport;
			var espionageReport = report as EspionageReport;
			var defenderEspionageReport = report as DefenderEspionageReport;

			// A report against a player selects the players tab, and a report against an NPC
			// selects the NPC tab. Any other report has no category, which disables previous, next
			// and history.
			bool withPlayer = battleReport?.Defender.Type == BattleReport.OpponentType.Player ||
							  espionageReport?.OpponentParticipant is UserParticipantInfo ||
							  defenderEspionageReport != null; // defender espionage report is always about player

			bool withNpc = battleReport?.Defender.Type == BattleReport.OpponentType.Npc ||
						   espionageReport?.OpponentParticipant is NpcParticipantInfo;

			if (withPlayer)
				_categoryModel = _reportsModel.GetReportsCategoryModel(ReportCategoryTab.Players);
			else if (withNpc)
				_categoryModel = _reportsModel.GetReportsCategoryModel(ReportCategoryTab.Npc);
			else
				_categoryModel = null;

			if (_categoryModel != null)
				_categoryModel.ReportAdded += OnReportAdded;
		}

		private void MarkAsRead()
		{
			if (!GameClient.Instance.ReportStore.IsRead(CurrentReport))
				GameClient.Instance.ReportStore.MarkAsRead(CurrentReport, ClientReportStatus.Read);
		}

		private void SetHistory()
		{
			ReportEntityId reportEnemyId = ReportHelper.GetEnemyId(CurrentReport);
			// History is shown when another report in the category has the same enemy.
			ShowHistory = _categoryModel != null && _categoryModel.Reports.Any(r => r.Id != CurrentReport.Id && ReportHelper.GetEnemyId(r) == reportEnemyId);
		}

		private void OnReportAdded(Report report)
		{
			ReportsChanged();
		}
	}
}
