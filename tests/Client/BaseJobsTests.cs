using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Utilities;
using Client.Wrappers;
using Client.Wrappers.Timelines;
using Core;
using Core.ErrorHandling;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Visual.Labels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QUATELOR.Widgets.Sliders;
using QUATELOR.Notifications;
using QUATELOR.Widgets.WrapContent;
using SA.Common.SharedProviders.Reporter;
using SA.Shared;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Protocol;
using Tests.Shared;
using UI.NScreens.NHyperBunker;
using UI.NScreens.NHyperBunker.Views;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class BaseJobsTests
    {
        /// <summary>
        /// Each command that the base, bunker and warp complex screens send reaches the server as itself, with what it
        /// was given.
        /// </summary>
        [Fact]
        public void TheBaseScreensCommandsCrossTheWireWhole()
        {
            SharedProtocol.Init();
            var units = new List<UnitInfo> { new UnitInfo { Id = "Fighter", Count = 3 } };
            var sent = new ICommand[]
            {
                new StartBuildingProcessCmd { EntityId = "Radar" }, new CancelBuildingProcessCmd { EntityId = "Radar" },
                new InstantBuildingCmd { EntityId = "Radar" }, new StartResearchCmd { EntityId = "Lasers" },
                new CancelResearchCmd { EntityId = "Lasers" }, new InstantResearchCmd { EntityId = "Lasers" },
                new StartUnitProductionCmd { EntityId = "Fighter", Count = 2 }, new CancelUnitProductionCmd { EntityId = "Fighter" },
                new ActivateUnitCmd { EntityId = "Fighter" }, new ApplyEntityCompletion(ApplicableEntityType.UnitRepair),
                new SpeedUpCmd { TimelineProcessId = 7, TypeSpeedUp = "Buildings" },
                new InstantSpeedUpTimelineCommand { TimelineId = 7, BoostableType = BoostableEntityType.Research },
                new ApplyItemCmd { Id = "Metal_Small" }, new BuyAndApplyItemCmd { Id = "Metal_Small" },
                new UpdateBunkerCmd { Id = new PlanetId(14, 0), Add = true, Units = units }, new RecallAllUnitsFromBunkerCmd(),
                new StartUnitsRepairingCmd { Units = units }, new InstantUnitsRepairCmd { Units = units },
                new MoveUnitsToMaintenenceCmd { FlightId = 5 }, new ClearWarpsHistory { LastFlightId = 5 },
            };
            foreach (var command in sent)
            {
                var bytes = new ClientToGameProtocol.ExecuteCommand { Command = command }.MessagePackSerialize();
                var received = bytes.MessagePackDeserialize<ClientToGameProtocol.ExecuteCommand>().Command;
                Assert.IsType(command.GetType(), received);
                Assert.Equal(JsonConvert.SerializeObject(command), JsonConvert.SerializeObject(received));
            }
        }

        /// <summary>
        /// A construction label's free button (LocalModeTimelineViewModel.OnFreeButtonClick) sends the speed-up with the
        /// timeline's own speed-up type, the one that its free check priced (Buildings), not the label's process type.
        /// </summary>
        [Fact]
        public void AConstructionLabelsFreeSpeedUpCarriesItsTimelinesSpeedUpType()
        {
            SharedProtocol.Init();
            TestGame.CreateParams();
            SharedActionsReporter.Instance.Init(new ClientActionsReporter());
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.PremiumModule.AddForFree(100000);
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            var construction = user.Planets.Planet.BuildingsModule.GetConstruction("Mcc");
            MainApplication.Create(null);
            MainApplication.Instance.NotificationSystem = new GameObject().AddComponent<UINotificationSystem>();
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            var localTimelines = new ClientLocalTimelines();
            localTimelines.Init(user, false);
            foreach (var (name, value) in new (string, object)[] { ("HelperBehaviour", GameClientHelperBehaviour.Create()), ("User", user), ("LocalTimelines", localTimelines) })
                typeof(GameClientController).GetProperty(name).SetValue(GameClient.Instance, value);
            var sent = new List<SpeedUpCmd>();
            var commander = new Commander(new ExecuteWire(sent), new GameClientConnectionStatus());
            commander.Open();
            typeof(GameClientController).GetProperty("Commander").SetValue(GameClient.Instance, commander);
            try
            {
                var label = new LocalModeTimelineViewModel();
                label.Setup(new LocalModeTimelineViewParams(new BuildingUIHelper.SpecializationTimelineInfo(
                    "Mcc", null, construction, 0, null, false, BuildingUIHelper.ProcessType.Construction)));
                label.OnFreeButtonClick();
                for (var i = 0; i < 5; i++)
                {
                    EngineLoop.Step();
                    commander.FixedUpdate();
                }

                Assert.Equal(new[] { "Buildings" }, sent.Select(c => c.TypeSpeedUp));
            }
            finally
            {
                localTimelines.Uninit();
                UnityEngine.Object.DestroyImmediate(GameClient.Instance.HelperBehaviour.gameObject);
                GameClient.Instance = null;
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }

        /// <summary>The connection to the game server: it records each speed-up command and accepts it.</summary>
        private sealed class ExecuteWire : TestWire
        {
            private readonly List<SpeedUpCmd> _sent;

            public ExecuteWire(List<SpeedUpCmd> sent) { _sent = sent; }

            public override T Get<T>() => typeof(T) != typeof(Protocol.ExecuteCommand) ? null : new Protocol.ExecuteCommand((data, callback) =>
            {
                if (data.MessagePackDeserialize<ClientToGameProtocol.ExecuteCommand>().Command is SpeedUpCmd speedUp)
                    _sent.Add(speedUp);
                callback(VoidResult.CreateSuccess().MessagePackSerialize());
            }) as T;
        }

        /// <summary>
        /// The base finds a building by its site's name (BuildingVisual.BuildingName is the BuildingVisualType): each
        /// building of the shipped game data, and each one a new planet starts with, must be a site of the base.
        /// </summary>
        [Fact]
        public void EveryShippedBuildingIsASiteOfTheBase()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
                dir = dir.Parent;
            var data = JObject.Parse(File.ReadAllText(Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Params", "GameParams.json")));
            var sites = Enum.GetNames(typeof(BuildingVisualType));

            var buildings = ((JObject)data["Buildings"]).Properties().Select(p => p.Name).ToList();
            Assert.NotEmpty(buildings);
            Assert.All(buildings, id => Assert.Contains(id, sites));
            Assert.All(((JObject)data["FirstPlanetStartBuildings"]).Properties(), p => Assert.Contains(p.Name, buildings));
            Assert.All(data["Technologies"].SelectMany(t => t.First.Children<JProperty>()).SelectMany(l => l.Value["Entities"]),
                e => Assert.Contains((string)e["Id"], buildings));
        }

        /// <summary>
        /// The research tree (TechnologiesScreenModel.ParseTechTree) takes one column per TechNode column and each
        /// card's first level from the game data: a column with no node is a null row that the model dereferences,
        /// and a node whose technology the game data lacks has no level to research.
        /// </summary>
        [Fact]
        public void TheResearchTreeNamesShippedTechnologiesInUnbrokenColumns()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
                dir = dir.Parent;
            var path = Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Params");
            var technologies = ((JObject)JObject.Parse(File.ReadAllText(Path.Combine(path, "GameParams.json")))["Technologies"]).Properties().Select(p => p.Name);
            var nodes = JObject.Parse(File.ReadAllText(Path.Combine(path, "ClientGameParams.json")))["TechNodes"].ToList();

            Assert.NotEmpty(nodes);
            Assert.Equal(Enumerable.Range(1, nodes.Max(n => (int)n["Column"])), nodes.Select(n => (int)n["Column"]).Distinct().OrderBy(c => c));
            Assert.All(nodes.Select(n => (string)n["TechId"]).Where(id => id != "Connector"), id => Assert.Contains(id, technologies));
        }

        /// <summary>
        /// The speed-up screen (NSpeedupContextUseScreen.Setup) lists the speed-ups for any timer (SpeedUpType None) even
        /// when none is held, and offers the smallest item longer than the time left only where no listed item has that
        /// length; the inventory refuses an item of another timer's type (WrongSpeedUpType). So every length that the
        /// screen can pick for a timer under an hour must be met by a shipped speed-up for any timer.
        /// </summary>
        [Fact]
        public void EverySpeedUpLengthHasAnItemForAnyTimer()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
                dir = dir.Parent;
            var items = ((JObject)JObject.Parse(File.ReadAllText(Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Params", "GameParams.json")))["Items"])
                .Properties().Select(p => p.Value).Where(i => (string)i["Type"] == "TimeReduce").ToList();
            var anyTimer = items.Where(i => (string)i["SpeedUpType"] == "None").Select(i => (double)i["Quantity"]).ToList();

            Assert.NotEmpty(anyTimer);
            foreach (var secondsLeft in new[] { 1, 115, 299, 301, 3599 })
                Assert.Contains(items.Select(i => (double)i["Quantity"]).Where(q => q > secondsLeft).Min(), anyTimer);
        }

        /// <summary>
        /// The speed-up screen (NSpeedupContextUseScreen.Setup) sets its list's MaxIndex to the last item and calls Init;
        /// the list (NFixedWrapContent) lays its rows out one padded row apart and tells OnRenderItem which item each
        /// row shows, which hides a row told an index past the list. With per-row paddings each row must still get its
        /// own item, the fourth row the fourth item.
        /// </summary>
        [Fact]
        public void TheSpeedUpListsPaddedRowsShowTheirOwnItems()
        {
            var scroll = new GameObject("_scrollView");
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            var list = new GameObject("_listWrapper");
            list.transform.SetParent(scroll.transform);
            list.AddComponent<UIWidget>();
            var wrapper = list.AddComponent<NFixedWrapContent>();
            wrapper.cullContent = false;
            wrapper.PaddingItemTop = 10;
            wrapper.PaddingItemBot = 10;
            for (var i = 0; i < 4; i++)
                new GameObject("row" + i).transform.SetParent(list.transform);
            var shown = new Dictionary<string, int>();
            wrapper.onInitializeItem += (go, wrapIndex, realIndex) => shown[go.name] = realIndex;

            wrapper.MaxIndex = 3;
            wrapper.Init();

            Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, 4).Select(i => shown["row" + i]));
            UnityEngine.Object.DestroyImmediate(scroll);
        }

        /// <summary>
        /// A count typed into the bunker's selection panel (UnitsSelectionPanelView.OnInputChange) moves its percent
        /// slider to the nearest percent, from which the panel takes the count back: 98 of 99 units stays 98.
        /// </summary>
        [Fact]
        public void ACountTypedIntoTheBunkerPanelKeepsItsCount()
        {
            var view = new GameObject("panel").AddComponent<UnitsSelectionPanelView>();
            var slider = new GameObject("slider").AddComponent<UISlider>().gameObject.AddComponent<NSliderWrapper>();
            slider.ConfigureSlider(1, 100, 100);
            var input = new GameObject("input").AddComponent<UIInput>();
            input.value = "98";
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (var (name, value) in new (string, object)[] { ("_slider", slider), ("_labelInput", input),
                ("_unit", new UnitSharedData(new Fleet.Unit(new UnitParams { Id = "Fighter" }, 99))) })
                typeof(UnitsSelectionPanelView).GetField(name, flags).SetValue(view, value);

            typeof(UnitsSelectionPanelView).GetMethod("OnInputChange", flags).Invoke(view, null);

            Assert.Equal(98, Math.Round(slider.CurrentValue * 99 * 0.01f));
        }

        /// <summary>
        /// While a built spaceport is being upgraded, a change elsewhere on the base (BuildingUILabel.OnAnyLocalMapChange)
        /// keeps its label on the construction instead of the spaceport's idle production state.
        /// </summary>
        [Fact]
        public void AnUpgradingBuildingsLabelKeepsTheConstructionOnAMapChange()
        {
            var gameParams = TestGame.CreateParams();
            gameParams.Buildings["Spaceport"] = Enumerable.Range(1, 2).ToDictionary(level => level, level => new BuildingParams
            {
                Id = "Spaceport", Level = level, Time = 30, PrefabName = "Spaceport", Resources = new SA.Shared.Logic.Storable.UserLogic.Resources { Metal = 100 },
                Entities = new PrerequisitesParams.Entity[0], Specialization = BuildingParams.SpecializationType.UnitManufacturer,
                BuildingBoosts = new Dictionary<BoostTypes, object> { [BoostTypes.ShipUnitProductionLimit] = 10L },
            });
            gameParams.FirstPlanetStartBuildings["Spaceport"] = 1;
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Spaceport" }).Success);
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            var planets = new ClientPlanetProvider();
            planets.Init(user, false);
            foreach (var (name, value) in new (string, object)[] { ("User", user), ("PlanetProvider", planets) })
                typeof(GameClientController).GetProperty(name).SetValue(GameClient.Instance, value);
            try
            {
                var holder = new GameObject("label");
                holder.SetActive(false);
                var label = holder.AddComponent<BuildingUILabel>();
                var indicator = new GameObject("indicator");
                indicator.AddComponent<ViewStateControllerBuildingLabel>();
                var adapter = indicator.AddComponent<BuildingUILabelViewStateControllerAdapter>();
                var visual = new GameObject("Spaceport").AddComponent<BuildingVisual>();
                visual.BuildingEnum = BuildingVisualType.Spaceport;
                var flags = BindingFlags.Instance | BindingFlags.NonPublic;
                foreach (var (name, value) in new (string, object)[] { ("_containerIndicator", indicator), ("_buildingExists", true),
                    ("_buildingSpecialization", BuildingParams.SpecializationType.UnitManufacturer) })
                    typeof(BuildingUILabel).GetField(name, flags).SetValue(label, value);
                typeof(BuildingUILabel).GetProperty("BuildingVisual", flags).SetValue(label, visual);

                typeof(BuildingUILabel).GetMethod("OnAnyLocalMapChange", flags).Invoke(label, null);

                Assert.Equal("Upgrade", typeof(BuildingUILabelViewStateControllerAdapter).GetField("_previousProcessType", flags).GetValue(adapter)?.ToString());
            }
            finally
            {
                GameClient.Instance = null;
            }
        }
    }
}
