/*
 * Adapts one UserPromo for display and purchase. The constructor builds two item lists: every
 * item, and every item except premium packs. Ship packs with the same ShipID are merged into one
 * entry with summed quantity. HasPendingPurchase starts from the in-app system and is kept current
 * between Init and Uninit, and each change is published through OnModelChanged. Buy first checks
 * that promos are available in the current version.
 */
using System.Linq;
using Client;
using Client.Monitors;
using Core;
using Core.ErrorHandling;
using Core.Utilities.ExtendedTypes;
using Core.Versioning;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Planet;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreenOfferModel
	{
		public UserPromo UserPromo { get; private set; }

		public ExtendedList<NPromoOffersScreenOfferItemModel> PromoItems { get; private set; }
        public ExtendedList<NPromoOffersScreenOfferItemModel> PromoItemsWithoutCredits { get; private set; }

        public bool HasPendingPurchase { get; private set; }

		public EventTrigger OnModelChanged = new EventTrigger();

		public string Cost
		{
			// Price string produced by the in-app system for this promo.
			get { return MainApplication.Instance.InAppSystem.GetCost(UserPromo); }
		}

		public NPromoOffersScreenOfferModel(UserPromo promo)
		{
			UserPromo = promo;

			PromoItems = new ExtendedList<NPromoOffersScreenOfferItemModel>();
            PromoItemsWithoutCredits = new ExtendedList<NPromoOffersScreenOfferItemModel>();

            // An invalid promo is reported silently, and both lists stay empty.
            if (UserPromo == null || UserPromo.IncludedItems == null || UserPromo.IncludedItems.Length == 0)
            {
	            GameError.Silent(GameErrorType.Excp, "Invalid user promo passed");
                return;
            }

			// The Select is lazy and is enumerated only once, in the loop below.
			var userPromoItems = UserPromo.IncludedItems.Select(item =>
				new NPromoOffersScreenOfferItemModel(item));

			foreach (var promoItemModel in userPromoItems)
			{
				var shipPack = promoItemModel.Item as CustomShipPackItem;

				if (shipPack != null)
				{
					// Merges ship packs by ShipID: packs with quantities 1 and 2 for the same ship
					// become one entry with quantity 3.
					var similarShip =
						PromoItems.FirstOrDefault(
							promoItem =>
							{
								var promoShipPack = promoItem.Item as CustomShipPackItem;
								return promoShipPack != null && promoShipPack.ShipID == shipPack.ShipID;
							});

					if (similarShip != null)
					{
						((CustomShipPackItem) similarShip.Item).Quantity += shipPack.Quantity;
					}
					else
					{
						// The first pack for a ship becomes a new CustomShipPackItem built from
						// ToInfo(); later quantities for that ship are added to this new item.
						var shipPackModel =
							new NPromoOffersScreenOfferItemModel(
								new CustomShipPackItem((CustomShipPackIteminfo)promoItemModel.Item.ToInfo()));
						PromoItems.Add(shipPackModel);
						PromoItemsWithoutCredits.Add(shipPackModel);
					}
				}
				else
				{
					PromoItems.Add(promoItemModel);
					// Premium packs appear in the full list but not in the preview list used by
					// the offer widget.
					if (!(promoItemModel.Item is CustomPremiumPack))
					{
						PromoItemsWithoutCredits.Add(promoItemModel);
					}
				}
			}

			HasPendingPurchase = MainApplication.Instance.InAppSystem.HasPendingPurchase();
		}

		public void Buy()
		{
			var versioning = MainApplication.Instance.MainVersioning;
			// When promos are unavailable, a coming-soon notice is shown and no purchase starts.
			if (!versioning.CheckIfAvailable(MainVersioning.Functionality.Promos))
			{
				versioning.ShowComingSoon();
				return;
			}

			MainApplication.Instance.InAppSystem.Buy(UserPromo.PromoItemId, OnPurchaseDoneHandler);
		}

		public void Init()
		{
			// Must be paired with Uninit, which removes this subscription again.
			MainApplication.Instance.InAppSystem.OnPurchaseStatusShanged.Subscribe(OnPurchaseStatusChangedHandler);
		}

		public void Uninit()
		{
			MainApplication.Instance.InAppSystem.OnPurchaseStatusShanged.Del(OnPurchaseStatusChangedHandler);
			// Removes every OnModelChanged listener, not only this model's own.
			OnModelChanged.Clear();
		}

		private void OnPurchaseStatusChangedHandler(bool hasPending)
		{
			HasPendingPurchase = hasPending;
			OnModelChanged.Publish();
		}

		private void OnPurchaseDoneHandler()
		{
		}
	}
}
