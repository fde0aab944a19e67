/*
 * Checks single parts of the shared game logic on their own: quest progress arithmetic, the cost
 * and timing of building, research and unit production, a one-sided battle, and the formula-driven
 * daily event points. Most tests build parameters and a user and then call Validate and Execute on
 * commands directly instead of going through user.Run. They then step TestTimelines to a
 * timeline's stop time to make it complete. The formula test skips the user and loads its formulas
 * into FormulaParams before calling DailyEventCalculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.DailyEvents;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Modules.Battle;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.UserLogic;
using Xunit;

namespace Tests.Shared
{
    // GameParams.Instance and SharedTime are static: the shared-logic classes run one at a time.
    [Collection("Shared logic")]
    public class LogicTests
    {
        [Fact]
        public void QuestProgressCompletesAtItsTotalAndClampsBeyondIt()
        {
            var info = new UserQuestProgressInfo { AmountTotal = 10, AmountCompleted = 0 };
            var progress = new UserQuestProgress(info);
            float reported = -1f;
            // The event passes the new fraction, so reported shows what listeners receive after
            // each Add.
            progress.OnProgressChanged += p => reported = p;

            progress.Add(4);
            Assert.False(progress.IsComplete);
            // 4 of a total of 10 gives 0.4, which ToString shows as a whole percentage, "40%".
            Assert.Equal(0.4f, progress.Progress, 3);
            Assert.Equal(0.4f, reported, 3);
            Assert.Equal("40%", progress.ToString());

            // Adding 9 to 4 goes past the total of 10.
            progress.Add(9);
            Assert.True(progress.IsComplete);
            // The stored amount is not clamped: it keeps 13 even though the total is 10.
            Assert.Equal(13, info.AmountCompleted);
            // Only the reported Progress is clamped, to 1, and IsComplete is true.
            Assert.Equal(1f, progress.Progress);
        }

        [Fact]
        public void CompletingAQuestProgressFillsItToTheTotal()
        {
            var progress = new UserQuestProgress(new UserQuestProgressInfo { AmountTotal = 3, AmountCompleted = 1 });

            // Complete raises AmountCompleted from 1 to the total of 3, and ToInfo carries that
            // value back into the stored info.
            progress.Complete();

            Assert.True(progress.IsComplete);
            Assert.Equal(3, progress.AmountCompleted);
            Assert.Equal(3, progress.ToInfo().AmountCompleted);
        }
    
        [Fact]
        public void BuildingUpgradeTakesItsCostAndCompletesAfterItsTime()
        {
            var gameParams = TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            // A new user has Mcc at level 1, so the cost of the upgrade is read from the level 2
            // parameters.
            var cost = gameParams.GetBuilding("Mcc", 2).Resources;
            var before = planet.Resources;

            var cmd = new StartBuildingProcessCmd { EntityId = "Mcc" };
            // Validate and Execute are called directly here instead of through user.Run, so each
            // step's result is checked on its own.
            Assert.True(cmd.Validate(user).Success);
            Assert.True(cmd.Execute(user).Success);

            Assert.Equal(before.Metal - cost.Metal, planet.Resources.Metal, 3);
            Assert.Equal(before.Polymer - cost.Polymer, planet.Resources.Polymer, 3);
            var construction = planet.BuildingsModule.GetConstruction("Mcc");
            // The level 2 upgrade takes 60 seconds from start to stop.
            Assert.Equal(TimeSpan.FromSeconds(60), construction.Timeline.StopTime - construction.Timeline.StartTime);

            // One second before the stop time the level is still 1; it rises only when the stop
            // time is reached.
            timelines.RunUntil(construction.Timeline.StopTime.AddSeconds(-1));
            Assert.Equal(1, planet.BuildingsModule.GetBuildingLevel("Mcc"));
            timelines.RunUntil(construction.Timeline.StopTime);
            Assert.Equal(2, planet.BuildingsModule.GetBuildingLevel("Mcc"));
            // Once it has finished, the construction record is removed and GetConstruction returns
            // null.
            Assert.Null(planet.BuildingsModule.GetConstruction("Mcc"));
        }
    
        [Fact]
        public void ResearchTakesItsCostAndRaisesTheTechnologyWhenDone()
        {
            var gameParams = TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            var cost = gameParams.GetTechnology("Laser", 1).Resources;
            var before = planet.Resources;

            var cmd = new StartResearchCmd { EntityId = "Laser" };
            Assert.True(cmd.Validate(user).Success);
            Assert.True(cmd.Execute(user).Success);

            Assert.Equal(before.Metal - cost.Metal, planet.Resources.Metal, 3);
            var research = user.Technologies.GetResearch("Laser");
            // Laser level 1 takes 40 seconds of research.
            Assert.Equal(TimeSpan.FromSeconds(40), research.Timeline.StopTime - research.Timeline.StartTime);
            // A second research of the same technology is refused while the first runs.
            Assert.False(cmd.Validate(user).Success);

            timelines.RunUntil(research.Timeline.StopTime);
            Assert.Equal(1, user.Technologies.GetTechnologyLevel("Laser"));
            Assert.Null(user.Technologies.GetResearch("Laser"));
        }

        [Fact]
        public void UnitProductionTakesCountTimesTheCostAndPutsTheShipsInTheFleet()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            var before = planet.Resources;

            var cmd = new StartUnitProductionCmd { EntityId = "Fighter", Count = 4 };
            // A unit is built only once it has been unlocked.
            Assert.Equal(ErrorCode.Unit_NotActivated, cmd.Validate(user).ErrorCode);
            var activate = new ActivateUnitCmd { EntityId = "Fighter" };
            Assert.True(activate.Validate(user).Success);
            Assert.True(activate.Execute(user).Success);
            Assert.True(cmd.Validate(user).Success);
            Assert.True(cmd.Execute(user).Success);

            // Four fighters at 30 metal each cost 4 × 30 = 120 metal.
            Assert.Equal(before.Metal - 4 * 30, planet.Resources.Metal, 3);
            var running = timelines.Running.Single();
            // The build time also scales with the count: 4 × 5 seconds gives a 20-second timeline.
            Assert.Equal(TimeSpan.FromSeconds(4 * 5), running.StopTime - running.StartTime);
            Assert.Equal(0, planet.Fleet.GetUnitCount("Fighter"));

            timelines.RunUntil(running.StopTime);
            // Running the timeline alone is not asserted to deliver the ships.
            // ApplyEntityCompletion for UnitProduction is executed, and only then are the 4
            // fighters checked in the fleet.
            new ApplyEntityCompletion(ApplicableEntityType.UnitProduction).Execute(user);
            Assert.Equal(4, planet.Fleet.GetUnitCount("Fighter"));
        }

        [Fact]
        public void StrongerAttackerWinsTheBattleAndTheDefendersShipsDie()
        {
            var gameParams = TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // Both fleets use the user's bonuses, and neither side has technologies or entities,
            // so only the units decide the battle.
            var attackerFleet = new Fleet(user.Bonuses);
            attackerFleet.AddUnits(new[] { new UnitInfo { Id = "Cruiser", Count = 10 } });
            var defenderFleet = new Fleet(user.Bonuses);
            defenderFleet.AddUnits(new[] { new UnitInfo { Id = "Fighter", Count = 5 } });

            var result = new BattleCalculator(gameParams).Battle(
                new Combatant(new List<TechnologyInfo>(), new List<EntityInfo>(), attackerFleet, new PlanetId(1, 1)),
                new DefendingCombatant(new List<TechnologyInfo>(), new List<EntityInfo>(), defenderFleet, new PlanetId(2, 2)));

            Assert.Equal(BattleReport.ResultType.Win, result.Result);
            Assert.True(result.WasBattlePerformed);
            // Dead units may be listed in several entries with the same id, so they are summed;
            // all 5 fighters die.
            Assert.Equal(5, result.Defender.DeadUnits.Where(u => u.Id == "Fighter").Sum(u => u.Count));
            // The attacker's DeadUnits may be null when it lost nothing, so null is accepted along
            // with a loss smaller than its 10 cruisers.
            Assert.True(result.Attacker.DeadUnits == null || result.Attacker.DeadUnits.Sum(u => u.Count) < 10);
        }
    
        [Fact]
        public void DailyEventPointsFollowTheConfiguredFormulas()
        {
            var formulas = new FormulaParams();
            formulas.SetFormulas(new Dictionary<FormulaDailyEvent, string>
            {
                [FormulaDailyEvent.Pvp] = "enemyPowerLoss",
                [FormulaDailyEvent.Pve] = "enemyPowerLoss / 2",
                [FormulaDailyEvent.BuildingConstruction] = "powerForBuilding",
                [FormulaDailyEvent.TechUpgrade] = "powerForTech",
                [FormulaDailyEvent.UnitProduction] = "spentMetal + 2 * spentPolymer + 3*spentAm",
                [FormulaDailyEvent.UnitRepair] = "-(spentMetal - spentPolymer) ^ 2 / 10 + 2 ^ 3 ^ 2",
            });
            // Init runs after SetFormulas and before any calculator call, so the calls below use
            // these formulas.
            formulas.Init();

            Assert.Equal(1000, DailyEventCalculator.ForPvpAttack(1000));
            // Points are truncated: 25 / 2 gives 12.
            Assert.Equal(12, DailyEventCalculator.ForNpcAttack(25));
            // 100 + 2 × 10 + 3 × 1 = 123.
            Assert.Equal(123, DailyEventCalculator.ForUnitProduction(new Resources { Metal = 100, Polymer = 10, AM = 1 }));
            // -(10^2)/10 + 2^9
            Assert.Equal(502, DailyEventCalculator.ForUnitRepair(new Resources { Metal = 30, Polymer = 20 }));
        }
    }
}
