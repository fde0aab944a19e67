/*
 * View model for the promo reward screen: on activation it points its update controller at the
 * offer and builds the upper-cased, localized promo name. Cost shows "-" when the model's cost is
 * null or empty, and the view's per-frame Update calls advance the countdown.
 */
using System;
using Core;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NPromoScreen;

namespace UI.NScreens
{
    public class PromoRewardSubScreenViewModel : ViewModelBase<PromoRewardSubScreenParameters>
    {
        private const string PromoNameKey  = "promo_name_{0}";
        private PromoUpdateController _updateController = new PromoUpdateController();

        public string PromoName { get; private set; }

        public string Cost
        {
            get { return String.IsNullOrEmpty(ViewParams.Model.Cost) ? "-" : ViewParams.Model.Cost; }
        }

        public long TimeLeft { get { return _updateController.TimeLeft; } }

        public bool Expired { get { return _updateController.Expired; } }

        public void Update()
        {
            _updateController.Update();
        }

        public void Refresh()
        {
            // Re-running activation resets the controller's offer and re-reads the name.
            OnActivated();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            _updateController.SetOffer(ViewParams.Model);
            // For a PromoItemId of 7 the key becomes promo_name_7.
            var key = String.Format(PromoNameKey, ViewParams.Model.UserPromo.PromoItemId);
            var promoName = NLocaleSystem.GetString(key);
            PromoName = promoName.ToUpper();

        }
    }
}
