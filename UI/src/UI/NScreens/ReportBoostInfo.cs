/*
 * Adapts a report's entity entry to IBoostInfo as a permanent, always-active boost. The type comes
 * from the item's game parameters and keeps its default value when no parameters are found.
 */
using System;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using UI.NScreens.NMccScreen.Model;

namespace UI.NScreens
{
	public class ReportBoostInfo : IBoostInfo
	{
		public ReportBoostInfo(EntityInfo entityInfo)
		{
			ItemId = entityInfo.Id;

			var itemParams = GameParams.Instance.GetItem(ItemId);

			if (itemParams != null)
				Type = itemParams.BuffType;

			RemainingTime = TimeSpan.MaxValue;
			Static = true;
			Active = true;
		}

		public string ItemId { get; }
		public BoostTypes Type { get; }
		public TimeSpan RemainingTime { get; }
		public bool Static { get; }
		public bool Active { get; }
	}
}
