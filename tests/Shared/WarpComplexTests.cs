/*
 * Tests the bunker, the repair workshop and the warp slots on a user from TestGame, whose level-1
 * Bunker holds 100 units and whose Twc repairs up to 100 units with one common slot. The logic
 * tests run commands through Run and move time with TestTimelines so that a started repair can
 * finish. The last test builds the warp beacon cell and the partial warp screen view models on a
 * client controller filled by reflection, and counts the screen's SlotDeactivated event when a new
 * flight pushes the beacon's units into the locked slot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Utilities;
using Client.Base;
using Client.LogicContext;
using Client.Wrappers.UserState;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UI.NSubScreens.NWarpPartialSubScreen;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// The tests in this collection run one after another, since they set the shared clock and
    /// GameClient.Instance.
    /// </summary>
    [Collection("Shared logic")]
    public class WarpComplexTests
    {
        [Fact]
        public void BunkerHidesUnitsUpToItsCapacityAndGivesThemBack()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            // The 150 fighters are added straight to the fleet, so no production timeline is
            // needed.
            planet.Fleet.AddUnits(TestGame.Fighters(150));
            var hide = new UpdateBunkerCmd { Id = planet.Id, Add = true, Units = TestGame.Fighters(101) };
            // 101 exceeds the Bunker's capacity of 100, so the command is refused and no unit
            // moves.
            Assert.Equal(ErrorCode.Bunker_NotEnoughSpaceInBunker, user.Run(hide).ErrorCode);

            hide.Units = TestGame.Fighters(100);
            // Hiding exactly 100 fills the bunker: 150 − 100 = 50 stay in the fleet.
            Assert.True(user.Run(hide).Success);
            Assert.Equal(50, planet.Fleet.GetUnitCount("Fighter"));
            Assert.Equal(100, planet.BunkerBuilding.Fleet.GetUnitCount("Fighter"));

            // Taking 30 back gives 50 + 30 = 80 in the fleet and 100 − 30 = 70 in the bunker.
            Assert.True(user.Run(new UpdateBunkerCmd { Id = planet.Id, Add = false, Units = TestGame.Fighters(30) }).Success);
            Assert.Equal(80, planet.Fleet.GetUnitCount("Fighter"));
            Assert.Equal(70, planet.BunkerBuilding.Fleet.GetUnitCount("Fighter"));

            // Recalling all returns the bunker's 70, giving 150 in the fleet and none in the
            // bunker.
            Assert.True(user.Run(new RecallAllUnitsFromBunkerCmd()).Success);
            Assert.Equal(150, planet.Fleet.GetUnitCount("Fighter"));
            Assert.Equal(0, planet.BunkerBuilding.Fleet.GetUnitCount("Fighter"));
        }

        [Fact]
        public void RepairTakesUnitsFromTheWarpForMetalAndReturnsThemToTheFleet()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            // The four fighters are put into maintenance directly, as if a flight had sent them to
            // the warp.
            user.Warp.AddUnitsToMaintenance(TestGame.Fighters(4));
            var before = planet.Resources.Metal;
            // Asking to repair 5 of the 4 held fails with TWC_NotEnoughUnitsInWarp.
            Assert.Equal(ErrorCode.TWC_NotEnoughUnitsInWarp, user.Run(new StartUnitsRepairingCmd { Units = TestGame.Fighters(5) }).ErrorCode);

            Assert.True(user.Run(new StartUnitsRepairingCmd { Units = TestGame.Fighters(4) }).Success);
            // Half of the 4 x 30 metal that the ships cost.
            Assert.Equal(before - 60, planet.Resources.Metal, 3);
            // Once repair starts, the units leave the warp.
            Assert.False(user.Warp.HasUnits(TestGame.Fighters(1)));

            // Moving to the repair's stop time fires its timeline; the units reach the fleet only
            // once the completion command is applied.
            timelines.RunUntil(timelines.Running.Single().StopTime);
            Assert.True(user.Run(new ApplyEntityCompletion(ApplicableEntityType.UnitRepair)).Success);
            Assert.Equal(4, planet.Fleet.GetUnitCount("Fighter"));
        }

        [Fact]
        public void ClearingWarpHistoryDropsEventsUpToTheGivenFlight()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // One common slot and the premium slot: every flight from the third on pushes one out.
            for (var flightId = 1; flightId <= 4; flightId++)
                user.Warp.AddUnitsToSlot(TestGame.Fighters(1), flightId);
            // With four flights and room for two, the history holds the events of flights 2 and 3.
            Assert.Equal(new[] { 2, 3 }, user.Warp.HistoryEvents.Select(e => e.ConflictingFlightId));

            // Clearing with LastFlightId 2 drops the events up to flight 2 and keeps flight 3's.
            Assert.True(user.Run(new ClearWarpsHistory { LastFlightId = 2 }).Success);

            Assert.Equal(3, user.Warp.HistoryEvents.Single().ConflictingFlightId);
        }
    
        [Fact]
        public void AWarpBeaconMovesItsUnitsToMaintenanceUpToTheWorkshopCapacityOnce()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // Flight 1 leaves 120 fighters in its warp slot.
            user.Warp.AddUnitsToSlot(TestGame.Fighters(120), 1);
            var before = user.Planets.Planet.Resources.AM;
            var move = new MoveUnitsToMaintenenceCmd { FlightId = 1 };

            Assert.True(user.Run(move).Success);

            // The warp price the beacon shows: 30 metal is worth 7.5 AM, for each of the 120 ships.
            Assert.Equal(before - 900, user.Planets.Planet.Resources.AM, 3);
            // The workshop holds 100; the other 20 are lost.
            Assert.True(user.Warp.HasUnits(TestGame.Fighters(100)));
            Assert.False(user.Warp.HasUnits(TestGame.Fighters(101)));
            // Moving the same beacon a second time fails with TWC_SlotAlreadyUsed.
            Assert.Equal(ErrorCode.TWC_SlotAlreadyUsed, user.Run(move).ErrorCode);
        }

        /// <summary>The partial warp screen closes when a new flight pushes its beacon's units into the locked premium slot.</summary>
        [Fact]
        public void ThePartialWarpScreenClosesWhenItsUnitsArePushedIntoALockedSlot()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // Flight 1's five fighters fill the common slot the cell below shows.
            user.Warp.AddUnitsToSlot(TestGame.Fighters(5), 1);
            var flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            // The controller is made without its constructor, so its listener list, logic context
            // and user provider are filled by hand below.
            var client = GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            typeof(GameClientController).GetField("_listeners", flags).SetValue(client, new List<IGameClientListener>());
            client.LogicContext = new ClientLogicContext(null);
            var provider = new ClientUserProvider();
            // The provider's user lives in a field of its base class, so that field is written by
            // reflection.
            typeof(ClientUserProvider).BaseType.GetField("User", flags).SetValue(provider, user);
            typeof(GameClientController).GetProperty("UserProvider").SetValue(client, provider);
            var cell = new WarpBeaconCellContentViewModel();
            cell.Initialize();
            // The cell watches the first slot's contents, which hold flight 1's units.
            cell.Activate(new WarpBeaconCellContentViewParams(user.Warp.Slots[0].Contents));
            var screen = new WarpPartialScreenViewModel(cell);
            var closed = 0;
            // Counts each time the screen reports that its slot was deactivated.
            screen.SlotDeactivated += () => closed++;
            screen.Activate();

            // A second flight pushes flight 1's units out of the common slot into the locked
            // premium slot.
            user.Warp.AddUnitsToSlot(TestGame.Fighters(1), 2);

            // The cell's slot is no longer usable, and the screen reported this exactly once.
            Assert.False(cell.IsSlotUsable);
            Assert.Equal(1, closed);
            screen.Deactivate();
            cell.Deactivate();
        }
    }
}
