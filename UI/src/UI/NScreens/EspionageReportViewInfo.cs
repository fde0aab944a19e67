/*
 * Builds the display model for an espionage report by copying the initiator and opponent data into
 * the properties declared on ReportViewInfo. The constructor sets identity, power and resources
 * first. Then SetupEspionageFleet and SetupTechnologies convert the opponent's units, boosts and
 * technologies into UI info objects. A null list in the report becomes an empty collection instead
 * of failing.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NMccScreen.Model;

namespace UI.NScreens
{
	public class EspionageReportViewInfo : ReportViewInfo
	{
		public EspionageReportViewInfo(EspionageReport report)
			: base(report)
		{
			Player = new GalaxyEntityViewInfo(report.InitiatorParticipant);
			Enemy = new GalaxyEntityViewInfo(report.OpponentParticipant);

			EnemyPower = report.OpponentParticipant.Power;
			EnemyEntityId = new ReportEntityId(report.OpponentParticipant);

			// EnemyUserId is set only when the opponent is a user participant, so for any other
			// participant it keeps its default of zero.
			var opponentUser = report.OpponentParticipant as UserParticipantInfo;
			if (opponentUser != null)
			{
				EnemyUserId = opponentUser.UserId;
			}

			TotalResources = report.Resources;

			SetupEspionageFleet(report);
			SetupTechnologies(report);
		}

		private void SetupEspionageFleet(EspionageReport report)
		{
			var ships = report.Ships ?? new List<EntityInfo>();
			var turrets = report.DefenceUnits ?? new List<EntityInfo>();

			var shipsInfo = ships.Select(e => new UnitInfo { Id = e.Id, Count = e.Value });
			var turretsInfo = turrets.Select(e => new UnitInfo { Id = e.Id, Count = e.Value });

			// Ships come before turrets in the combined list, because Concat keeps the order of
			// its sources.
			EnemyTotalUnits = shipsInfo.Concat(turretsInfo).ToList();
			EnemyShipsPower = new ReportUnitsPower {Total = report.ShipPower};
			EnemyTurretsPower = new ReportUnitsPower {Total = report.DefensePower};

			EnemyBoosts = GetBoosts(report.Boosts);
		}

		private void SetupTechnologies(EspionageReport report)
		{
			// The player's own technologies come from the live client user, not from the report,
			// so they show current levels rather than levels at spy time.
			UserTechs = GameClient.Instance.User.Technologies.ToTechnologyInfo();
			EnemyTechs =
				(report.Technologies ?? new List<EntityInfo>())
				.Select(i => new TechnologyInfo {Id = i.Id, Level = i.Value}).ToList();
		}
	}
}
