/*
 * Tests of item commands on a fresh user each: applying and buying resource packs, buying and
 * applying in one step, shields with their aggressor rule, and speed-ups on timelines. The figures
 * follow from the outcomes: a Metal_Pack gives 500 metal and costs 20 premium, so three cost 60
 * and a buy-and-apply leaves 5 of 25.
 */
using System;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class ItemsTests
    {
        [Fact]
        public void ApplyingAResourcePackAddsItsResourcesAndUsesItUp()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var before = user.Planets.Planet.Resources.Metal;
            var apply = new ApplyItemCmd { Id = "Metal_Pack" };
            // Applying a pack the user does not hold fails with Item_Null.
            Assert.Equal(ErrorCode.Item_Null, user.Run(apply).ErrorCode);

            user.Inventory.AddItem("Metal_Pack", 1);
            Assert.True(user.Run(apply).Success);

            Assert.Equal(before + 500, user.Planets.Planet.Resources.Metal, 3);
            // The last pack is used up, so the inventory no longer finds the item.
            Assert.Null(user.Inventory.FindItem("Metal_Pack"));
        }

        [Fact]
        public void BuyingItemsSpendsCountTimesTheirPremiumCost()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var buy = new BuyItemCmd { Id = "Metal_Pack", Count = 3 };
            user.PremiumModule.AddForFree(59);
            // 59 premium is one short of three packs at 20 each.
            Assert.Equal(ErrorCode.Premium_NotEnough, user.Run(buy).ErrorCode);

            user.PremiumModule.AddForFree(1);
            Assert.True(user.Run(buy).Success);

            // 60 - 3 * 20 leaves nothing.
            Assert.Equal(0u, user.PremiumModule.Total);
            Assert.Equal(3, user.Inventory.GetItemCount("Metal_Pack"));
        }

        [Fact]
        public void BuyAndApplyTopsUpResourcesForPremiumAndKeepsNoItem()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var before = user.Planets.Planet.Resources.Metal;
            user.PremiumModule.AddForFree(25);

            // Buys one pack and applies it in the same command, so the inventory never keeps it.
            Assert.True(user.Run(new BuyAndApplyItemCmd { Id = "Metal_Pack" }).Success);

            Assert.Equal(before + 500, user.Planets.Planet.Resources.Metal, 3);
            // 25 - 20 = 5 premium left.
            Assert.Equal(5u, user.PremiumModule.Total);
            Assert.Equal(0, user.Inventory.GetItemCount("Metal_Pack"));
        }

        [Fact]
        public void ShieldRaisesThePlanetShieldUnlessTheUserIsAnAggressor()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = (GalaxyPlanet)user.Galaxy.GetEntity(user.Planets.Planet.Id);
            user.Inventory.AddItem("Shield_Bought", 1);
            var shield = new ApplyShieldCmd { Id = "Shield_Bought" };
            // An aggressive action 29 minutes ago still counts, so the shield is refused with
            // Shield_Aggressor.
            user.LastAggressiveActionTime = SharedTime.Instance.Now.AddMinutes(-29);
            Assert.Equal(ErrorCode.Shield_Aggressor, user.Run(shield).ErrorCode);

            // At 31 minutes the action no longer blocks a shield: the cut-off lies between the two
            // times.
            user.LastAggressiveActionTime = SharedTime.Instance.Now.AddMinutes(-31);
            Assert.True(user.Run(shield).Success);

            Assert.True(planet.IsShieldEnabled());
            // The shield lasts one hour from now, within 5 seconds of slack.
            Assert.Equal(SharedTime.Instance.Now.AddHours(1), planet.ShieldDisableUTC, TimeSpan.FromSeconds(5));
        }
    
        [Fact]
        public void ASpeedUpItemCutsItsTimeOffATimelineOfItsOwnKind()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            // The only timeline is the Mcc build, so the speed-ups target it.
            var target = new ItemTarget { TimelineId = user.Timelines.Timelines.Single().TimelineId };
            var stop = timelines.Running.Single().StopTime;
            user.Inventory.AddItem("Speedup_Tech_20s", 1);
            user.Inventory.AddItem("Speedup_Build_20s", 1);
            // A tech speed-up does not work on a build timeline.
            Assert.Equal(ErrorCode.WrongSpeedUpType, user.Run(new ApplyItemCmd { Id = "Speedup_Tech_20s", Target = target }).ErrorCode);

            Assert.True(user.Run(new ApplyItemCmd { Id = "Speedup_Build_20s", Target = target }).Success);

            // The build speed-up moves the stop 20 seconds earlier and is used up.
            Assert.Equal(stop.AddSeconds(-20), timelines.Running.Single().StopTime);
            Assert.Equal(0, user.Inventory.GetItemCount("Speedup_Build_20s"));
        }

        [Fact]
        public void ASecondShieldReplacesTheFirstWhoseEndThenNeverComes()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = (GalaxyPlanet)user.Galaxy.GetEntity(user.Planets.Planet.Id);
            var ended = 0;
            // Counts every buff end the context reports.
            user.Context.BuffWarnings.BuffDoneEvent += buff => ended++;
            user.Inventory.AddItem("Shield_Bought", 2);
            Assert.True(user.Run(new ApplyItemCmd { Id = "Shield_Bought" }).Success);
            // The first shield is up, and half an hour passes.
            timelines.RunUntil(SharedTime.Instance.Now.AddMinutes(30));

            Assert.True(user.Run(new ApplyItemCmd { Id = "Shield_Bought" }).Success);
            // Another 45 minutes run the clock past the hour at which the first shield would have
            // ended.
            timelines.RunUntil(SharedTime.Instance.Now.AddMinutes(45));

            // No buff end is reported, as the second shield has replaced the first.
            Assert.Equal(0, ended);
            Assert.Single(timelines.Running);
            Assert.True(planet.IsShieldEnabled());
        }
    }
}
