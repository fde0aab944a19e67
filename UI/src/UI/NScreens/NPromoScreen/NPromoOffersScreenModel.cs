/*
 * Keeps the screen's offer models, one per promo in the user's actualized promo list. Init builds
 * the list the first time and reconciles it later, then subscribes each offer to purchase status
 * changes. Uninit unsubscribes them and drops the list. The query methods expect Init to have run,
 * since they read _offerModels directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreenModel : Client.Monitors.GameEventsMonitor
	{
		private List<NPromoOffersScreenOfferModel> _offerModels;

		public void Init()
		{
			InitInternal();
			if (_offerModels == null)
			{
				_offerModels = GetPromoModels();
			}
			else
			{
				RefreshOffers();
			}

			foreach (var offerModel in _offerModels)
			{
				offerModel.Init();
			}
		}

		public void Uninit()
		{
			UninitInternal();
			if (_offerModels == null)
				return;

			foreach (var offerModel in _offerModels)
			{
				offerModel.Uninit();
			}
			_offerModels = null;
		}

		public NPromoOffersScreenOfferModel GetActualOffer()
		{
			// Returns the first offer with an unused promo; if every promo is used, it returns the
			// last offer. Example: [used, unused, unused] gives index 1, [used, used] gives index
			// 1. Offers without a promo are skipped, so the result is null when the last one lacks
			// a promo and the rest are used.
			for (int i = 0; i < _offerModels.Count; i++)
			{
				var offerModel = _offerModels[i];

				if (offerModel.UserPromo == null)
					continue;

				if (offerModel.UserPromo.IsUsed)
				{
					if (i == _offerModels.Count - 1)
					{
						return offerModel;
					}
				}
				else
				{
					return offerModel;
				}
			}

			return null;
		}

		public List<NPromoOffersScreenOfferModel> GetActualOffers()
		{
			// Offers whose constructor got a null promo are left out, so callers can read
			// UserPromo without a null check.
			return _offerModels.Where(m => m.UserPromo != null).ToList();
		}

		private void RefreshOffers()
		{
			var promoModels = GetPromoModels();

			// Iterates over a copy so entries can be removed from _offerModels; each removed model
			// is uninit before removal.
			foreach (var offerModel in _offerModels.ToList())
			{
				if (!promoModels.Contains(offerModel))
				{
					offerModel.Uninit();
					_offerModels.Remove(offerModel);
				}
			}

			foreach (var promoModel in promoModels)
			{
				if (!_offerModels.Contains(promoModel))
				{
					_offerModels.Add(promoModel);
				}
			}
		}

		private List<NPromoOffersScreenOfferModel> GetPromoModels()
		{
			List<NPromoOffersScreenOfferModel> promoModels = new List<NPromoOffersScreenOfferModel>(20);
			foreach (var userPromo in GameClient.Instance.User.PromoModule.ActualizedPromos)
			{
				promoModels.Add(new NPromoOffersScreenOfferModel(userPromo));
			}

			return promoModels;
		}
	}
}
