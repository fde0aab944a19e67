/*
 * Checks three client behaviours around flights: how a report's buff items fill the flight boosts
 * widget, which planet a foreign flight's details show, and whether the flights monitor stops
 * hearing the old user's warnings after a reconnect. Private Unity fields and client singletons
 * are filled by reflection, so the widgets, the monitor and GameClient run without a scene or a
 * server. GameClient.Instance is created without running its constructor and is cleared in
 * finally, because it is static state shared with the other tests of the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.LogicContext;
using Client.LogicContext.Warnings;
using Client.Utilities;
using Client.Wrappers;
using Client.Wrappers.UserState;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Transferable;
using Tests.Shared;
using UI.NScreens;
using UI.NScreens.NMccScreen.Model;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class FlightBoostsTests
    {
        /// <summary>
        /// Writes a private instance field by name; the field must exist on the object's runtime
        /// type, otherwise GetField returns null and the call throws.
        /// </summary>
        private static void Set(object owner, string name, object value) =>
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);

        /// <summary>
        /// A report's buff items (ReportBoostInfo takes each item's BuffType) light the armour, damage, fuel and speed
        /// slots: the widget reads HpBoost, DamageBoost, FuelDiscount and SpeedUpUnits, the types that reach it.
        /// </summary>
        [Fact]
        public void EachBoostTypeLightsItsOwnSlot()
        {
            // Each boost type gets a different grade, so a slot lit by the wrong item would show
            // the wrong background.
            var grades = new[] { (BoostTypes.HpBoost, ItemGrade.Common), (BoostTypes.DamageBoost, ItemGrade.Uncommon),
                (BoostTypes.FuelDiscount, ItemGrade.Rare), (BoostTypes.SpeedUpUnits, ItemGrade.Epic) };
            // Items are keyed by the boost type's name and carry that name as Id, so an EntityInfo
            // with Id "HpBoost" names the HpBoost buff; the new object is not assigned to anything
            // in this test.
            new GameParams { Items = grades.ToDictionary(g => g.Item1.ToString(), g => new ItemParams
                { Id = g.Item1.ToString(), Type = ItemParams.ItemType.Buff, BuffType = g.Item1, ItemGrade = g.Item2 }) };
            var widget = new GameObject("boosts").AddComponent<FlightBoostsWidget>();
            var slots = new Dictionary<string, FlightBoostItem>();
            foreach (var name in new[] { "_armor", "_damage", "_fuel", "_speed" })
            {
                // Each slot needs its active and inactive objects and its background sprite before
                // the widget can switch its state.
                var slot = slots[name] = new GameObject(name).AddComponent<FlightBoostItem>();
                Set(slot, "_activeState", new GameObject("active"));
                Set(slot, "_inactiveState", new GameObject("inactive"));
                Set(slot, "_activeBackground", new GameObject("background").AddComponent<UISprite>());
                Set(widget, name, slot);
            }

            // The infos are passed in reverse order, speed first, so a widget that filled slots by
            // position instead of by boost type would fail.
            widget.Setup(grades.Reverse().Select(g => new ReportBoostInfo(new EntityInfo { Id = g.Item1.ToString() })).Cast<IBoostInfo>());

            foreach (var (name, grade) in new[] { ("_armor", "common"), ("_damage", "uncommon"), ("_fuel", "rare"), ("_speed", "epic") })
            {
                var slot = slots[name];
                Assert.True(((GameObject)typeof(FlightBoostItem).GetField("_activeState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(slot)).activeSelf);
                // The expected sprite name is built from the grade: the Rare fuel item gives
                // "common_item_bg_rare_l".
                Assert.Equal("common_item_bg_" + grade + "_l",
                    ((UISprite)typeof(FlightBoostItem).GetField("_activeBackground", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(slot)).spriteName);
            }
        }

        /// <summary>A foreign flight's details name the planet it flies to, not the one it comes from.</summary>
        [Fact]
        public void AForeignFlightsDetailsNameItsTarget()
        {
            // Distinct source (3,4) and target (5,6) planets let the assertion tell the two apart.
            var info = new FlightPublicInfo { PlanetFrom = new PlanetId(3, 4), PlanetTo = new PlanetId(5, 6), Units = new List<EntityInfo>() };

            Assert.Equal(new PlanetId(5, 6), new FlightPublicInfoDetails(info).TargetPlanetId);
        }

        /// <summary>
        /// A reconnect that brings a new user (FlightsEventsMonitor.Reconnect reloads it) detaches the MCC's monitor from
        /// the old user's warnings, so their late events no longer reach the screen.
        /// </summary>
        [Fact]
        public void AReconnectDetachesTheFlightsMonitorFromTheOldUsersWarnings()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var oldUser = TestGame.CreateUser(timelines);
            var newUser = TestGame.CreateUser(timelines, 2, 12, 12);
            foreach (var user in new[] { oldUser, newUser })
                typeof(User).GetProperty("Context").SetValue(user, new ClientLogicContext(null));
            var users = new ClientUserProvider();
            // The current user lives in ClientBase's non-public User field; writing it is how the
            // test simulates the reconnect bringing a different user.
            var state = typeof(ClientBase).GetField("User", BindingFlags.Instance | BindingFlags.NonPublic);
            state.SetValue(users, oldUser);
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            // Only the listeners list and the user provider are filled, which is all this path
            // uses of the uninitialized controller.
            typeof(GameClientController).GetField("_listeners", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameClient.Instance, new List<IGameClientListener>());
            typeof(GameClientController).GetProperty("UserProvider").SetValue(GameClient.Instance, users);
            try
            {
                var monitor = new FlightsEventsMonitor();
                // Activation happens while the old user is current, so the monitor subscribes to
                // the old user's warnings.
                monitor.Activate();
                state.SetValue(users, newUser);
                monitor.Reconnect();
                var changes = 0;
                // The counter is attached after Reconnect, so it counts only events that arrive
                // once the new user is in place.
                monitor.OnUserFlightsChanged += () => changes++;

                ((Action<User, Flight>)typeof(ClientGlobalMapWarnings).GetField("FlightToTargetStartEvent", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(oldUser.Context.GlobalMapWarnings))(oldUser, null);

                // Zero means the old user's start-flight event no longer reaches the monitor.
                Assert.Equal(0, changes);
            }
            finally
            {
                GameClient.Instance = null;
            }
        }
    }
}
