/*
 * Prepares the values a report row displays. On activation it skips separators and reads the read
 * flag from the game client's report store. It then fills the target info, power text and
 * resources according to the report's runtime type: battle, espionage or defender espionage.
 * RefreshNewStatus works out how long the row should still count as new, marking the report as
 * seen on first view, and sends the remaining time through NewStatusChanged.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using System;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using QUATELOR.Localization;
using UI.NScreens.NMessengerScreen.Model;
using QUATELOR.Popups;
using SA.Shared.Logic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using Core;

namespace UI.NScreens
{
	public class ReportsListItemViewModel : ViewModelBase<ReportsListItemParams>
	{
		public event Action<TimeSpan> NewStatusChanged = newTimeLeft => { };

		public Report.ReportType ReportType => Report.Type;
		public Report Report => ViewParams.Report;
		public int ReportIndex => GameClient.Instance.ReportStore.Reports.IndexOf(Report);
		public GalaxyEntityViewInfo TargetInfo { get; private set; }
		public bool IsAttacker { get; private set; }
		public bool IsPlayerWin { get; private set; }
		/// <summary>
		/// Resources are hidden only for defender espionage. The signed diff is shown for any type
		/// other than espionage and defender espionage.
		/// </summary>
		public bool ShowResources => ViewParams.Report.Type != Report.ReportType.DefenderEspionage;
		public bool ShowResourceDiff => ShowResources && ViewParams.Report.Type != Report.ReportType.Espionage;
		public bool IsRead { get; private set; }
		public double Polymer { get; private set; }
		public double Metal { get; private set; }
		public double Antimatter { get; private set; }
		public bool ShowPower { get; private set; }
		public string PowerText { get; private set; }
		public bool IsNewReport { get; private set; }

		/// <summary>
		/// A report counts as new for five seconds after it is first seen.
		/// </summary>
		private static readonly TimeSpan NewReportTimeout = TimeSpan.FromSeconds(5);

		public void RefreshNewStatus()
		{
			if (Report == null)
				return;

			var reportStore = GameClient.Instance.ReportStore;
			DateTime? seenTime = reportStore.GetSeenTime(ViewParams.Report);
			if (!seenTime.HasValue)
			{
				reportStore.MarkAsSeen(ViewParams.Report);
				// On first sighting the seen time is stored and taken as now, so the full timeout
				// remains. Example: a report seen 2 seconds ago leaves 5 - 2 = 3 seconds. One seen
				// 7 seconds ago gives -2, which the visual controller treats as no longer new.
				seenTime = DateTime.UtcNow;
			}

			TimeSpan seenInterval = DateTime.UtcNow - seenTime.Value;
			TimeSpan timeLeftToSeen = NewReportTimeout - seenInterval;
			NewStatusChanged(timeLeftToSeen);
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			if (ViewParams.IsSeparator)
				return;

			IsRead = GameClient.Instance.ReportStore.IsRead(ViewParams.Report);
			SetupReport();
		}

		private void SetupReport()
		{
			// A report matching none of these types leaves target info, power and resources as
			// they were.
			var battleReport = Report as BattleReport;
			var espionageReport = Report as EspionageReport;
			var defenderEspionageReport = Report as DefenderEspionageReport;

			if (battleReport != null)
			{
				SetupBattleReport(battleReport);
			}
			else if (espionageReport != null)
			{
				SetupEspionageReport(espionageReport);
			}
			else if (defenderEspionageReport != null)
			{
				SetupDefenderEspionageReport(defenderEspionageReport);
			}
		}

		private void SetupBattleReport(BattleReport report)
		{
			IsAttacker = ReportHelper.IsCurrentUserAttacker(report);
			IsPlayerWin = ReportHelper.IsCurrentUserWin(report);
			SetupBattleResoruces(report, IsAttacker);

			// The target shown is the other side: the defender when the user attacked, the
			// attacker otherwise.
			BattleReport.Opponent opponent = IsAttacker ? report.Defender : report.Attacker;
			TargetInfo = new GalaxyEntityViewInfo(opponent);
		}

		private void SetupBattleResoruces(BattleReport report, bool isAttacker)
		{
			// The power text shows the change for the user's own side.
			BattleReport.Opponent currentParticipant = isAttacker ? report.Attacker : report.Defender;

			ShowPower = true;
			PowerText = NAnimatedData.ReductFormatLong(currentParticipant.UserPowerDif);

			var resources = ReportHelper.GetResourcesDiff(report);			
			var capturedDebris = ReportHelper.GetCapturedDebris(report);
			// Each shown amount is the resource diff plus the captured debris of that resource.
			Polymer = resources.Polymer + capturedDebris.Polymer;
			Metal = resources.Metal + capturedDebris.Metal;
			Antimatter = resources.AM + capturedDebris.AM;
		}

		private void SetupEspionageReport(EspionageReport report)
		{
			ShowPower = true;
			// Espionage rows show the spied opponent's power and the resources found, unsigned
			// because ShowResourceDiff is false for this type.
			PowerText = NAnimatedData.ReductFormatLong(report.OpponentParticipant.Power);

			Polymer = report.Resources.Polymer;
			Metal = report.Resources.Metal;
			Antimatter = report.Resources.AM;

			TargetInfo = new GalaxyEntityViewInfo(report.OpponentParticipant);
		}

		private void SetupDefenderEspionageReport(DefenderEspionageReport report)
		{
			TargetInfo = new GalaxyEntityViewInfo(report.InitiatorParticipantInfo);
		}
	}
}
