/*
 * Defines a buff described by a boost type, a duration and a whole-number percentage. It turns
 * these into item params, storing the percentage as a fraction and building the id from the type
 * and the amount. The stored-info constructor rebuilds the same params after the base setup, and
 * ToInfo converts the fraction back to a percentage.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	using Buffs;
	using JetBrains.Annotations;
	using Parameters.GameParameters;

	public class CustomBuff : Buff
	{
		/// <summary>
		/// The id is "CustomBuff_&lt;type&gt;_&lt;boostBy&gt;", and a boostBy of 25 becomes a
		/// Quantity of 0.25.
		/// </summary>
		public CustomBuff(User user, [NotNull] BoostTypes boostType, int duration, int boostBy) :
			base(user, new ItemParams()
			{
				Id = "CustomBuff_" + boostType + "_" + boostBy,
				BuffType = boostType,
				BuffDuration = duration,
				Quantity = boostBy / 100.0f,
				MeasureType = MeasureType.Percentage
			})
		{
		}

		public CustomBuff(User user, CustomBuffInfo info) : base(user, info)
		{
			// Params are replaced after the base constructor has run with the same info.
			Params = new ItemParams()
			{
				Id = "CustomBuff_" + info.BoostType + "_" + info.BoostBy,
				BuffType = info.BoostType,
				BuffDuration = info.Duration,
				Quantity = info.BoostBy / 100.0f,
				MeasureType = MeasureType.Percentage
			};
		}

		/// <summary>
		/// The percentage is recovered by multiplying by 100 and casting, which truncates toward
		/// zero instead of rounding.
		/// </summary>
		public override BuffInfo ToInfo()
		{
			var info = new CustomBuffInfo()
			{
				Id = Params.Id,
				BoostType = Params.BuffType,
				Duration = Params.BuffDuration,
				BoostBy = (int) (Params.Quantity * 100.0f)
			};

			// Adds the base buff's timeline state to the info before returning it.
			SetTimelineEntityInfo(info);

			return info;
		}
	}
}
