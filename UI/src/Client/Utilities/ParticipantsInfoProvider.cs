/*
 * Works out the attacker and defender for a flight and hands them to the callback as a two-element
 * array, with the attacker first. The flight is resolved through the user's galaxy entities, then
 * battle or warning reports, then an asynchronous planet lookup. The result may come synchronously
 * or later from the lookup callback. If that lookup returns no entity, the callback is never
 * invoked.
 */
namespace Client.Utilities
{
	using System;
	using System.Linq;

	using SA.Shared.Client;
	using SA.Shared.Logic.Commands.Results;
	using SA.Shared.Logic.Common;
	using SA.Shared.Logic.Modules.UserLogic.Flights;
	using SA.Shared.Logic.Modules.World.GalaxyLogic;
	using SA.Shared.Logic.Storable.Reports;
	using SA.Shared.Logic.Storable.Reports.Flight.Battle;
	using SA.Shared.Logic.Storable.Reports.Flight.Warning;
	using SA.Shared.Logic.Storable.Reports.Participants;

	/// <summary>
	/// ParticipantsInfoProvider holds methods to get set of ParticipantInfo by different ways
	/// </summary>
	public class ParticipantsInfoProvider
	{
		/// <summary>
		/// The branch depends on whether the flight's home planet belongs to the user. Each path
		/// invokes the action at most once and then returns.
		/// </summary>
		public static void GetParticipantInfosByFlight(IFlight flight, Action<ParticipantInfo[]> action)
		{
			ParticipantInfo attackerInfo = null;
			ParticipantInfo defenderInfo = null;

			// Home planet is mine
			if (GameClient.Instance.User.Planets.Contains(flight.HomePlanetId))
			{
				attackerInfo = new UserParticipantInfo(GameClient.Instance.User.Galaxy.GetEntity(flight.HomePlanetId));

				// Target planet is not mine (no planet entity present in user galaxy)
				if (GameClient.Instance.User.Galaxy.GetEntity(flight.TargetPlanetId) == null)
				{
					// try to find defender data in battle reports
					var battleReports = GameClient.Instance.ReportStore.Reports.Where(z => z is BattleReport && ((BattleReport)z).Defender.PlanetId == flight.TargetPlanetId).Select(x => x as BattleReport).ToList();
					// Only the first matching battle report is used, in the order the report store
					// lists them.
					if (battleReports.Count > 0)
					{
						BattleReport.Opponent opponent = battleReports[0].Defender;
						if (opponent.Type == BattleReport.OpponentType.Npc)
						{
							// Points and level are not in the report, so they are passed as 0.
							defenderInfo = new NpcParticipantInfo(
								opponent.PlanetId,
								ClientNpcStation.Localize(opponent.UserName),
								0L, // Point ?
								0, // Level ?
								ClientNpcStation.AssumeNpcFactionByName(opponent.UserName),
								NpcType.AIPirate, // only ai pirates scan visible
								false,
								opponent.ReportEntityId
							);
						}
						else
						{
							defenderInfo = new UserParticipantInfo(
								opponent.UserId,
								opponent.PlanetId,
								opponent.UserName,
								0L, // Point ?
								opponent.Level ?? 0,
								opponent.UserCorporation,
								opponent.CorporationName,
								opponent.CorporationFlag,
								opponent.AvatarUri,
								false,
								opponent.ReportEntityId
							);
						}

						// At this point both slots are filled from local data, so the result is
						// delivered synchronously.
						action(new[] { attackerInfo, defenderInfo });

						return;
					}

					// Last resort through galaxy commands
					GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(flight.TargetPlanetId, (entity) =>
					{
						// A missing entity ends the lookup silently, so the action is never called
						// on this path.
						if (entity == null)
						{
							return;
						}

						defenderInfo = entity.IsNpc ? new NpcParticipantInfo(entity as NpcStation) : new UserParticipantInfo(entity);

						action(new[] { attackerInfo, defenderInfo });
					});
					return;
				}

				// Reached only when the target entity is present in the user's galaxy.
				var target = GameClient.Instance.User.Galaxy.GetEntity(flight.TargetPlanetId);
				if (target != null)
				{
					defenderInfo = target.IsNpc ? new NpcParticipantInfo(target as NpcStation) : new UserParticipantInfo(target);
				}

				action(new[] { attackerInfo, defenderInfo });

				return;

			}

			// This assumes home planet is totally not mine, but target is
			defenderInfo = new UserParticipantInfo(GameClient.Instance.User.Galaxy.GetEntity(flight.TargetPlanetId));
			// The attacker is resolved from the galaxy first, then from the warning report for
			// this flight.
			if (GameClient.Instance.User.Galaxy.GetEntity(flight.HomePlanetId) != null)
			{
				attackerInfo = new UserParticipantInfo(GameClient.Instance.User.Galaxy.GetEntity(flight.HomePlanetId));
				action(new[] { attackerInfo, defenderInfo });
				return;
			}

			WarningReport warningReport = GameClient.Instance.ReportStore.GetWarningReportByFlight(flight);
			if (warningReport != null)
			{
				// The warning report already holds a ready participant object, which is used as
				// the attacker as is.
				attackerInfo = warningReport.InitiatorParticipant;
				action(new[] { attackerInfo, defenderInfo });
				return;
			}

			// When neither source knew the attacker, the attacker slot stays null. The target is
			// looked up again, and the defender computed above is replaced by the lookup result.
			GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(flight.TargetPlanetId, (entity) =>
			{
				if (entity == null)
				{
					return;
				}

				defenderInfo = entity.IsNpc ? new NpcParticipantInfo(entity as NpcStation) : new UserParticipantInfo(entity);
				action(new[] { attackerInfo, defenderInfo });
			});
			return;
		}
	}
}
