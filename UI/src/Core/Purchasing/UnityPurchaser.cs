/*
 * Wraps Unity IAP for consumable promo products. The first Init registers every promo from the
 * game parameters, with Apple and Google Play store ids where given, and starts asynchronous
 * initialization. OnInitialized then stores the controller and sets the flag that BuyItem, GetCost
 * and UpdatePromos check, and later Init calls only refetch products. A completed store purchase
 * is kept pending, saved to PlayerPrefs and its receipt sent to the server through the commander.
 * The server reply goes to Callback, confirms the store transaction on Ok or PromoPurchaseFailed,
 * and on Ok reports the sale to Facebook, statistics, analytics and AppsFlyer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Client.Base;
using Core.ErrorHandling;
using Core.Statistics;
using Facebook.Unity;
using Newtonsoft.Json;
using MelveLia.UnityLogClient;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Core.Purchasing
{
    public class UnityPurchaser : InAppPurchaser, IStoreListener
    {
        /// <summary>
        /// Replaced on every Init; Buy uses it to send receipts to the server.
        /// </summary>
        private Commander _commander;

        /// <summary>
        /// True from OnInitialized until a later OnInitializeFailed, including one from a failed
        /// product fetch in UpdatePromos.
        /// </summary>
        private bool _initialized;

        private IStoreController _controller;

        private void UpdatePromos()
        {
            // Before OnInitialized there is no controller to fetch with.
            if (!_initialized)
                return;

            var products = new HashSet<ProductDefinition>();

            foreach (var promo in GameParameters.PromoParams.Instance.Promos.Values)
            {
                var storeId = string.Empty;

                if (promo.ScopeIds != null)
                {
                    foreach (var scope in promo.ScopeIds)
                    {
                        // Only the id for the running platform is used; on any other platform
                        // storeId stays empty.
                        if (scope.Key == PromoParam.PromoIdScope.googlePlay && Application.platform == RuntimePlatform.Android)
                            storeId = scope.Value;
                        if (scope.Key == PromoParam.PromoIdScope.apple && Application.platform == RuntimePlatform.IPhonePlayer)
                            storeId = scope.Value;
                    }
                }

                // Without a store id, the promo id also serves as the store product id.
                if (string.IsNullOrEmpty(storeId))
                    products.Add(new ProductDefinition(promo.PromoItemId, ProductType.Consumable));
                else
                    products.Add(new ProductDefinition(promo.PromoItemId, storeId, ProductType.Consumable));
            }

            // A failed fetch goes to OnInitializeFailed, which clears _initialized, so the next
            // Init runs the full initialization again.
            _controller.FetchAdditionalProducts(products, () => { }, OnInitializeFailed);
        }

        public override void Init(Commander commander)
        {
            _commander = commander;

            // Init runs on every reconnect; once initialized, it only refreshes the product list.
            if (_initialized)
            {
                UpdatePromos();
                return;
            }

            StandardPurchasingModule purchasing = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(purchasing);

            foreach (PromoParam param in GameParameters.PromoParams.Instance.Promos.Values)
            {
                IDs ids = new IDs();
                // Promos without scope ids, or with only other scopes, are added under their promo
                // id alone.
                if (param.ScopeIds != null)
                {
                    foreach (KeyValuePair<PromoParam.PromoIdScope, string> scope in param.ScopeIds)
                    {
                        switch (scope.Key)
                        {
                            case PromoParam.PromoIdScope.apple:
                                ids.Add(scope.Value, AppleAppStore.Name);
                                break;
                            case PromoParam.PromoIdScope.googlePlay:
                                ids.Add(scope.Value, GooglePlay.Name);
                                break;
                        }
                    }
                }

                if (ids.Any())
                    builder.AddProduct(param.PromoItemId, ProductType.Consumable, ids);
                else
                    builder.AddProduct(param.PromoItemId, ProductType.Consumable);
            }

            uLogger.LogInfo("Purchaser intializing");
            // Asynchronous: the result arrives in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        public override void BuyItem(string id, Action<ErrorCode> callback)
        {
            // Before initialization the request is dropped and callback is never called.
            if (!_initialized)
                return;

            LogManager.SendCustomLogMessage("Payment", "Try", id);
            // Only one callback is kept; a newer purchase or ValidateReceipt replaces it.
            Callback = callback;
            _controller.InitiatePurchase(id);
        }

        #region IStoreListener

        #region PurchaseInteract

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Validate(e.purchasedProduct);
            // Pending keeps the store transaction open until Buy confirms it after the server
            // reply.
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // A store-side failure is reported with the same code that Buy treats as a failed
            // promo purchase.
            Callback.SafeInvoke(ErrorCode.PromoPurchaseFailed);
            GameError.Silent(GameErrorType.InAppFailed, reason.ToString());
        }

        #endregion

        #region Init

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            _initialized = true;
            uLogger.LogInfo("Purchaser inited");
            Debug.LogWarning("Purchaser inited");
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _initialized = false;

            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    GameError.Silent(GameErrorType.InAppInitErr, "Is your App correctly uploaded on the relevant publisher console ?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    GameError.Silent(GameErrorType.InAppInitErr, "Billing disabled");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    GameError.Silent(GameErrorType.InAppInitErr, "No products available for purchase");
                    break;
                default:
                    GameError.Silent(GameErrorType.InAppInitErr, error.ToString());
                    break;
            }
        }

        #endregion

        #endregion

        public override string GetCost(string id)
        {
            var cost = string.Empty;

            // Not being initialized, an unknown id and a throwing lookup all yield an empty
            // string.
            if (!_initialized)
                return cost;

            Product prod = null;
            try
            {
                prod = _controller.products.WithID(id);
            }
            catch (Exception e)
            {
                GameError.Silent(GameErrorType.InAppInternalErr, e.ToString());
            }

            if (prod == null)
            {
                uLogger.LogWarning("No product found for id " + id);
                return string.Empty;
            }

            try
            {
                cost = prod.metadata.localizedPriceString;
            }
            catch(Exception e)
            {
                GameError.Silent(GameErrorType.InAppInternalErr, e.ToString());
            }

            return cost;
        }

        public override void ValidateReceipt(Action<ErrorCode> callback)
        {
            Callback = callback;
            Product product = null;
            try
            {
                product = JsonConvert.DeserializeObject<Product>(PlayerPrefs.GetString(InAppSystem.PendingPurchaseProduct));
            }
            catch (Exception)
            {
                // Unreadable saved data is discarded together with the pending promo id.
                PlayerPrefs.DeleteKey(InAppSystem.PendingPurchasePromoID);
                PlayerPrefs.DeleteKey(InAppSystem.PendingPurchaseProduct);
            }


            // Only a successfully read product is resent; otherwise Callback is set but not
            // called.
            if (product != null)
                Buy(product);
        }

        private void SaveProduct(Product product)
        {
            // Receipts shorter than 50 characters are not saved, so such a purchase cannot be
            // resent by ValidateReceipt later.
            if (product.receipt.Length < 50)
                return;
            PlayerPrefs.SetString(InAppSystem.PendingPurchaseProduct, JsonConvert.SerializeObject(product));
        }

        private void Buy(Product product)
        {
            _commander.BuyPromo(product.receipt, product.definition.id, x =>
            {
                ErrorCode code = x.ErrorCode;
                // Callback is normally InAppSystem's handler, which clears both pending keys
                // whatever the code.
                if (Callback != null)
                    Callback.SafeInvoke(code);
                else
                    Debug.LogWarning("Buy Callback is null");

                // Any other error code leaves the store transaction pending.
                if (code == ErrorCode.Ok || code == ErrorCode.PromoPurchaseFailed)
                    _controller.ConfirmPendingPurchase(product);

                if (code != ErrorCode.Ok)
                {
                    // The saved product is dropped on any error, so ValidateReceipt will not
                    // resend it.
                    PlayerPrefs.DeleteKey(InAppSystem.PendingPurchaseProduct);
                    GameError.Silent(GameErrorType.InAppErr, "BuyErr", "Buy promo resulted in code " + code);
                    return;
                }

                ApplyPromo(product.definition.id, product.receipt, product.metadata.localizedPrice, product.transactionID, product.metadata.isoCurrencyCode, product.definition.storeSpecificId);
            });
        }

        private void Validate(Product product)
        {
            // Saving before sending keeps the receipt in PlayerPrefs if the server reply never
            // arrives.
            SaveProduct(product);
            Buy(product);           
        }

        private void ApplyPromo(string id, string receipt, decimal localizedPrice, string transactionId, string currencyCode, string storeSpecificId)
        {
            LogManager.SendPaymentInfo(id);
            User user = GameClient.Instance.User;
            if (FB.IsInitialized)
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "itemId", id }
                };
                FB.LogPurchase((float)localizedPrice, currencyCode, parameters);
            }
            StatisticsHelper.SendRealBuy(user, id, localizedPrice, currencyCode);
            MainApplication.Instance.Analytics.LogTransaction(transactionId, "PromoAction", (double)localizedPrice, 0, 0, currencyCode);
            MainApplication.Instance.Analytics.LogItem(transactionId, id, storeSpecificId, "Promo", (double)localizedPrice, 1, currencyCode);
            // Invariant culture gives a dot decimal separator, e.g. 4.99, whatever the device
            // locale.
            MainApplication.Instance.AppsFlyerWrapper.SendPurchaseEvent(localizedPrice.ToString(CultureInfo.InvariantCulture), currencyCode);
            MainApplication.Instance.AppsFlyerWrapper.SendPayCountEvent(user.PayCount);
        }
    }
}
