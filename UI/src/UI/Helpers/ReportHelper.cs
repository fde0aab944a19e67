/*
 * Interprets battle and espionage reports from the point of view of the signed-in user,
 * GameClient.Instance.User. Side is decided by comparing that user's id with the attacker's or
 * initiator's user id, and the opponent, win, debris and resource answers all build on that test.
 * Reports are sorted by runtime type into BattleReport, EspionageReport and
 * DefenderEspionageReport; any other type yields a default PlanetId or null. GetReportViewInfo
 * uses the same split to pick a view-info object for display.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.Helpers
{
	public static class ReportHelper
	{
		public static PlanetId GetEnemyPlanetId(Report report)
		{
			var battleReport = report as BattleReport;
			var espionageReport = report as EspionageReport;
			var defenderEspionageReport = report as DefenderEspionageReport;
			if (battleReport != null)
			{
				// The enemy planet is whichever side the current user is not.
				return IsCurrentUserAttacker(battleReport) ? battleReport.Defender.PlanetId : battleReport.Attacker.PlanetId;
			}
			if (espionageReport != null)
			{
				return IsCurrentUserAttacker(espionageReport) ? espionageReport.OpponentParticipant.Id : espionageReport.InitiatorParticipant.Id;
			}
			if (defenderEspionageReport!=null)
			{
				// Takes the initiator without any user check, so the current user is treated as
				// the spied-on side.
				return defenderEspionageReport.InitiatorParticipantInfo.Id;
			}
			// Unknown report types get a default PlanetId, which callers must tell apart from a
			// real planet.
			return default(PlanetId);
		}

		public static bool IsCurrentUserAttacker(this BattleReport report)
		{
			return report.Attacker.UserId == GameClient.Instance.User.Id;
		}

		private static bool IsCurrentUserAttacker(EspionageReport report)
		{
			return report.InitiatorParticipant.UserId == GameClient.Instance.User.Id;
		}

		public static bool IsCurrentUserWin(this BattleReport report)
		{
			var isAttacker = IsCurrentUserAttacker(report);
			// Result is read as the attacker's outcome: Win means the attacker won and Defeat
			// means the defender won. Any other value is a loss for both sides.
			return isAttacker ? report.Result == BattleReport.ResultType.Win : report.Result == BattleReport.ResultType.Defeat;
		}

		public static Resources GetCapturedDebris(this BattleReport report)
		{
			var isWin = IsCurrentUserWin(report);
			var isAttacker = IsCurrentUserAttacker(report);
			// An attacker who did not win gets an empty Resources, which covers draws too.
			if (isAttacker && !isWin)
			{
				return new Resources();
			}
			// A winner of either side gets CapturedDebris; a losing defender gets what remained:
			// Debris 100 with 30 captured leaves 70.
			return isWin ? report.CapturedDebris : report.Debris - report.CapturedDebris;
		}

		public static Resources GetResourcesDiff(this BattleReport report)
		{
			if (IsCurrentUserWin(report))
			{
				return report.CapturedResources;
			}
			// On a loss the captured amounts are negated field by field, so Metal 500 taken
			// becomes -500; fields other than AM, Metal and Polymer stay at their defaults.
			var result = new Resources
			{
				AM = -report.CapturedResources.AM,
				Metal = -report.CapturedResources.Metal,
				Polymer = -report.CapturedResources.Polymer
			};
			return result;
		}

		/// <summary>
		/// A null report gives null; otherwise the same attacker test picks the user's own side,
		/// and GetEnemy below returns the other.
		/// </summary>
		public static BattleReport.Opponent GetCurrentUser(BattleReport report)
		{
			if (report == null)
			{
				return null;
			}
			if (IsCurrentUserAttacker(report))
			{
				return report.Attacker;
			}
			return report.Defender;
		}

		public static BattleReport.Opponent GetEnemy(BattleReport report)
		{
			if (report == null)
			{
				return null;
			}
			if (IsCurrentUserAttacker(report))
			{
				return report.Defender;
			}
			return report.Attacker;
		}

		public static ReportEntityId GetEnemyId(Report report)
		{
			var battleReport = report as BattleReport;
			var espionageReport = report as EspionageReport;
			var defenderEspionageReport = report as DefenderEspionageReport;
			if (battleReport != null)
			{
				var user = GetEnemy(battleReport);
				return new ReportEntityId(user);
			}
			if (espionageReport != null)
			{
				// Unlike GetEnemyPlanetId, this always takes OpponentParticipant and does not
				// check which side the user is on.
				return new ReportEntityId(espionageReport.OpponentParticipant);
			}
			if (defenderEspionageReport != null)
			{
				return new ReportEntityId(defenderEspionageReport.InitiatorParticipantInfo);
			}
			return null;
		}

		public static int GetReportIndex(Report report)
		{
			// Position of the report in the client's report store, found by the list's own
			// IndexOf.
			return GameClient.Instance.ReportStore.Reports.IndexOf(report);
		}

		public static void ResizeByContent(UIWidget widget, int offset = 0)
		{
			// Height becomes the measured content height rounded, plus offset: content 123.6 high
			// with offset 10 gives 134.
			var bounds = QUATELOR.Common.QUATELORMathHelper.CalculateRelativeWidgetBounds(widget.transform, widget.transform, false, true, true, true);
			widget.height = Mathf.RoundToInt(bounds.size.y) + offset;
		}

		public static ReportViewInfo GetReportViewInfo(Report report)
		{
			if (report is BattleReport)
			{
				// Each known report type maps to its own view-info class; unrecognized types give
				// null.
				return new BattleReportViewInfo((BattleReport)report);
			}
			if (report is EspionageReport)
			{
				return new EspionageReportViewInfo((EspionageReport)report);
			}
			if (report is DefenderEspionageReport)
			{
				return new DefenderEspionageReportViewInfo((DefenderEspionageReport)report);
			}
			return null;
		}
	}
}
