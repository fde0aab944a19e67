/*
 * Keeps a user's promos: the ones currently offered, bought ids, the time each promo was given,
 * per-tier expiry dates and a queue of promos waiting to be handed out. The constructor restores
 * all of this from UserInfo, and ToInfo writes it back. AddPromo and RemovePromo keep the tier
 * dates in step with the offered promos and notify the user's warnings context. SchedulePromoGive
 * fills the queue and raises NewPromoScheduled, and a consumer later drains the queue through
 * PromosToGive. Lookups by promo id pass through GetRealPromoId first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	public class PromoModule : BaseUserModule
	{
		public event Action NewPromoScheduled;

		/// <summary>
		/// This collection is keyed by PromoItemId and is never null. Later assignments to a key
		/// replace the earlier promo.
		/// </summary>
		private readonly Dictionary<string, UserPromo> _userPromos;

		/// <summary>
		/// These collections stay null until the first matching data arrives, so every reader
		/// checks for null. _tierExpireDate is the exception, because it is always created.
		/// </summary>
		private HashSet<string> _boughtPromos;
		private Dictionary<string, DateTime> _givenPromos;
		private Queue<string> _promosToGive;
		private Dictionary<int, DateTime> _tierExpireDate;

		public PromoModule(User user, UserInfo info) : base(user, info)
		{
			// Stored promos are keyed by PromoItemId. ToDictionary requires those ids to be
			// distinct.
			_userPromos = info.PromoModule == null || info.PromoModule.PromosInfo == null
				? new Dictionary<string, UserPromo>()
				: info.PromoModule.PromosInfo.ToDictionary(i => i.PromoItemId, i => new UserPromo(i));

			_tierExpireDate = new Dictionary<int, DateTime>();

			if (info.PromoModule == null)
			{
				// With no saved promo module, only the two always-created collections exist and
				// LastPaymentDate keeps its default.
				return;
			}

			LastPaymentDate = info.PromoModule.LastPaymentDate;

			if (info.PromoModule.GivenPromos != null)
			{
				_givenPromos = new Dictionary<string, DateTime>();

				foreach (var promoInfo in info.PromoModule.GivenPromos)
				{
					// Dictionary.Add requires each given-promo id to appear only once in the saved
					// data.
					_givenPromos.Add(promoInfo.Id, promoInfo.Date);
				}
			}

			if (info.PromoModule.BoughtPromos != null)
			{
				_boughtPromos = new HashSet<string>(info.PromoModule.BoughtPromos);
			}

			if (info.PromoModule.TierGivenDates != null)
			{
				foreach (var tierInfo in info.PromoModule.TierGivenDates)
				{
					_tierExpireDate[tierInfo.Tier] = tierInfo.Date;
				}
			}

			if (info.PromoModule.ScheduledPromos != null)
			{
				_promosToGive = new Queue<string>(info.PromoModule.ScheduledPromos);
			}
		}

        /// <summary>
        /// Reading this drains the queue. Each id is dequeued as it is yielded, so a second
        /// enumeration yields nothing. The user's SyncRoot is held while the items are taken out.
        /// </summary>
        public IEnumerable<string> PromosToGive
        {
			get
            {
                if (_promosToGive == null)
                {
					yield break;
                }

				lock (_user.SyncRoot)
				{
				    while (_promosToGive.Count > 0)
				    {
				        yield return _promosToGive.Dequeue();
				    }
                }
			}
		}

		public bool Contains(string promoId)
		{
			// Contains, IsBought, SetBought and the indexer all map the id through GetRealPromoId.
			// RemovePromo and PromoGivenDate use the id exactly as given.
			var realPromoId = GameParameters.PromoParams.Instance.GetRealPromoId(promoId);

			return _userPromos.ContainsKey(realPromoId);
		}

		public bool IsBought(string promoId)
		{
			var realPromoId = GameParameters.PromoParams.Instance.GetRealPromoId(promoId);

			return _boughtPromos != null && _boughtPromos.Contains(realPromoId);
		}

		public void SetBought(string promoId)
		{
			var realPromoId = GameParameters.PromoParams.Instance.GetRealPromoId(promoId);

			if (_boughtPromos == null)
			{
				_boughtPromos = new HashSet<string>();
			}

			_boughtPromos.Add(realPromoId);
		}

		public IEnumerable<UserPromo> UserPromos => _userPromos.Values;

		public int Count => _userPromos.Count;

		public void AddPromo(UserPromoFullInfo newPromoInfo)
		{
			// If the info or its item list is null, items is null and UserPromo receives null.
			var items = newPromoInfo?.IncludedItems?.SelectAsArray(i => _user.Inventory.CreateItem(i));
			var userPromo = new UserPromo(newPromoInfo, items);

			AddPromo(userPromo);
		}

		public void AddPromo(UserPromo newPromo)
		{
			// Adding a promo with an existing id replaces the old promo and resets its given date
			// to now.
			_userPromos[newPromo.PromoItemId] = newPromo;
			_givenPromos = _givenPromos ?? new Dictionary<string, DateTime>();
			_givenPromos[newPromo.PromoItemId] = SharedTime.Instance.Now;

			if (newPromo.Tier.HasValue)
			{
				var now = SharedTime.Instance.Now;

				// A tier's expiry is set only when none is recorded or the recorded one is already
				// past. For example, if DaysToLowerTier for tier 2 is 3, a tier-2 promo given on
				// day 10 sets day 13. Another tier-2 promo given on day 12 leaves the expiry at
				// day 13.
				if (!_tierExpireDate.TryGetValue(newPromo.Tier.Value, out var tierDate) || tierDate.CompareTo(now) < 0)
				{
					_tierExpireDate[newPromo.Tier.Value] =
						now.AddDays(GameParameters.PromoParams.Instance.DaysToLowerTier[newPromo.Tier.Value]);
				}
			}

			_user.Context.UserWarnings.OnPromoStart(_user, newPromo.PromoItemId);
		}

		public DateTime? PromoGivenDate(string promoId)
		{
			if (_givenPromos != null && _givenPromos.TryGetValue(promoId, out var date))
			{
				return date;
			}

			return null;
		}

		public bool NeedTierRotation(string promoId)
		{
			var promo = this[promoId];

			return promo != null && promo.NeedTierRotation;
		}

		public bool RemovePromo(string promoId)
		{
			if (!_userPromos.TryGetValue(promoId, out var promo))
			{
				return false;
			}

			_userPromos.Remove(promoId);

			// The tier's expiry is dropped only when no remaining promo still uses that tier.
			if (promo.Tier.HasValue && _userPromos.All(up => up.Value.Tier != promo.Tier))
			{
				_tierExpireDate.Remove(promo.Tier.Value);
			}

			_user.Context.UserWarnings.OnPromoEnd(_user, promoId);

			return true;
		}

		public DateTime LastPaymentDate { get; set; }

        /// <summary>
        /// The dates behind these keys are the expiry dates that AddPromo computes, which is also
        /// the value GetTierGivenDate returns.
        /// </summary>
        public ICollection<int> GivenTiers => _tierExpireDate.Keys;

        public DateTime? GetTierGivenDate(int tierId)
        {
	        if (_tierExpireDate.TryGetValue(tierId, out var date))
	        {
		        return date;
	        }

	        return null;
        }

        /// <summary>
        /// Only promos whose ExpireDate is strictly after now are included. The clock is read again
        /// on every enumeration.
        /// </summary>
        public IEnumerable<UserPromo> ActualizedPromos => UserPromos.Where(up => up.ExpireDate.CompareTo(SharedTime.Instance.Now) > 0);

		public UserPromo this[string id]
		{
			get
			{
				var realId = GameParameters.PromoParams.Instance.GetRealPromoId(id);

				return _userPromos.GetValueOrDefault(realId, null);
			}
		}

		public void SchedulePromoGive(string promoId)
		{
			// An id is skipped only while it is still waiting in the queue. After PromosToGive has
			// drained it, the same id can be scheduled again. The event fires only when something
			// is actually added to the queue.
			if (_promosToGive == null)
			{
				_promosToGive = new Queue<string>();
			}
			else if (_promosToGive.Contains(promoId))
			{
				return;
			}

			_promosToGive.Enqueue(promoId);

			NewPromoScheduled?.Invoke();
		}

		public override void ToInfo(UserInfo info)
		{
			// ToInfo writes into info.PromoModule, so that object must already exist.
			info.PromoModule.PromosInfo = UserPromos.Select(p => p.ToInfo()).ToArray();

			info.PromoModule.LastPaymentDate = LastPaymentDate;

			info.PromoModule.BoughtPromos = _boughtPromos == null
				? null
				: _boughtPromos.ToArray();

			info.PromoModule.GivenPromos = _givenPromos == null
				? null
				: _givenPromos.Select(p => new GivenPromoInfo {Id = p.Key, Date = p.Value}).ToArray();

			// An empty tier map or an empty queue is saved as null. The queue array keeps the
			// order in which promos will be handed out.
			info.PromoModule.TierGivenDates = _tierExpireDate.Count == 0
				? null
				: _tierExpireDate.Select(t => new TierGivenDateInfo{Tier = t.Key, Date = t.Value}).ToArray();

			info.PromoModule.ScheduledPromos = _promosToGive == null || _promosToGive.Count == 0
				? null
				: _promosToGive.ToArray();
		}
	}
}
