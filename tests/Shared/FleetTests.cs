/*
 * Covers a test user's fleet and map commands: attacking and recalling, spying, teleporting the
 * base, buying bookmark and fleet preset slots, and joining a rally. Each test builds fresh
 * parameters and a user inside a TestTimelines scope, then adds fighters or premium as needed. It
 * runs commands through user.Run and reads error codes, unit counts, balances and flights
 * afterwards. AddEnemyPlanet puts an enemy planet with a known MCC level on the user's galaxy map
 * as the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Notices;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class FleetTests
    {
        /// <summary>
        /// Adds a planet at (20, 10), owned by user 2, with MCC level 2 to the user's galaxy; the
        /// spy cost test depends on that level.
        /// </summary>
        private static GalaxyPlanet AddEnemyPlanet(User user)
        {
            var target = new GalaxyPlanet(new PlanetId(20, 10)) { UserId = 2, MccLevel = 2 };
            ((UserGalaxy)user.Galaxy).AddPlanet(target.ToPlanetDynamicInfo(), false);
            // The galaxy's own entity is returned, so shield changes made on it are the ones the
            // commands see.
            return (GalaxyPlanet)user.Galaxy.GetEntity(target.Id);
        }

        [Fact]
        public void AttackTakesTheShipsOffThePlanetAndRecallBringsThemHome()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            planet.Fleet.AddUnits(TestGame.Fighters(10));
            var target = AddEnemyPlanet(user);
            // The command is built once and run twice, first against a shield and then without
            // one.
            var attack = new SendFleetFlightCmd { Units = TestGame.Fighters(4), TargetPlanet = target.Id, Mission = FlightMissionType.Attack, Resources = new Resources(), TimeStart = SharedTime.Instance.Now };
            // A bought shield ending an hour from now makes the attack fail with
            // Flight_TargetIsUnderShield.
            target.ShieldType = PlanetShieldType.Bought;
            target.ShieldDisableUTC = SharedTime.Instance.Now.AddHours(1);
            Assert.Equal(ErrorCode.Flight_TargetIsUnderShield, user.Run(attack).ErrorCode);

            target.ShieldType = PlanetShieldType.None;
            Assert.True(user.Run(attack).Success);
            // After the attack goes through, 4 of the 10 fighters are gone, so 6 remain; the
            // shielded attempt took none.
            Assert.Equal(6, planet.Fleet.GetUnitCount("Fighter"));
            var flight = user.Flights.FleetFlights.Single();
            Assert.Equal(FlightStatusType.ToTarget, flight.Status);

            // The recall turns the flight from ToTarget to ToHome.
            Assert.True(user.Run(new CancelFlightCmd { FlightId = flight.Id }).Success);
            Assert.Equal(FlightStatusType.ToHome, flight.Status);
            // Running the timelines to the latest stop time brings the fleet home, back to 10
            // fighters.
            timelines.RunUntil(timelines.Running.Max(t => t.StopTime));
            Assert.Equal(10, planet.Fleet.GetUnitCount("Fighter"));
        }
    
        [Fact]
        public void SpyingCostsAntimatterByTheTargetsLevelAndOneProbeATarget()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var target = AddEnemyPlanet(user);
            var before = user.Planets.Planet.Resources.AM;
            var spy = new SendPlainFlightCmd { TargetPlanet = target.Id, Mission = FlightMissionType.GeneralEspionage, StartTime = SharedTime.Instance.Now };

            Assert.True(user.Run(spy).Success);

            // 2 ^ 2 x 10
            Assert.Equal(before - 40, user.Planets.Planet.Resources.AM, 3);
            // Exactly one flight exists, aimed at the target's id.
            Assert.Equal(target.Id, user.Flights.Flights.Single().TargetPlanetId);
            // A second spy at the same target is refused with Flight_SpyLimitReached while the
            // first probe is out.
            Assert.Equal(ErrorCode.Flight_SpyLimitReached, user.Run(spy).ErrorCode);
        }
    
        [Fact]
        public void ATeleportMovesTheBaseAndUsesUpTheTeleportItem()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // One Teleport item is added, so using it leaves FindItem with nothing to return.
            user.Inventory.AddItem("Teleport", 1);
            var target = new PlanetId { X = 12, Y = -3 };

            // The notice is applied directly through GalaxyNoticeHandler without running a
            // command.
            new GalaxyNoticeHandler(user).Apply(new BaseTeleportedNotice { NewLocation = target });

            Assert.Equal(target, user.Planets.Planet.Id);
            Assert.Null(user.Inventory.FindItem("Teleport"));
        }

        [Fact]
        public void BookmarksFillOnlyBoughtSlotsAndEachSlotCostsMoreThanTheLast()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var second = new ChangeBookmarkSlotCmd { Slot = new BookmarkSlotInfo { Id = 2, PlanetId = new PlanetId(20, 10), Comment = "enemy" } };
            // Slot 2 does not exist yet, so the change fails with NoBookmarkSlot; buying a slot
            // with no premium fails with Premium_NotEnough.
            Assert.Equal(ErrorCode.NoBookmarkSlot, user.Run(second).ErrorCode);
            Assert.Equal(ErrorCode.Premium_NotEnough, user.Run(new BuyBookmarkSlotCmd()).ErrorCode);

            // Exactly 10 premium buys the slot: the balance ends at 0 and the next slot is priced
            // at 20.
            user.PremiumModule.AddForFree(10);
            Assert.True(user.Run(new BuyBookmarkSlotCmd()).Success);
            // The same change command now succeeds and stores the comment on slot 2.
            Assert.True(user.Run(second).Success);

            Assert.Equal(0u, user.PremiumModule.Total);
            Assert.Equal(20u, user.Bookmarks.NewSlotPrice());
            Assert.Equal("enemy", user.Bookmarks.Slots.Single(s => s.Id == 2).Comment);
        }

        [Fact]
        public void FleetPresetsAreBoughtForPremiumAndAChangeReplacesTheSlotsUnits()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var change = new ChangeFleetPresetSlotCmd { SlotId = 2, Units = new[] { new UnitPresetInfo { Id = "Fighter", Count = 5 } } };
            // Slot 2 has to be bought before it can be changed.
            Assert.Equal(ErrorCode.NoPresetSlot, user.Run(change).ErrorCode);

            // 15 premium buys one preset slot, and the balance ends at 0.
            user.PremiumModule.AddForFree(15);
            Assert.True(user.Run(new BuyFleetPresetSlotCmd()).Success);
            Assert.True(user.Run(change).Success);
            // The second change replaces slot 2's units entirely, leaving only the Cruiser entry.
            change.Units = new[] { new UnitPresetInfo { Id = "Cruiser", Count = 1 } };
            Assert.True(user.Run(change).Success);

            Assert.Equal(0u, user.PremiumModule.Total);
            Assert.Equal(new Dictionary<string, uint> { ["Cruiser"] = 1 }, user.FleetPresets.Slots.Single(s => s.Id == 2).UnitPresets);
        }
    
        [Fact]
        public void JoiningARallyTakesTheShipsForTheRallyFleet()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Planets.Planet.Fleet.AddUnits(TestGame.Fighters(10));
            var join = new JoinRallyCmd { Units = TestGame.Fighters(4) };
            // Without a RallyId the join is refused with ParameterNotProvided.
            Assert.Equal(ErrorCode.ParameterNotProvided, user.Run(join).ErrorCode);

            join.RallyId = Guid.NewGuid();
            Assert.True(user.Run(join).Success);
            // ExecuteWithData returns the rally fleet as data; after both calls the rally fleet
            // holds 4 fighters and the planet 6.
            var fleet = join.ExecuteWithData(user);

            Assert.True(fleet.Success);
            Assert.Equal(4, fleet.Data.Fleet.GetUnitCount("Fighter"));
            Assert.Equal(6, user.Planets.Planet.Fleet.GetUnitCount("Fighter"));
        }
    }
}
