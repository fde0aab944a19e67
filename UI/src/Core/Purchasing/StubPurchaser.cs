/*
 * Stands in for a store purchaser by skipping the store and asking the server to grant the promo
 * with an empty receipt. BuyItem and ValidateReceipt (the latter replaying the saved promo id)
 * both store the callback and route through Buy. Init must run first, since Buy uses the commander
 * it sets.
 */
using Client.Base;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using Core.ErrorHandling;

namespace Core.Purchasing
{
    /// <summary>
    /// Purchaser that skips the store and asks the server directly with an empty receipt.
    /// </summary>
    public class StubPurchaser : InAppPurchaser
    {
        private Commander _commander;

        public override void BuyItem(string id, System.Action<ErrorCode> callback)
        {
            uLogger.Log("Purchasing promo " + id);
            Callback = callback;
            Buy(id);
        }

        public override void ValidateReceipt(System.Action<ErrorCode> callback)
        {
            // Nothing happens, and the callback is not called, when no promo id was saved.
            if (!PlayerPrefs.HasKey(InAppSystem.PendingPurchasePromoID))
                return;
            Callback = callback;
            string promo = PlayerPrefs.GetString(InAppSystem.PendingPurchasePromoID);
            Buy(promo);
        }

        public override string GetCost(string id)
        {
            // There are no store prices here, so callers always get an empty cost string.
            return string.Empty;
        }

        public override void Init(Commander commander)
        {
            _commander = commander;
        }

        private void Buy(string id)
        {
            // An empty receipt is sent, so the server decides from the promo id alone.
            _commander.BuyPromo(string.Empty, id, result =>
            {
                if (result.Success)
                    MainApplication.Instance.Analytics.LogTransaction(id, "PromoAction", 3.5, 0, 0, "USD");
                else
                    GameError.Silent(GameErrorType.InAppErr, "BuyErr", "Buy promo resulted in code " + result);
                
                // Runs on success and failure alike, passing the server's error code.
                Callback.SafeInvoke(result.ErrorCode);
            });
        }
    }
}
