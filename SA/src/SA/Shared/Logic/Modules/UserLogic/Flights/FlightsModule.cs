/*
 * Keeps a user's active flights and flight-id counter, checks whether fleet or plain flights may
 * be sent, creates and starts them, and writes them back into UserInfo. Checking (the CanCreate
 * methods) and creating are separate calls. StartFlight is the shared path for new flights. It
 * starts the flight, registers it and raises OnFlightAdded, then notifies the warning services,
 * bumps mission counters and, for attacks or espionage between two planets, lowers the home
 * shield. Flights restored from storage join the list only after the user finishes loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public class FlightsModule : BaseUserModule
	{
		public event Action<IFlight> OnFlightAdded;
		public event Action<IFlight> OnFlightRemoved;

		/// <summary>
		/// Per-user id counter, restored from UserInfo in the constructor and written back in
		/// ToInfo. CreatePlainFlight and GetNewFlightId both advance it, so ids stay distinct
		/// across saves.
		/// </summary>
		private int _lastFlightId;
		public int LastFlightId => _lastFlightId;

		public IEnumerable<RallyFlight> RallyFlights => _flights.OfType<RallyFlight>();
		
		/// <summary>
		/// Holds every flight kind. The typed views filter it with OfType on each enumeration.
		/// </summary>
		private readonly List<IFlight> _flights = new List<IFlight>(10);
		public List<IFlight> Flights => _flights;

		public FlightsModule(User user, UserInfo info) : base(user, info)
		{
			_lastFlightId = info.FlightsModule.LastFlightId;
		}
		
		public int FlightsCount => _flights.Count;

		public IEnumerable<FleetFlight> FleetFlights => _flights.OfType<FleetFlight>();
		/// <summary>
		/// Lists outgoing fleet flights still heading to a target that exists, is not an NPC and is
		/// not an ally. It is evaluated lazily, so the galaxy lookup reruns every time it is
		/// enumerated.
		/// </summary>
		public IEnumerable<FleetFlight> PvpFlights
		{
			get
			{
				return FleetFlights.Where(f =>
				{
					if (f.Status != FlightStatusType.ToTarget)
						return false;

					var targetEntity = _user.Galaxy.GetEntity(f.TargetPlanetId);
					return targetEntity != null && !targetEntity.IsNpc && !targetEntity.IsAlly(_user);
				});
			}
		}

		/// <summary>
		/// Builds flight objects right away but waits for UserLoadCompleteEvent to resume their
		/// timelines and add them to the list. A null or empty Flights list registers no handler.
		/// </summary>
		public void LoadFlights(UserFlightsModuleInfo flightsModuleInfo)
		{
			if (flightsModuleInfo.Flights != null)
			{
				var flights = flightsModuleInfo.Flights.Select(flightInfoBase =>
				{
					// Only FlightInfo records with timeline behaviour carry a saved timeline
					// process; other records pass null to ResumeTimelines.
					TimelineProcessInfo timelineInfo = null;
					if (flightInfoBase is FlightInfo flightInfo && flightInfo.Behavior is FlightTimelineBehaviorInfo behaviorInfo)
						timelineInfo = behaviorInfo.TimelineProcess;
					
					return new {Flight = LoadFlight(_user, flightInfoBase), Timeline = timelineInfo};
				}).ToList();

				if (flights.Any())
				{
					//Fix due to load issues (when load some future for user was executed without user load info was completed)
					_user.UserLoadCompleteEvent += () =>
					{
						foreach (var flightPair in flights)
						{
							if (flightPair.Flight is Flight flight)
							{
								// A flight whose ResumeTimelines returns false is dropped and
								// never reaches the list. Any IFlight that is not a Flight stops
								// the loop with NotImplementedException.
								bool shouldResumeFlight = flight.ResumeTimelines(flightPair.Timeline);
								if (shouldResumeFlight)
								{
									_flights.Add(flight);
								}
							}
							else
								throw new NotImplementedException(flightPair.Flight.GetType().Name);
						}

						// Marks the user changed once after all flights are handled, even when
						// none were kept.
						_user.MarkChanged();
					};
				}
			}
		}

		/// <summary>
		/// Maps each stored record type to its flight class. An unknown type throws, with the user
		/// id and flight id in the message.
		/// </summary>
		private static IFlight LoadFlight(User user, FlightInfoBase info)
		{
			if (info is FleetFlightInfo fleetFlightInfo)
				return new FleetFlight(user, fleetFlightInfo);
			
			if (info is PlainFlightInfo plainFlightInfo)
				return new PlainFlight(user, plainFlightInfo);
			
			if (info is RallyFlightInfo rallyFlightInfo)
				return new RallyFlight(user, rallyFlightInfo);

			throw new Exception($"Flight type not supported for {user.Id}:{info.Id}: {info.GetType().FullName}");
		}

		public override void ToInfo(UserInfo info)
		{
			info.FlightsModule.LastFlightId = _lastFlightId;
			// With no flights, the Flights list on info is not assigned, so whatever it already
			// held stays.
			if (_flights.Count > 0)
			{
				info.FlightsModule.Flights = new List<FlightInfoBase>(_flights.Count);
				foreach (var flight in _flights)
					info.FlightsModule.Flights.Add(flight.ToInfo());
			}
		}
		
		/// <summary>
		/// Checks, in order, the flight count limit, the volume limit, and then whether the units
		/// are available. The Fleet built here exists only for this check; it gets both the
		/// planet's fleet and the bunker's fleet added, so availability is judged across the two.
		/// </summary>
		private VoidResult CanTakeFleet(List<UnitInfo> units)
		{
			UserPlanet homePlanet = _user.Planets.Planet;
			VoidResult canCreateResult = CheckFlightsCountLimit();
			if (canCreateResult.Failure)
				return canCreateResult;
			 
			canCreateResult = CheckFleetVolumeLimit(units);
			if (canCreateResult.Failure)
				return canCreateResult;

			Fleet fleet = new Fleet(_user.Bonuses, null, null);
			fleet.AddFleet(homePlanet.Fleet);
			fleet.AddFleet(homePlanet.BunkerBuilding.Fleet);

			VoidResult canTakeFleetResult = fleet.CanTakeFleet(units);
			if (canTakeFleetResult.Failure)
				return canTakeFleetResult;

			return ErrorCode.None;
		}

		/// <summary>
		/// Returns the first rule that fails: target same as home, home planet being teleported,
		/// fleet limits and availability, fuel for the chosen speed factor, target id validity,
		/// target existence, then mission-specific validation.
		/// </summary>
		public ErrorCode CanCreateFleetFlight(PlanetId targetPlanetId, FlightMissionType mission, List<UnitInfo> units, float speedFactor)
		{
			if (_user.HomePlanetId.Equals(targetPlanetId))
				return ErrorCode.Flight_TargetSameAsHome;
			if (_user.Planets.Planet.IsBeingTeleported)
				return ErrorCode.Flight_NotAllowedWhileBeingTeleported;

			VoidResult canTakeFleetResult = CanTakeFleet(units);
			if (canTakeFleetResult.Failure)
				return canTakeFleetResult.ErrorCode;

			if (!FlightUtilities.HasEnoughFuel(units, _user.Planets.Planet, targetPlanetId, speedFactor))
				return ErrorCode.Resources_NotEnough;
				
			if (!targetPlanetId.IsValid())
				return ErrorCode.Flight_PlanetIdInvalid;

			var targetEntity = _user.Galaxy.GetEntity(targetPlanetId);
			if (targetEntity == null)
				return ErrorCode.Galaxy_EntityNull;
			
			var canCreate = FlightValidator.ValidateFlightParams(_user, mission, targetEntity, units);
			return canCreate;
		}
		
		public ErrorCode CanCreatePlainFlight(PlanetId targetPlanetId, FlightMissionType mission)
		{
			UserPlanet homePlanet = _user.Planets.Planet;
			if (homePlanet.Id.Equals(targetPlanetId))
				return ErrorCode.Flight_TargetSameAsHome;
			
			if (_user.Planets.Planet.IsBeingTeleported)
				return ErrorCode.Flight_NotAllowedWhileBeingTeleported;

			VoidResult canCreateResult = CheckFlightsCountLimit();
			// Espionage missions skip the fleet count limit. Instead they fail if any espionage
			// flight already targets the same planet, or if the home planet cannot cover the
			// espionage cost.
			if (canCreateResult.Failure && mission != FlightMissionType.FleetEspionage && mission != FlightMissionType.GeneralEspionage)
				return ErrorCode.Flight_FleetCountLimitReached;

			if (mission == FlightMissionType.FleetEspionage || mission == FlightMissionType.GeneralEspionage)
			{
				if (IsEspionageFleetsLimitReached(targetPlanetId)) 
					return ErrorCode.Flight_SpyLimitReached;
				
				if (!IsEnoughResourcesToSpyOn(targetPlanetId))
					return ErrorCode.Resources_NotEnough;
			}

			if (!targetPlanetId.IsValid())
				return ErrorCode.Flight_PlanetIdInvalid;
			
			var targetEntity = _user.Galaxy.GetEntity(targetPlanetId);
			if (targetEntity == null)
				return ErrorCode.Galaxy_EntityNull;
			
			var canCreate = FlightValidator.ValidateFlightParams(_user, mission, targetEntity);
			return canCreate;
		}

		public VoidResult CreatePlainFlight(PlanetId targetId, FlightMissionType mission, DateTime startTime)
		{
			IFlightTarget target = GetTarget(targetId);
			// Advances the shared id counter inline, the same way GetNewFlightId does.
			PlainFlight plainFlight = new PlainFlight(_lastFlightId += 1, _user, _user.HomePlanetId, target, mission);
			
			if (mission == FlightMissionType.FleetEspionage || mission == FlightMissionType.GeneralEspionage)
			{
				// The espionage cost is taken from the home planet before the flight starts. Other
				// plain missions cost nothing here.
				Resources cost = GetEspionageCost(targetId);
				UserPlanet homePlanet = _user.Planets.Planet;
				homePlanet.RemoveResources(cost, RemoveResourcesReason.Espionage);
			}
			
			return StartFlight(plainFlight, startTime);
		}

		/// <summary>
		/// Takes its id from basicFlight rather than advancing the counter here.
		/// </summary>
		public VoidResult CreateAndStartFleetFlight(FleetFlightCmdBase.BasicFlight basicFlight, PlanetId targetId, FlightMissionType mission,
			float speedFactor, Resources resources, DateTime requestedStartTime)
		{
			IFlightTarget target = GetTarget(targetId);
			FleetFlight flight = new FleetFlight(basicFlight.FlightId, _user, basicFlight.Fleet, _user.HomePlanetId, target, mission, 
				speedFactor, resources, basicFlight.TakenFromBunker);

			return StartFlight(flight, requestedStartTime);
		}

		public int GetNewFlightId()
		{
			return _lastFlightId += 1;
		}

		/// <summary>
		/// Adds the rally flight straight to the list without going through StartFlight.
		/// OnFlightAdded, the warnings and the mission counters are therefore not triggered here.
		/// </summary>
		public void OnRallyFlightCreated(RallyFlight flight)
		{
			_flights.Add(flight);
		}

		public ErrorCode CanReturnFlight(int flightId)
		{
			Flight flight = GetFlightById(flightId);
			if (flight == null)
				return ErrorCode.Flight_NotFound;
			
			// Every refusal from CanReturn is reported as Flight_CantReturnFromNpc.
			return flight.CanReturn() ? ErrorCode.None : ErrorCode.Flight_CantReturnFromNpc;
		}
		
		private IFlightTarget GetTarget(PlanetId targetId)
		{
			var targetEntity = _user.Galaxy.GetEntity(targetId);
			if (targetEntity == null)
				return null;
			
			// NPC entities are cast to NpcStation to read their NpcId; player entities supply
			// their owner's UserId.
			IFlightTarget target = targetEntity.IsNpc ? 
				new NpcTarget(targetEntity.Id, ((NpcStation)targetEntity).NpcId) : 
				new PlayerTarget(targetEntity.Id, targetEntity.UserId);
			return target;
		}

		/// <summary>
		/// Nothing is registered if the flight's own StartFlight fails. On success the flight is
		/// added before OnFlightAdded fires, so handlers can already find it in Flights.
		/// </summary>
		private VoidResult StartFlight(Flight flight, DateTime startTime)
		{
			VoidResult startResult = flight.StartFlight(startTime);
			if (startResult.Failure)
				return startResult;

			_flights.Add(flight);
			SharedLogs.Instance.Log("Add Flight " + flight.Id);
			OnFlightAdded?.Invoke(flight);
			
			OnFlightEvent(flight, FlightEventType.ToTarget);

			_user.Context.UserWarnings.OnFleetSent(_user, flight);
			_user.Context.IncomingFlightsWarnings.GenerateWarning(flight);
			_user.Context.GlobalMapWarnings.OnFlightToTargetStart(_user, flight);

			bool shouldDisableShields = flight.Mission == FlightMissionType.Attack || flight.Mission == FlightMissionType.GeneralEspionage || 
										flight.Mission == FlightMissionType.FleetEspionage;

			GalaxyPlanet ownPlanet = _user.Galaxy.GetEntity(flight.HomePlanetId) as GalaxyPlanet;
			GalaxyPlanet targetPlanet = _user.Galaxy.GetEntity(flight.TargetPlanetId) as GalaxyPlanet;
			// A flight counts as PvP only when both home and target resolve to GalaxyPlanet; NPC
			// stations fail the cast.
			bool isPvpFlight = ownPlanet != null && targetPlanet != null;
			// Counters start at zero when absent. For example, a first attack on an NPC station
			// sets NpcAttack to 1. RallyAttack counts as an attack here but does not lower the
			// shield below.
			switch (flight.Mission)
			{
				case FlightMissionType.GeneralEspionage:
				case FlightMissionType.FleetEspionage:
					if (isPvpFlight) _user.MissionCounters[MissionType.ColonyEspionage] = _user.MissionCounters.GetValueOrDefault(MissionType.ColonyEspionage, 0u) + 1u;
					else _user.MissionCounters[MissionType.NpcEspionage] = _user.MissionCounters.GetValueOrDefault(MissionType.NpcEspionage, 0u) + 1u;
					break;
				case FlightMissionType.Attack:
				case FlightMissionType.RallyAttack:
					if (isPvpFlight) _user.MissionCounters[MissionType.ColonyAttack] = _user.MissionCounters.GetValueOrDefault(MissionType.ColonyAttack, 0u) + 1u;
					else _user.MissionCounters[MissionType.NpcAttack] = _user.MissionCounters.GetValueOrDefault(MissionType.NpcAttack, 0u) + 1u;
					break;
				default:
					break;
			}
			if (!isPvpFlight)
				return ErrorCode.None;

			// The shield drops only for PvP attack or espionage flights, and only if the home
			// galaxy planet currently has it enabled.
			if (shouldDisableShields && ownPlanet.IsShieldEnabled())
			{
				UserPlanet homePlanet = _user.Planets.Planet;
				homePlanet.DeactivateShield(ownPlanet);
				_user.Context.GlobalMapWarnings.OnShieldDeactivated(ownPlanet);
			}

			return ErrorCode.None;
		}

		public void RemoveFlight(IFlight flight)
		{
			_flights.FastRemove(flight);
			OnFlightRemoved?.Invoke(flight);
		}

		/// <summary>
		/// Returns the first Flight with that id, or null; entries that are not Flight are skipped.
		/// </summary>
		public Flight GetFlightById(int flightId)
		{
			return _flights.OfType<Flight>().FirstOrDefault(flight => flight.Id == flightId);
		}
		
		public RallyFlight GetRallyFlightByFlightId(int flightId)
		{
			return _flights.OfType<RallyFlight>().FirstOrDefault(flight => flight.Id == flightId);
		}
		
		public RallyFlight GetRallyFlightByRallyId(Guid rallyId)
		{
			return _flights.OfType<RallyFlight>().FirstOrDefault(flight => flight.RallyId == rallyId);
		}

		/// <summary>
		/// The limit is the larger of the planet's own cap and the replaceable bonus, and only
		/// fleet flights from the current home planet count. For example, a cap of 3 and a bonus of
		/// 5 give a limit of 5, so with five such flights out the next one fails.
		/// </summary>
		public VoidResult CheckFlightsCountLimit()
		{
			UserPlanet planet = _user.Planets.Planet;
			int flightsLimit = Math.Max(planet.FlightCountLimit,
				(int) _user.Bonuses.GetBonusReplaceable(GameParameters.BoostTypes.FlightsLimit, null));
			int flightsCount = _flights.Where(flight => flight.HomePlanetId.Equals(planet.Id)).OfType<FleetFlight>().Count();
			if (flightsCount >= flightsLimit)
				return ErrorCode.Flight_FleetCountLimitReached;
			return ErrorCode.None;
		}

		/// <summary>
		/// Volume is each unit's count times its Units parameter, summed as a long. For example, 10
		/// units with Units 3 plus 2 with Units 50 give 130. A null planet limit means no cap.
		/// </summary>
		public VoidResult CheckFleetVolumeLimit(List<UnitInfo> units)
		{
			long totalVolume = 0;
			foreach (UnitInfo unit in units)
			{
				GameParameters.UnitParams unitParams = GameParameters.GameParams.Instance.GetUnitParams(unit.Id);
				totalVolume += unit.Count * unitParams.Units;
			}

			long? currentVolumeLimit = _user.Planets.Planet.FlightVolumeLimit;
			if (currentVolumeLimit != null && totalVolume > currentVolumeLimit.Value)
				return ErrorCode.Flight_FleetVolumeLimitReached;
			return ErrorCode.None;
		}

		/// <summary>
		/// Any existing espionage flight of either kind to that planet counts as reaching the
		/// limit, so at most one is allowed per target.
		/// </summary>
		public bool IsEspionageFleetsLimitReached(PlanetId targetPlanet) => GetEspionageFlightsCountByTargetPlanet(targetPlanet) > 0;

		private int GetEspionageFlightsCountByTargetPlanet(PlanetId targetPlanet)
		{
			return _flights.Count(flight => flight.TargetPlanetId == targetPlanet &&
							(flight.Mission == FlightMissionType.GeneralEspionage ||
							flight.Mission == FlightMissionType.FleetEspionage));
		}

		public void OnFlightEvent(Flight flight, FlightEventType eventType)
		{
			_user.Context.GlobalMapWarnings.FlightEventHandler(flight, eventType);
		}

		/// <summary>
		/// The level is the target planet's MccLevel or the NPC station's Level, and 0 for anything
		/// else. The AM cost is that level raised to EspPowerCoef, times EspLinearCoef. For
		/// example, if those coefficients were 2 and 10, level 4 would cost 16 × 10 = 160 AM.
		/// </summary>
		public Resources GetEspionageCost(PlanetId targetPlanetId)
		{
			var targetEntity = _user.Galaxy.GetEntity(targetPlanetId);
			var targetGalaxyPlanet = targetEntity as GalaxyPlanet;
			var npcStation = targetEntity as NpcStation;

			int level = 0;
			if (targetGalaxyPlanet != null)
				level = targetGalaxyPlanet.MccLevel;
			else if (npcStation != null)
				level = npcStation.Level;			
				
			var scCost = Math.Pow(level, GameParameters.GameParams.Instance.EspPowerCoef)*GameParameters.GameParams.Instance.EspLinearCoef;
			var cost = new Resources {AM = scCost};

			return cost;
		}
		
		public bool IsEnoughResourcesToSpyOn(PlanetId targetPlanetId)
		{
			Resources cost = GetEspionageCost(targetPlanetId);
			// The planet has enough when its resources are not less than the cost according to
			// IsLess.
			bool result = _user.Planets.Planet.Resources.IsLess(cost, true);
			return !result;
		}

		public void OnWin()
		{
			_user.WinsCount++;
		}

		public void OnDefeat()
		{
			_user.DefeatsCount++;
		}
	}
}
