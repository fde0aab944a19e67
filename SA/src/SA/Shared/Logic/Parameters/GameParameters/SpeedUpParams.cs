namespace SA.Shared.Logic.Parameters.GameParameters
{
	using System;
	using Modules.UserLogic;
	using Storable.UserLogic;

	public class SpeedUpParams
	{
		public enum Sufs
		{
			None,

			/// <summary>
			/// Speedup of the buildings
			/// </summary>
			Buildings,

			/// <summary>
			/// Speedup of the technologies
			/// </summary>
			Tech,

			/// <summary>
			/// Speedup of the unit production speed
			/// </summary>
			Fleet,

			/// <summary>
			/// TWC reload
			/// </summary>
			TWC,

			/// <summary>
			/// Speedup all
			/// </summary>
			Default,
			Construction,
			Conversation,
			Crystall,
			Free,
			Mechanic,
			Short,
			SufByRealTime,
			SufByTime,
			Surgeon,
			Technology,
			Unit,
			UnitRepair,
			Unknown,
		}

		public SpeedUpParams()
		{
		}

		public float SpeedUpTimeForFree { get; set; }

		public float SpeedUpCoefK1 { get; set; }

		public float SpeedUpCoefK2 { get; set; }

		/// <summary>
		/// Retrieves an amount of your glorious donations
		/// </summary>
		/// <param name="user">The donator</param>
		/// <param name="entity">The thing you want to speed up</param>
		/// <param name="time">Time</param>
		/// <param name="resources">Resource cost</param>
		public uint GetCost(User user, EntityParams entity, float time, Resources resources)
		{
			return GetCost(user, EntityToType(entity), time, resources);
		}

		private string EntityToType(EntityParams entity)
		{
			var typeKey = Sufs.Default.ToString();

			if (entity != null)
			{
				switch (entity)
				{
					case BuildingParams _:
						typeKey = Sufs.Buildings.ToString();
						break;
					case TechnologyParams _:
						typeKey = Sufs.Tech.ToString();
						break;
					case UnitParams _:
						typeKey = Sufs.Fleet.ToString();
						break;
				}
			}

			return typeKey;
		}

		/// <summary>
		/// Retrieves an amount of your glorious donations
		/// </summary>
		/// <param name="user">The donator</param>
		/// <param name="type">The thing you want to speed up</param>
		/// <param name="time">Time</param>
		/// <param name="resources">Resource cost</param>
		public uint GetCost(User user, string type, float time, Resources resources)
		{
			// The price is the time part plus the resource part, never less than 5.
			var cost = GetTimeCost(type, time) + GetResourceCost(user, resources);

			if (cost < 5U)
			{
				cost = 5U;
			}

			return cost;
		}

		public uint GetResourceCost(User user, Resources resources)
		{
			var cheapestResourceItems = GameParams.Helper.GetCheapestResourceItemsForUser(user);

			// A null result means no resource packs are available.
			if (cheapestResourceItems == null)
				return 0;

			double costSum = 0;
			foreach (var item in cheapestResourceItems)
			{
				double currentValue = resources.GetValue(item.Key);
				double currentResourceCost = item.Value.Resources.GetValue(item.Key);
				double currentCost = item.Value.Cost;
				// Converts the resources into premium at the pack rate; for example, 500 metal
				// with a pack of 1000 metal costing 20 gives 10.
				costSum += currentValue * currentCost / currentResourceCost;
			}

			// Rounds down, so a fractional total below 1 adds nothing.
			return (uint)Math.Floor(costSum);
		}

		public uint GetTimeCost(EntityParams entity, float time)
		{
			return GetTimeCost(EntityToType(entity), time);
		}

		public uint GetTimeCost(string type, float time)
		{
			if (CanTimeCostFree(type, time))
			{
				return 0;
			}

			// Cost is floor(time^K1 * K2), with a minimum of 1 whenever the time is not free.
			var timeCost = (uint)Math.Floor(Math.Pow(time, SpeedUpCoefK1) * SpeedUpCoefK2);

			if (timeCost < 1U)
			{
				timeCost = 1U;
			}

			return timeCost;
		}

		public bool CanTimeCostFree(EntityParams entity, float time)
		{
			return CanTimeCostFree(EntityToType(entity), time);
		}

		public bool CanTimeCostFree(string type, float time)
		{
			// Fleet and TWC speed-ups are never free; other types are free up to
			// SpeedUpTimeForFree, inclusive.
			return type != Sufs.Fleet.ToString() && type != Sufs.TWC.ToString() && time <= SpeedUpTimeForFree;
		}
	}
}
