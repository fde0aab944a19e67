/*
 * Models a fleet flying from the user's home planet to a target and back, on top of the shared
 * Flight lifecycle. A flight is either built fresh, with the cargo and the units taken from the
 * bunker, or rebuilt from a saved FleetFlightInfo, which ToInfo writes back out. Starting the
 * flight burns AM fuel for the total flight time and moves cargo from the home planet onto the
 * fleet. When the flight finishes, OnDone offers the bunker units back to the bunker and adds the
 * fleet to the home planet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	/// <summary>
	/// Represents flight of fleet.
	/// </summary>
	public sealed class FleetFlight : Flight, IFleetFlight
	{
		public event Action<int> FlightToHome;

		private readonly Resources _initialResources;
		private readonly float _speedFactor;

		/// <summary>
		/// These units left the bunker with this flight and are offered back to it when the fleet
		/// comes home.
		/// </summary>
		private readonly List<IFleetUnit> _takenFromBunker;

		public float SpeedFactor => _speedFactor;

		public FleetFlight(int id, User user, Fleet fleet, PlanetId home, IFlightTarget target, FlightMissionType mission, float speedFactor, Resources resources, List<IFleetUnit> takenFromBunker)
			: base(id, user, home, target, mission)
		{
			Fleet = fleet;

			_speedFactor = speedFactor;
			_initialResources = resources;

			_takenFromBunker = takenFromBunker;
		}

		public FleetFlight(User user, FleetFlightInfo info)
			: base(user, info)
		{
			var unitOwner = new FlightUnitOwner
			{
				FlightId = info.Id,
				UserId = user.Id
			};

			Fleet = new Fleet(info.Fleet, user.Bonuses, user, unitOwner);

			// Saved info holds the speed factor as a percentage byte, so a stored 75 becomes 0.75;
			// SetInfo does the reverse.
			_speedFactor = 0.01f * info.SpeedFactor;

			_takenFromBunker = info.TakenFromBunker.SafeCast<IFleetUnit>().ToList();
		}

		public Fleet Fleet { get; private set; }

		public override int UnitsCount => Fleet.UnitsCount;

		protected sealed override DataResult<Timeline<UserTimelineId>> StartFlightInternal(DateTime requestedStartTime)
		{
			var result = base.StartFlightInternal(requestedStartTime);
			// Fuel and cargo are deducted only after the base start succeeds, so a failed start
			// leaves the home planet's resources untouched.
			if (result.Success)
			{
				var time = (float)result.Data.TotalTime.TotalSeconds;
				TakeFuel(time, User, Fleet, _speedFactor);
				DistributeResources(User, Fleet);
			}
			return result;
		}

		private void DistributeResources(User user, Fleet fleet)
		{
			var userPlanet = user.Planets.Planet;
			var planet = user.Galaxy.GetEntity(TargetPlanetId) as GalaxyPlanet;

			var resources = _initialResources;

			// Only transport missions whose target resolves to a galaxy planet are taxed; any
			// other target leaves the cargo as given.
			if (Mission == FlightMissionType.Transport && planet != null)
			{
				resources = CalculateResourcesWithTax(user.Level, planet.MccLevel, resources);
			}

			fleet.DistributeResources(resources);
			// The planet loses the full untaxed amount while the fleet carries the taxed one, so
			// the difference is the fee.
			userPlanet.RemoveResources(_initialResources, RemoveResourcesReason.ForTransport);
		}

		public static Resources CalculateResourcesWithTax(int homeLvl, int targetLvl, Resources resources)
		{
			// Cargo is reduced by TransportFee once for each level by which the target exceeds the
			// home level. With a fee of 0.1, home level 3 and target level 5, the factor is 0.9^2
			// = 0.81. A target at or below the home level gives exponent 0 and no tax.
			return resources * Math.Pow(1.0 - GameParams.Instance.TransportFee, Math.Max(0, targetLvl - homeLvl));
		}

		public static void TakeFuel(float time, User user, Fleet fleet, float speedFactor)
		{
			var fuel = FlightUtilities.CalculateFuel(user, fleet.Units, time, speedFactor);
			var userPlanet = user.Planets.Planet;
			userPlanet.RemoveResources(Resources.Create(Resources.Type.AM, fuel), RemoveResourcesReason.ForFuel);
		}

		protected sealed override void OnMissionEndedInternal(TimeSpan? returnDuration, FlightActionResult actionResult)
		{
			SharedLogs.Instance.Log($"Mission on target done. Type: {Mission}. Target: {TargetPlanetId}. ActionResult: {ActionResult}", User.Id);
			// Only these two results send the fleet back on a return leg; every other result
			// finishes the flight at once, and OnDone lands the fleet at home.
			if (actionResult == FlightActionResult.ReturnNoAction || actionResult == FlightActionResult.WinReturn)
			{
				UnregisterFlight();
				Return(returnDuration, false);
			}
			else
			{
				OnDone();
			}
		}

		public sealed override VoidResult InstantReturn()
		{
			switch (Status)
			{
				case FlightStatusType.None:
				case FlightStatusType.Initial:
				case FlightStatusType.Performing:
					return VoidResult.CreateFailed(ErrorCode.Flight_StatusInvalid, $"Can't instant return flight {this}");
				case FlightStatusType.Done:
					// do nothing if done
					return ErrorCode.None;
				// Any status not listed above cancels the running behaviour and finishes the
				// flight immediately.
				default:
					CancelCurrentBehavior();
					OnDone();
					return ErrorCode.None;
			}
		}

		public void AddFleetToUserPlanet(PlanetId planetId)
		{
			var userPlanet = User.Planets.Planet;
			AddFleetToBunker(userPlanet);
			userPlanet.AddFleet(Fleet);
		}

		private void AddFleetToBunker(UserPlanetLogic.UserPlanet planet)
		{
			if (!_takenFromBunker.Any())
			{
				return;
			}
			BunkerBuilding bunkerBuilding = planet.BunkerBuilding;
			// If the bunker rejects the units or adding them fails, only a log entry is written,
			// and the caller still adds Fleet to the planet.
			if (bunkerBuilding.ValidateAdd(_takenFromBunker).Success)
			{
				if (!bunkerBuilding.Fleet.AddFleet(Fleet, _takenFromBunker).Failure)
				{
					return;
				}
				SharedLogs.Instance.LogError(string.Format("Failed to take fleet from flight {0} for bunker", this));
			}
			else
			{
				SharedLogs.Instance.LogInfo(string.Format("Unable to put flight units to bunker upon returning home for {0}", this));
			}
		}

		protected internal override void OnFlightToHomeStart()
		{
			FlightToHome?.Invoke(User.Id);
			base.OnFlightToHomeStart();
		}

		public override void ForceDismiss()
		{
			base.ForceDismiss();
			AddFleetToUserPlanet(HomePlanetId);
		}

		protected override void OnDone()
		{
			base.OnDone();
			AddFleetToUserPlanet(HomePlanetId);
		}

		public override FlightInfoBase ToInfo()
		{
			var info = new FleetFlightInfo();
			SetInfo(info);
			return info;
		}

		private void SetInfo(FleetFlightInfo info)
		{
			base.SetInfo(info);

			info.Fleet = Fleet.ToInfo();
			info.SpeedFactor = (byte)(100.0f * _speedFactor);
			info.TakenFromBunker = _takenFromBunker.SelectAsArray(FleetUnitExtensions.AsUnitInfo);
		}

		protected internal override TimeSpan CalculateOneWayTime()
		{
			var time = TimeSpan.FromSeconds(FlightUtilities.CalculateTime(User, Fleet.Units, HomePlanetId, TargetPlanetId, _speedFactor));
			// A time below FlightMinTimeS is logged as an error but is still returned unchanged.
			if (time < TimeSpan.FromSeconds(GameParams.Instance.FlightMinTimeS))
			{
				SharedLogs.Instance.LogError($"One way time {time} to target is less than min time {GameParams.Instance.FlightMinTimeS} for {this}");
			}
			return time;
		}

		protected override System.Text.StringBuilder GetString(System.Text.StringBuilder sb = null)
		{
			sb = (sb ?? new System.Text.StringBuilder());
			sb.Append("Fleet:");
			return base.GetString(sb);
		}
	}
}
