using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Client.Base;
using Core;
using Core.Purchasing;
using QUATELOR.Notifications;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared;
using SA.Shared.Protocol;
using StandInServer;
using Tests.Shared;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class PurchaseTests
    {
        /// <summary>The connection to the game server: BuyPromo reaches the stand-in's check for its user.</summary>
        private sealed class Wire : TestWire
        {
            public readonly List<ClientToGameProtocol.BuyPromo> Sent = new List<ClientToGameProtocol.BuyPromo>();
            private readonly User _user;

            public Wire(User user) { _user = user; }

            public override T Get<T>() => typeof(T) != typeof(Protocol.BuyPromo) ? null : new Protocol.BuyPromo((data, callback) =>
            {
                var request = data.MessagePackDeserialize<ClientToGameProtocol.BuyPromo>();
                Sent.Add(request);
                callback(GameSession.CheckPromoPurchase(_user, request).MessagePackSerialize());
            }) as T;
        }

        /// <summary>
        /// Only the test's own approver lets the store stand-in pay; the purchaser then sends the store's receipt
        /// through the Commander's BuyPromo, and the server stand-in checks it against the user's promos and still
        /// answers it as not paid (it checks no receipt), so the purchase check stays in force.
        /// </summary>
        [Fact]
        public void AnApprovedStorePurchaseReachesTheStandInWhichChecksTheUsersPromosAndAnswersUnpaid()
        {
            SharedProtocol.Init();
            TestGame.CreateParams();
            new PromoParams
            {
                Promos = new Dictionary<string, PromoParam>
                {
                    ["Promo_Starter"] = new PromoParam { PromoItemId = "Promo_Starter" },
                    ["Promo_Other"] = new PromoParam { PromoItemId = "Promo_Other" },
                },
            };
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.PromoModule.AddPromo(new UserPromoFullInfo { PromoItemId = "Promo_Starter", PromoDurationS = 3600 });
            // The client as the start scene and the login leave it: the application with its notifications, and a
            // game client whose Commander sends the requests (its connection is the wire above).
            MainApplication.Create(null);
            MainApplication.Instance.NotificationSystem = new GameObject().AddComponent<UINotificationSystem>();
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            var wire = new Wire(user);
            var commander = new Commander(wire, new GameClientConnectionStatus());
            commander.Open();
            UnityPurchasing.TestPurchaseApprover = id => "test-receipt-" + id;
            try
            {
                var purchaser = new UnityPurchaser();
                purchaser.Init(commander);
                EngineLoop.Step();
                var codes = new List<ErrorCode>();

                foreach (var promo in new[] { "Promo_Starter", "Promo_Other" })
                {
                    purchaser.BuyItem(promo, codes.Add);
                    EngineLoop.Step();
                    commander.FixedUpdate();
                }

                Assert.Equal(new[] { "test-receipt-Promo_Starter", "test-receipt-Promo_Other" }, wire.Sent.ConvertAll(r => r.Receipt));
                Assert.Equal(new[] { ErrorCode.PromoPurchaseFailed, ErrorCode.PromoNotFound }, codes);
                Assert.False(user.PromoModule.IsBought("Promo_Starter"));
            }
            finally
            {
                UnityPurchasing.TestPurchaseApprover = null;
                GameClient.Instance = null;
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }
    }
}
