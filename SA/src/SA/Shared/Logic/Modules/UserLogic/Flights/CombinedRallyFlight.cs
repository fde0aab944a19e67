/*
 * Gathers the RallyFlights of one rally into a single combat fleet that shares one battle
 * timeline. Flights are added with Add, and then RecalculatePowerAndUnits must be called. Until
 * then, Units and the power figures keep their last computed values, which start at zero and
 * empty. ScheduleMission hooks the end-of-mission handler onto the battle process and then
 * registers or starts its timeline. When the battle ends, each member flight is notified.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public sealed class CombinedRallyFlight : FleetBase, ICombinedFleetFlight, ICombatFleet
	{
		public ICombatFleet CombinedFleet => this;
		public long TotalUnitsPower { get; private set; }
		public long ShipUnitsPower { get; private set; }
		public long DefenseUnitsPower { get; private set; }
		public IEnumerable<ICombatFleet> SubFleets
			=> _flights.Select(f => f.Fleet);

		private readonly IRallyTimelineController _rallyTimelineController;
		private readonly Guid _rallyId;
		private readonly List<RallyFlight> _flights;
		private readonly List<Fleet.Unit> _units;

		public CombinedRallyFlight(IRallyTimelineController rallyTimelineController, Guid rallyId)
		{
			_rallyTimelineController = rallyTimelineController;
			_rallyId = rallyId;
			_flights = new List<RallyFlight>();
			_units = new List<Fleet.Unit>();
			BattleTP = new RallyTimelineProcess(Guid.NewGuid());
		}

		public IEnumerable<RallyFlight> Flights => _flights;

		public int Count => _flights.Count;
		public override ReadOnlyCollection<Fleet.Unit> Units => _units.AsReadOnly();

		public RallyTimelineProcess BattleTP { get; private set; }

		public Guid RallyId => _rallyId;

		public void Add(RallyFlight flight)
		{
			_flights.Add(flight);
		}

		/// <summary>
		/// Units with equal Params are merged into one Unit whose count is the sum of their counts.
		/// For example, flights holding 5 and 3 of the same unit yield a single unit of 8.
		/// </summary>
		public void RecalculatePowerAndUnits()
		{
			//recalculate units

			IEnumerable<Fleet.Unit> unitsSum = _flights.SelectMany(f => f.Fleet.Units)
					.GroupBy(u => u.Params).Select(g => new Fleet.Unit(g.Key, g.Sum(u => u.Count)));

			//set new units collection
			_units.Clear();
			// The same list is cleared and refilled. Read-only wrappers handed out earlier by
			// Units therefore show the new contents.
			_units.AddRange(unitsSum);

			//recalculate power
			TotalUnitsPower = 0;
			// The power totals are reset before summing so that repeated recalculation does not
			// add the same power twice.
			ShipUnitsPower = 0;
			DefenseUnitsPower = 0;

			foreach(var flight in _flights)
			{
				var flightFleet = flight.Fleet;
				TotalUnitsPower += flightFleet.TotalUnitsPower;
				ShipUnitsPower += flightFleet.ShipUnitsPower;
				DefenseUnitsPower += flightFleet.DefenseUnitsPower;
			}

		}

		public void ScheduleMission()
		{
			BattleTP.ContinueWith(OnMissionEnded);
			// An already active battle timeline is only registered. Otherwise a new job is started
			// that runs for BattleTimelineDuration seconds.
			if (BattleTP.Timeline.IsActive)
				_rallyTimelineController.AddTimelineProcess(BattleTP.Timeline);
			else
			{
				_rallyTimelineController.StartTimelineProcessJob(TimeSpan.FromSeconds(GameParams.Instance.BattleTimelineDuration), BattleTP);
			}
		}

		private void OnMissionEnded()
		{
			foreach (var flight in Flights)
			{
				// Each flight's end handling runs while holding a lock on its user object, so it
				// is serialized with other code that locks the same user.
				lock (flight.User)
				{
					flight.OnMissionEnded();
				}
			}
		}
	}
}
