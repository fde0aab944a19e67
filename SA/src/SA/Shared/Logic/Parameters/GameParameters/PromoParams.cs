/*
 * Promo configuration whose constructor publishes the latest instance through the static Instance
 * property. GetRealPromoId maps any scope id to the key of the promo that owns it. It builds that
 * map lazily, under a lock, on first use. Equality and hashing cover only Promos and TestInAppIds.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
	using System.Collections.Generic;
	using SA.Common;
	using Modules.UserLogic;
	using static Modules.UserLogic.PromoParam;

	public class PromoParams : BaseParams
	{
		public Dictionary<string, PromoParam> Promos;
		public List<TriggerablePromo> TriggerablePromos;
		public List<string> RepeatablePromos;

		public Dictionary<int, double> DaysToLowerTier;
		public Dictionary<int, List<string>> TierPromos;

		public Dictionary<PromoIdScope, string> TestInAppIds;
		public int MaxPromoCount;
		public int StartPromoCount;

		private Dictionary<string, string> _scopeIdsMap;
		private bool _scopeIdsFilled;
		private object _lock = new object();

		public PromoParams()
		{
			Instance = this;
		}

		public string GetRealPromoId(string id)
		{
			lock (_lock)
			{
				// The flag is set only at the end of FillScopeIds, so the map is built once per
				// instance.
				if (!_scopeIdsFilled)
				{
					FillScopeIds();
				}
			}

			if (_scopeIdsMap.TryGetValue(id, out string realId))
			{
				return realId;
			}

			// Ids that are neither promo keys nor scope ids come back unchanged.
			return id;
		}

		public bool IsRepeatable(string promoId)
		{
			return RepeatablePromos.Contains(promoId);
		}

		private void FillScopeIds()
		{
			_scopeIdsMap = new Dictionary<string, string>();

			foreach (KeyValuePair<string, PromoParam> kvp in Promos)
			{
				// Each promo key maps to itself; a scope id shared by several promos ends up
				// pointing to the last one enumerated.
				_scopeIdsMap[kvp.Key] = kvp.Key;

				if (kvp.Value.ScopeIds == null)
				{
					continue;
				}

				foreach (string scopeId in kvp.Value.ScopeIds.Values)
				{
					_scopeIdsMap[scopeId] = kvp.Key;
				}
			}

			_scopeIdsFilled = true;
		}

		public static PromoParams Instance { get; private set; }

		public override bool Equals(object obj)
		{
			var params1 = obj as PromoParams;

			if (params1 == null)
			{
				return false;
			}

			return Promos.DictionaryEqual(params1.Promos)
			       && TestInAppIds.DictionaryEqual(params1.TestInAppIds);
		}

		public override int GetHashCode()
		{
			var hash = 13;

			// Keys and values are combined in enumeration order, and null collections are skipped.
			if (Promos != null)
			{
				foreach (KeyValuePair<string, PromoParam> kvp in Promos)
				{
					hash = (hash * 7) + kvp.Key.GetHashCode();
					hash = (hash * 7) + kvp.Value.GetHashCode();
				}
			}

			if (TestInAppIds != null)
			{
				foreach (KeyValuePair<PromoIdScope, string> kvp in TestInAppIds)
				{
					hash = (hash * 7) + kvp.Key.GetHashCode();
					hash = (hash * 7) + kvp.Value.GetHashCode();
				}
			}

			return hash;
		}
	}
}
