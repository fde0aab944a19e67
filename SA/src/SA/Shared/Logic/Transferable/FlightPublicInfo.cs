/*
 * Builds a display snapshot of any IFlight and serializes it with MessagePack. Create copies the
 * common flight fields. When the source is a FleetFlight, it also takes the fleet's units, cargo,
 * power and capacity, plus the owner's buffs. The snapshot itself implements IFlight, reports Fake
 * as true and throws from ToInfo, so it cannot become stored flight data. HomePlanetId and
 * TargetPlanetId are unserialized aliases of PlanetFrom and PlanetTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace SA.Shared.Logic.Transferable
{
	[MessagePackObject]
	public class FlightPublicInfo : IFlight
	{
		[IgnoreMember]
		public PlanetId HomePlanetId => PlanetFrom;

		[IgnoreMember]
		public PlanetId TargetPlanetId => PlanetTo;

		[Key(0)]
		public FlightStatusType Status { get; set; }

		[IgnoreMember]
		public bool Fake => true;

		/// <summary>
		/// A copy shown to others has no stored form; only a player's own flights are saved.
		/// </summary>
		public FlightInfoBase ToInfo()
		{
			throw new NotSupportedException("A flight copy cannot be stored");
		}

		/// <summary>
		/// Adds up the Value of each unit entry. Create leaves Units null for flights that are not
		/// fleet flights.
		/// </summary>
		[IgnoreMember]
		public int UnitsCount => Units.Sum(x => x.Value);

		[Key(1)]
		public FlightMissionType Mission { get; set; }

		[Key(2)]
		public long Power { get; set; }

		[Key(3)]
		public decimal Capacity { get; set; }

		[Key(4)]
		public PublicBuff[] Buffs { get; set; }

		[Key(5)]
		public int Id { get; set; }

		[Key(6)]
		public DateTime TimeFlightStarted { get; set; }

		[Key(7)]
		public DateTime TimeFlightEnded { get; set; }

		[Key(8)]
		public PlanetId PlanetFrom { get; set; }

		[Key(9)]
		public PlanetId PlanetTo { get; set; }

		[Key(10)]
		public List<EntityInfo> Units { get; set; }

		[Key(11)]
		public Resources Resources { get; set; }

		public static FlightPublicInfo Create(IFlight flight)
		{
			var fleet = flight as FleetFlight;

			// These defaults stand for flights that are not fleet flights: empty resources, null
			// units and buffs, and zero power and capacity.
			Resources resources=Resources.Empty;
			List<EntityInfo> units=null;
			PublicBuff[] boosts=null;
			long power=0;
			decimal capacity=0;

			if (fleet != null)
			{
				// A fleet flight without a fleet gets an empty unit list rather than null, and
				// keeps the zero defaults for everything else.
				if (fleet.Fleet is null)
				{
					units=new List<EntityInfo>();
				}
				else
				{
					resources = fleet.Fleet.Resources;
					units = fleet.Fleet.ConvertUnitsToEntityInfo();
					power = fleet.Fleet.TotalUnitsPower;
					capacity = fleet.Fleet.Capacity;
				}

				// Buffs are read only when the user and its buff container both exist. Buffs whose
				// type is in Flight.StaticBoosts are dropped, and the rest become PublicBuff
				// entries with pack id and stop time. The fleet's AppliedBuffs, when present, are
				// appended after them.
				if (fleet.User is { Buffs: { } })
					boosts = fleet.User.Buffs.BuffList.Where(b => !Flight.StaticBoosts.Contains(b.Params.BuffType))
								.Select(b => new PublicBuff {
									BoostPackId = b.Params.Id, DisableTimeUTC = b.StopTime,
								}).Concat(fleet.AppliedBuffs ?? Enumerable.Empty<PublicBuff>())
								.ToArray();
			}

			var publicFlight = new FlightPublicInfo {
				Id = flight.Id,
				Mission = flight.Mission,
				PlanetFrom = flight.HomePlanetId,
				PlanetTo = flight.TargetPlanetId,
				TimeFlightStarted = flight.TimeFlightStarted,
				TimeFlightEnded = flight.TimeFlightEnded,
				Units = units,
				Status = flight.Status,
				Resources = resources,
				
				Power = power,
				Capacity = capacity,
				Buffs = boosts
			};

			return publicFlight;
		}
	}
}
