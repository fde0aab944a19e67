using System;
using SA.Common.SharedProviders;
using UI.NScreens.NPromoScreen;

namespace UI.NScreens
{
    /// <summary>
    /// Counts down an offer's remaining time: Update reads the shared clock and sets TimeLeft (whole seconds, never
    /// below zero) and Expired once it reaches zero.
    /// </summary>
    public class PromoUpdateController
    {
        private NPromoOffersScreenOfferModel _offer;

        public long TimeLeft { get; private set; }

        public bool Expired { get; private set; }

        public void SetOffer(NPromoOffersScreenOfferModel offer)
        {
            _offer = offer;
            Update();
        }

        public void Update()
        {
            if (_offer == null || _offer.UserPromo == null)
            {
                TimeLeft = 0;
                Expired = true;
                return;
            }

            var left = _offer.UserPromo.ExpireDate - SharedTime.Instance.Now;
            TimeLeft = Math.Max(0L, (long)left.TotalSeconds);
            Expired = TimeLeft <= 0;
        }
    }
}
