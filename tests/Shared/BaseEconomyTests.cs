/*
 * Drives a test user through economy commands and checks the premium and refund rules. Most tests
 * build parameters, a TestTimelines clock and a user, then run a start command followed by a
 * cancel, instant or speed-up command. They compare metal, the premium total, levels and running
 * timelines before and after. Each command is first run where it must fail, to pin its error code.
 * One test checks the SpeedUpParams cost rule directly.
 */
using System.Linq;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, which these need because each calls
    /// TestGame.CreateParams for its effect and keeps no result.
    /// </summary>
    [Collection("Shared logic")]
    public class BaseEconomyTests
    {
        [Fact]
        public void CancellingAnUpgradeRefundsItsFullCost()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            var before = planet.Resources;
            var cancel = new CancelBuildingProcessCmd { EntityId = "Mcc" };
            // With no upgrade under way the cancel fails with Construction_Null; the same command
            // object is reused below once an upgrade exists.
            Assert.Equal(ErrorCode.Construction_Null, user.Run(cancel).ErrorCode);

            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            Assert.True(user.Run(cancel).Success);

            // Metal after the cancel must match metal before the start to three decimal places, so
            // the whole cost comes back.
            Assert.Equal(before.Metal, planet.Resources.Metal, 3);
            Assert.Null(planet.BuildingsModule.GetConstruction("Mcc"));
            Assert.Empty(timelines.Running);
        }

        [Fact]
        public void InstantBuildingFinishesTheUpgradeForPremium()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            var instant = new InstantBuildingCmd { EntityId = "Mcc" };
            Assert.Equal(ErrorCode.Premium_NotEnough, user.Run(instant).ErrorCode);

            // Adding 100 free premium lets the same command succeed; the range allows one premium
            // of rounding.
            user.PremiumModule.AddForFree(100);
            Assert.True(user.Run(instant).Success);

            // 60 s left at one premium a second.
            Assert.InRange(user.PremiumModule.Total, 40u, 41u);
            Assert.Equal(2, planet.BuildingsModule.GetBuildingLevel("Mcc"));
            Assert.Null(planet.BuildingsModule.GetConstruction("Mcc"));
        }

        [Fact]
        public void InstantResearchFinishesTheRunningResearchForPremium()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            Assert.True(user.Run(new StartResearchCmd { EntityId = "Laser" }).Success);
            var instant = new InstantResearchCmd { EntityId = "Laser" };
            Assert.Equal(ErrorCode.Premium_NotEnough, user.Run(instant).ErrorCode);

            user.PremiumModule.AddForFree(50);
            Assert.True(user.Run(instant).Success);

            // 50 premium less the cost leaves 10 or 11, so finishing the research costs 39 or 40
            // premium.
            Assert.InRange(user.PremiumModule.Total, 10u, 11u);
            Assert.Equal(1, user.Technologies.GetTechnologyLevel("Laser"));
            Assert.Null(user.Technologies.GetResearch("Laser"));
        }

        [Fact]
        public void SpeedUpMovesTheTimelineToItsEndForPremium()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            // Single fails the test unless the upgrade left exactly one timeline; the speed-up
            // type is passed as the Buildings name.
            var speedUp = new SpeedUpCmd
            {
                TimelineProcessId = user.Timelines.Timelines.Single().TimelineId,
                TypeSpeedUp = SpeedUpParams.Sufs.Buildings.ToString(),
            };
            Assert.Equal(ErrorCode.Premium_NotEnough, user.Run(speedUp).ErrorCode);

            user.PremiumModule.AddForFree(60);
            Assert.True(user.Run(speedUp).Success);
            // The level is checked only after the test clock runs every timeline due up to the
            // shared current time.
            timelines.RunUntil(SA.Common.SharedProviders.SharedTime.Instance.Now);

            Assert.InRange(user.PremiumModule.Total, 0u, 1u);
            Assert.Equal(2, planet.BuildingsModule.GetBuildingLevel("Mcc"));
        }

        [Fact]
        public void AShortUnitProductionSpeedUpIsNeverFree()
        {
            // A 10 s remainder, far under the 300 s free window, is still not free for a unit, and
            // with both coefficients at 1 it costs 10 premium.
            var speedUps = new SpeedUpParams { SpeedUpTimeForFree = 300, SpeedUpCoefK1 = 1, SpeedUpCoefK2 = 1 };
            var fighter = new UnitParams { Id = "Fighter" };

            Assert.False(speedUps.CanTimeCostFree(fighter, 10));
            Assert.Equal(10u, speedUps.GetTimeCost(fighter, 10));
        }

        [Fact]
        public void CancellingUnitProductionRefundsTheConfiguredShare()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            Assert.True(user.Run(new ActivateUnitCmd { EntityId = "Fighter" }).Success);
            Assert.True(user.Run(new StartUnitProductionCmd { EntityId = "Fighter", Count = 4 }).Success);
            var afterStart = planet.Resources.Metal;

            Assert.True(user.Run(new CancelUnitProductionCmd { EntityId = "Fighter" }).Success);

            // The expected refund is half of four fighters at 30 metal each: 0.5 × 4 × 30 = 60
            // metal.
            Assert.Equal(afterStart + 0.5 * 4 * 30, planet.Resources.Metal, 3);
            Assert.Equal(ErrorCode.Unit_Null, user.Run(new CancelUnitProductionCmd { EntityId = "Fighter" }).ErrorCode);
        }
    
        [Fact]
        public void CancellingAResearchRefundsItsCostAndFreesTheLab()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var before = user.Planets.Planet.Resources.Metal;
            var cancel = new CancelResearchCmd { EntityId = "Laser" };
            Assert.Equal(ErrorCode.Research_Null, user.Run(cancel).ErrorCode);
            Assert.True(user.Run(new StartResearchCmd { EntityId = "Laser" }).Success);

            Assert.True(user.Run(cancel).Success);

            Assert.Equal(before, user.Planets.Planet.Resources.Metal, 3);
            Assert.Empty(timelines.Running);
            // Starting Laser again returns ErrorCode.None, so the cancel also freed the lab.
            Assert.Equal(ErrorCode.None, user.Run(new StartResearchCmd { EntityId = "Laser" }).ErrorCode);
        }
    }
}
