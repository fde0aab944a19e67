/*
 * Tests the map popup's rally offer, the rally rules and the espionage monitor on a client built
 * without a login. Client makes a test user with two planets owned by user ids 2 and 3, optionally
 * joins it to corporation 7 through a notice report, and installs it in an unconstructed
 * GameClientController held in the static GameClient.Instance. Menu builds a five-button popup
 * menu by filling its private fields through Set. Each test that calls Client sets
 * GameClient.Instance back to null in its finally block, so the next test starts with no client.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Wrappers;
using QUATELOR.Localization;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using Tests.Shared;
using UI.NScreens;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which these tests need because they
    /// write the static GameClient.Instance and use the RallyProvider singleton.
    /// </summary>
    [Collection("Shared logic")]
    public class RallyTests
    {
        /// <summary>
        /// Two separate planets; Client places them owned by user ids 2 and 3, so the rally test
        /// can open a rally on one and then try the other.
        /// </summary>
        private static readonly PlanetId Target = new PlanetId(20, 10);
        private static readonly PlanetId OtherTarget = new PlanetId(22, 12);

        /// <summary>
        /// Sets a field or property by name, public or not, in the first class that declares it,
        /// searching from the object's runtime type up through its base types; within one class a
        /// field wins over a property of the same name.
        /// </summary>
        private static void Set(object owner, string name, object value)
        {
            for (var t = owner.GetType(); t != null; t = t.BaseType)
            {
                // DeclaredOnly with this walk is what reaches private members declared in base
                // classes, which a lookup on the derived type alone does not return.
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                if (t.GetField(name, flags) is FieldInfo field) { field.SetValue(owner, value); return; }
                if (t.GetProperty(name, flags) is PropertyInfo property) { property.SetValue(owner, value); return; }
            }
            // Reached only when no class in the chain declares the name, so a renamed member fails
            // the test here instead of being left unset.
            throw new ArgumentException(name);
        }

        /// <summary>The game client as the login leaves it for the map: its user, the user's galaxy and reports.</summary>
        private static User Client(TestTimelines timelines, bool member)
        {
            TestGame.CreateParams();
            var user = TestGame.CreateUser(timelines);
            ((UserGalaxy)user.Galaxy).AddPlanet(new GalaxyPlanet(Target) { UserId = 2, MccLevel = 1 }.ToPlanetDynamicInfo(), false);
            ((UserGalaxy)user.Galaxy).AddPlanet(new GalaxyPlanet(OtherTarget) { UserId = 3, MccLevel = 1 }.ToPlanetDynamicInfo(), false);
            // Applying the joined report through the notice handler makes the user a corporation
            // member with rank Member, the state the rally button depends on.
            if (member)
                new CorporationNoticeHandler(user).Apply(new CorporationJoinedReport(
                    new MemberCorporationInfo { CorporationId = 7, Name = "Seven", Tag = "SVN", LeaderId = 99 },
                    new CorporationMemberInfo { UserId = user.Id, Rank = CorporationRank.Member, TimeJoined = DateTime.UtcNow }));
            // GetUninitializedObject runs no constructor or field initializer, so the controller
            // holds only the three members set below and everything else stays at its default.
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            Set(GameClient.Instance, "User", user);
            Set(GameClient.Instance, "UserGalaxy", (UserGalaxy)user.Galaxy);
            Set(GameClient.Instance, "ReportStore", new ClientReportStore());
            return user;
        }

        /// <summary>The map popup's menu as its prefab holds it: five action buttons, each with its icon, label and signs.</summary>
        private static MapObjectPopupContextMenuButton[] Menu(out MapObjectPopupContextMenuMenu menu)
        {
            var buttons = new MapObjectPopupContextMenuButton[5];
            var root = new GameObject("menu");
            menu = root.AddComponent<MapObjectPopupContextMenuMenu>();
            for (var i = 0; i < buttons.Length; i++)
            {
                var item = new GameObject("mapObjectButtons" + i);
                // Each item starts inactive, so an item found active after Setup is one the menu
                // chose to show; the first test reads item 4 this way.
                item.SetActive(false);
                var label = new GameObject("label").AddComponent<QUATELORLabelLocale>();
                var button = item.AddComponent<NLocalizedButton>();
                button.ButtonName = label;
                buttons[i] = item.AddComponent<MapObjectPopupContextMenuButton>();
                // These private references stand in for what the prefab links to each button.
                Set(buttons[i], "_viewStateController", item.AddComponent<ViewStateControllerMapObjectPopupButton>());
                Set(buttons[i], "_iconSprite", new GameObject("icon").AddComponent<UISprite>());
                Set(buttons[i], "_button", button);
                Set(buttons[i], "_costLabel", new GameObject("cost").AddComponent<UILabel>());
                Set(buttons[i], "_lockSign", new GameObject("lock"));
                Set(buttons[i], "_reportSign", new GameObject("report"));
            }
            Set(menu, "_mapObjectButtons", buttons);
            menu.Init(null);
            return buttons;
        }

        /// <summary>
        /// A corporation member's popup on another player's planet offers the rally (the button that runs
        /// OnRallyPressed), beside spy and attack; a player outside a corporation gets no rally button.
        /// </summary>
        [Fact]
        public void OnlyACorporationMembersPopupOnAnotherPlayersPlanetOffersTheRally()
        {
            using var timelines = new TestTimelines();
            try
            {
                // Both cases share one timelines object, but each builds a fresh user, client and
                // menu, so the member run leaves nothing behind for the non-member run.
                foreach (var member in new[] { true, false })
                {
                    var user = Client(timelines, member);
                    var buttons = Menu(out var menu);

                    var planet = (GalaxyPlanet)user.Galaxy.GetEntity(Target);
                    global::Client.Helpers.EntityCategorizer.DetermineCategoryStatic(planet);
                    menu.Setup(planet);

                    Assert.Equal("common_icon_Attack_space", ((UISprite)typeof(MapObjectPopupContextMenuButton)
                        .GetField("_iconSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(buttons[3])).spriteName);
                    // Button 4 is the rally slot: active exactly when the user is a member, while
                    // button 3 shows the attack icon in both cases.
                    Assert.Equal(member, buttons[4].gameObject.activeSelf);
                    if (member)
                        Assert.Equal("common_icon_FlightFleets_rally_M", ((UISprite)typeof(MapObjectPopupContextMenuButton)
                            .GetField("_iconSprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(buttons[4])).spriteName);
                }
            }
            finally
            {
                GameClient.Instance = null;
            }
        }

        /// <summary>
        /// A rally started on a planet is the client's one rally: the corporation screen counts it and the list
        /// finds it by its target; opening a rally on another planet cancels the first (CanJoinRally with
        /// cancelExisting) and drops the commander's chosen fleet.
        /// </summary>
        [Fact]
        public void ARallyOnAnotherPlanetCancelsTheOpenOne()
        {
            using var timelines = new TestTimelines();
            try
            {
                var user = Client(timelines, true);
                var first = (GalaxyPlanet)user.Galaxy.GetEntity(Target);
                var second = (GalaxyPlanet)user.Galaxy.GetEntity(OtherTarget);
                var commander = RallyProvider.Instance.CurrentUser;
                // RallyProvider is a singleton, so rallies left open by an earlier test are
                // cancelled first; otherwise RallyCount would not start at zero.
                foreach (var open in RallyProvider.Instance.GetRallies(JointMissionType.Rally).ToArray())
                    RallyHelper.CancelRally(open);

                Assert.True(RallyHelper.CanJoinRally(first, true));
                var rally = RallyHelper.CreateRally(first);
                // The rally's TotalPower below reads 120, the third argument here, with the
                // commander in its first slot.
                commander.SetFleet(TestGame.Fighters(3), 10, 120);
                commander.SetState(RallyUserState.Ready);

                Assert.Equal(1, RallyHelper.RallyCount);
                Assert.Same(rally, RallyHelper.GetRally(first));
                Assert.Same(commander, rally.Ally.Slots[0].User);
                Assert.Equal(120, rally.Ally.TotalPower);
                // Without cancelExisting, joining is allowed only on the planet whose rally is
                // already open.
                Assert.True(RallyHelper.CanJoinRally(first, false));
                Assert.False(RallyHelper.CanJoinRally(second, false));

                // This call does the cancelling: with cancelExisting true it closes the first
                // rally, which the next four asserts check, down to the commander losing its fleet
                // and returning to NoInfo.
                Assert.True(RallyHelper.CanJoinRally(second, true));

                Assert.Equal(0, RallyHelper.RallyCount);
                Assert.Null(RallyHelper.GetRally(first));
                Assert.False(commander.HasFleet);
                Assert.Equal(RallyUserState.NoInfo, commander.State);
            }
            finally
            {
                GameClient.Instance = null;
            }
        }

        /// <summary>A flight launched while the rally panel's spy flight is under way leaves the spying on.</summary>
        [Fact]
        public void AnotherFlightLaunchedWhileSpyingLeavesTheSpyingOn()
        {
            var monitor = new EspionageMonitor();
            // The monitor starts as if its spy flight were under way; no _target is set, and the
            // flight below goes to OtherTarget.
            Set(monitor, "SpyingInProgress", true);

            // OnFlightCreated is private, so the test calls it directly as a new flight would,
            // passing a public flight info that carries only its destination.
            typeof(EspionageMonitor).GetMethod("OnFlightCreated", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(monitor, new object[] { new SA.Shared.Logic.Transferable.FlightPublicInfo { PlanetTo = OtherTarget } });

            Assert.True(monitor.SpyingInProgress);
        }

        /// <summary>The rally panel's own spy flight to its target, on its way out, counts as spying in progress.</summary>
        [Fact]
        public void AnOutgoingSpyFlightToTheTargetIsSpyingInProgress()
        {
            using var timelines = new TestTimelines();
            try
            {
                var user = Client(timelines, true);
                var monitor = new EspionageMonitor();
                Set(monitor, "_target", user.Galaxy.GetEntity(Target));

                // The flight leaves the user's home planet for the watched planet, on an espionage
                // mission with ToTarget status.
                typeof(EspionageMonitor).GetMethod("OnFlightCreated", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(monitor, new object[] { new SpyFlight { HomePlanetId = user.HomePlanetId, TargetPlanetId = Target } });

                Assert.True(monitor.SpyingInProgress);
            }
            finally
            {
                GameClient.Instance = null;
            }
        }

        /// <summary>
        /// A minimal IFlight: one unit on a real espionage flight to its target, with start and end
        /// times read from the clock at each access, and a ToInfo that returns null.
        /// </summary>
        private sealed class SpyFlight : IFlight
        {
            public int Id => 1;
            public DateTime TimeFlightStarted => DateTime.UtcNow;
            public DateTime TimeFlightEnded => DateTime.UtcNow.AddMinutes(1);
            public PlanetId HomePlanetId { get; set; }
            public PlanetId TargetPlanetId { get; set; }
            public FlightStatusType Status => FlightStatusType.ToTarget;
            public bool Fake => false;
            public int UnitsCount => 1;
            public FlightMissionType Mission => FlightMissionType.GeneralEspionage;
            public SA.Shared.Logic.Storable.UserLogic.FlightInfoBase ToInfo() => null;
        }
    }
}
