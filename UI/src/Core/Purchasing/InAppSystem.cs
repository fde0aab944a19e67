/*
 * Coordinates promo purchases for the UI. Buy records the promo id in PlayerPrefs, publishes a
 * busy status and starts a coroutine that asks the store purchaser to buy. It then clears the
 * pending state when the purchaser calls back, or after 10 seconds at the latest. The purchaser
 * and the cached user are only set by the reconnect handler registered in Init, so Buy,
 * TryCompletePendingPurchase, GetCost and TryShowPromoScreen rely on a reconnect having happened.
 * The serialized product that UnityPurchaser saves under PendingPurchaseProduct lets
 * TryCompletePendingPurchase resend a receipt later, and the promo screen is throttled to once per
 * three hours.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Client.Base;
using Client.Wrappers.Tutorial;
using Core.ErrorHandling;
using PelteLix.UnityCore.CoroutineSystem;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UnityEngine;

namespace Core.Purchasing
{
    public class InAppSystem
    {
        /// <summary>
        /// Null when the user has no actualized promo, in which case TryShowPromoScreen returns
        /// early.
        /// </summary>
        public UserPromo CurrentPromo => _user.PromoModule.ActualizedPromos.FirstOrDefault();

        /// <summary>
        /// These PlayerPrefs keys are shared with UnityPurchaser, which writes the serialized
        /// product under PendingPurchaseProduct and reads it back in ValidateReceipt.
        /// </summary>
        public const string PendingPurchasePromoID = "PendingPurchasePromoId";
        public const string PendingPurchaseProduct = "PendingPurchaseProduct";
        const string PromoCheckTime = "PROMO_LAST_CHECK_TICKS";

        private const int ShowPromoTime = 3;
        /// <summary>
        /// Seconds after BuyItem is called before BuyWithDelayToReset clears the pending state,
        /// even if the store never calls back.
        /// </summary>
        private const float TimeToResetPendingPurchase = 10f;

        private ICoroutineProcessor _delayCoroutine;
        private InAppPurchaser _inAppPurchaser;
        /// <summary>
        /// Invoked on each ResetPendingPurchase, including resets from HasPendingPurchase and from
        /// the timeout.
        /// </summary>
        private Action _externalCallback;

        private Commander _commander;
        private User _user;

        public EventTrigger<bool> OnPurchaseStatusShanged = new EventTrigger<bool>();

        public void Init()
        {
            MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(OnReconnectHandler);
        }

        public void Buy(string promo, Action callback)
        {
            // An empty promo id starts nothing: no status event and no callback.
            if (string.IsNullOrEmpty(promo))
                return;

            _externalCallback = callback;
            ProcessPurchase(promo);
        }

        public void UpdatePromos(System.Collections.Generic.IList<UserPromoFullInfo> promos)
        {
            GetUserAndCommander();
            for (int i = 0; i < promos.Count; i++)
            {
                UserPromoFullInfo info = promos[i];
                // Removing before adding replaces a promo already held with the same PromoItemId
                // by the new info.
                _user.PromoModule.RemovePromo(info.PromoItemId);
                _user.PromoModule.AddPromo(info);
            }

            Debug.LogWarning($"<color=lime><b>[PROMO]</b></color> updated successfully!");
        }

        public void TryCompletePendingPurchase()
        {
            // Called for its side effect: an empty or "{}" saved product is cleared first, so
            // ValidateReceipt does not read it.
            HasPendingPurchase();
            // If a saved product is resent, the server reply ends in ResetPendingPurchase through
            // PurchaseCallbackHandler.
            _inAppPurchaser.ValidateReceipt(PurchaseCallbackHandler);
        }

        public bool HasPendingPurchase()
        {
            // GetString returns an empty string for a missing key, so with no record this also
            // runs ResetPendingPurchase, which publishes false and invokes the external callback.
            if (PlayerPrefs.GetString(PendingPurchaseProduct) == "{}" || PlayerPrefs.GetString(PendingPurchaseProduct) == string.Empty)
                ResetPendingPurchase();

            return PlayerPrefs.HasKey(PendingPurchaseProduct);
        }

        public string GetCost(UserPromo promo)
        {
            return GetCost(promo.PromoItemId);
        }

        public void ResetPendingPurchase()
        {
            // Stopping the timer first means a store callback that arrives within the 10 seconds
            // prevents a second reset from the coroutine.
            if (_delayCoroutine != null)
                _delayCoroutine.Stop();

            PlayerPrefs.DeleteKey(PendingPurchasePromoID);
            PlayerPrefs.DeleteKey(PendingPurchaseProduct);

            OnPurchaseStatusShanged.Publish(false);

            _externalCallback.SafeInvoke();
        }

        public void TryShowPromoScreen()
        {
            // The offer screen is shown only outside the tutorial, once the user's level reaches
            // the promo's MccLevel, and only on the planet's base screen.
            if (TutorialHelper.IsInTutorialMode|| CurrentPromo == null || _user.Level < CurrentPromo.MccLevel || QUATELOR.QUATELORSystem.Instance.CurrentScreen.ScreenType != QUATELOR.Screens.ScreenType.Base)
                return;

            long timeTicks = NativeTimeUtils.GetTimeTicks();
            // On the first check the current time is stored, so the span is zero and the screen
            // waits a full three hours.
            if (!PlayerPrefs.HasKey(PromoCheckTime))
            {
                PlayerPrefs.SetString(PromoCheckTime, timeTicks.ToString(CultureInfo.InvariantCulture));
            }

            long lastPromoShowTicks = long.Parse(PlayerPrefs.GetString(PromoCheckTime));
            TimeSpan span = TimeSpan.FromTicks(timeTicks - lastPromoShowTicks);
            // Math.Abs makes a clock moved backwards count too: a stored time 4 hours ahead of now
            // gives 4, which passes the check.
            double spanFromNow = Math.Abs(span.TotalHours);

            // For example, a last check 2.5 hours ago returns here; at 3 hours or more the time is
            // restamped and the screen opens.
            if (spanFromNow < ShowPromoTime)
                return;

            PlayerPrefs.SetString(PromoCheckTime, timeTicks.ToString(CultureInfo.InvariantCulture));

            ShowUIScreen.ShowPromoActionsScreen();
        }

        private string GetCost(string promoId)
        {
            string cost = string.Empty;
            try
            {
                cost = _inAppPurchaser.GetCost(promoId);
            }
            catch (Exception e)
            {
                GameError.Silent(GameErrorType.Excp, "GetCost", e.ToString());
            }
            return cost;
        }

        private void ProcessPurchase(string promo)
        {
            PlayerPrefs.SetString(PendingPurchasePromoID, promo);

            OnPurchaseStatusShanged.Publish(true);

            // The coroutine handle is kept so ResetPendingPurchase can stop the timer when the
            // store answers earlier.
            _delayCoroutine = MainApplication.Instance.CoroutineManager.StartCoroutine(this, BuyWithDelayToReset(promo));
        }

        private IEnumerator BuyWithDelayToReset(string promo)
        {
            // If the purchaser is not initialized, BuyItem returns without calling back, and only
            // the reset below clears the pending state.
            _inAppPurchaser.BuyItem(promo, PurchaseCallbackHandler);

            yield return new CoroutineSystemWaitForSeconds(TimeToResetPendingPurchase);

            ResetPendingPurchase();
        }

        private void PurchaseCallbackHandler(ErrorCode code)
        {
            // The error code is ignored; success and failure both just clear the pending state.
            ResetPendingPurchase();
        }

        private void OnReconnectHandler(StartSessionData session)
        {
            GetUserAndCommander();
            InitInAppPurchaser();
        }

        private void GetUserAndCommander()
        {
            _user = GameClient.Instance.User;
            _commander = GameClient.Instance.Commander;
        }

        private void InitInAppPurchaser()
        {
            // The purchaser is created once and reinitialized with the new commander on each
            // reconnect.
            if (_inAppPurchaser == null)
                _inAppPurchaser = PurchaserFactory.GetOne();

            _inAppPurchaser.Init(_commander);
        }
    }
}
