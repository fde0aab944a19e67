using System.Collections.Generic;
using Core.Purchasing;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class PurchaseTests
    {
        [Fact]
        public void AnUnpaidStorePurchaseReachesTheBuyerAsAFailedPromoPurchase()
        {
            new PromoParams
            {
                Promos = new Dictionary<string, PromoParam> { ["Promo_Starter"] = new PromoParam { PromoItemId = "Promo_Starter" } },
            };
            var purchaser = new UnityPurchaser();
            purchaser.Init(null);
            EngineLoop.Step();
            var codes = new List<ErrorCode>();

            purchaser.BuyItem("Promo_Starter", codes.Add);
            EngineLoop.Step();

            Assert.Equal(new[] { ErrorCode.PromoPurchaseFailed }, codes);
        }
    }
}
