using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Helpers;
using Newtonsoft.Json.Linq;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using Tests.Shared;
using UI.NWidgets.ShipRenderedCard;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class ShipyardDefenceTests
    {
        /// <summary>
        /// The shipyard's defence room (UserPlanetHelper.GetDefenseVolumeLimit) is the limit that the cyber plant sets
        /// and that the shared logic checks: the client offers exactly what the shared logic then accepts.
        /// </summary>
        [Fact]
        public void TheShipyardOffersTheDefenceRoomThatTheSharedLogicAccepts()
        {
            var gameParams = TestGame.CreateParams();
            gameParams.Buildings["CyberPlant"] = Enumerable.Range(1, 3).ToDictionary(level => level, level => new BuildingParams
            {
                Id = "CyberPlant", Level = level, Time = 30, PrefabName = "CyberPlant", Resources = new Resources(),
                Entities = new PrerequisitesParams.Entity[0], Specialization = BuildingParams.SpecializationType.CyberPlant,
                BuildingBoosts = new Dictionary<BoostTypes, object> { [BoostTypes.DefenseUnitProductionLimit] = 10L, [BoostTypes.DefenseUnitsLimit] = 3L },
            });
            gameParams.FirstPlanetStartBuildings["CyberPlant"] = 1;
            gameParams.Units.Add(new UnitParams
            {
                Id = "Tower", Level = 1, Time = 5, PrefabName = "Tower", Resources = new Resources { Metal = 10 },
                Entities = new[] { new PrerequisitesParams.Entity { Id = "CyberPlant", Level = 1 } },
                Category = UnitParams.CategoryType.Defense, Units = 1, Hp = 100, Damage = 10, RapidFires = new UnitParams.RapidFire[0],
            });
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;

            Assert.Equal(3, UserPlanetHelper.GetDefenseVolumeLimit(planet));
            Assert.True(user.Run(new ActivateUnitCmd { EntityId = "Tower" }).Success);
            Assert.Equal(ErrorCode.Unit_TooMuch, planet.UnitProductionBuildings.CanStartUnitProduction("Tower", 4).ErrorCode);
            Assert.True(user.Run(new StartUnitProductionCmd { EntityId = "Tower", Count = 3 }).Success);
            Assert.Equal(3, UserPlanetHelper.GetCurrentDefenseVolume(planet));
        }

        /// <summary>
        /// The shipyard shows each unit of its tab on a rendered card, whose provider knows a size for each unit id and
        /// throws on any other: every unit of the shipped game data must have one.
        /// </summary>
        [Fact]
        public void EveryShippedUnitHasARenderedCard()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
                dir = dir.Parent;
            var units = JObject.Parse(File.ReadAllText(Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Params", "GameParams.json")))["Units"]
                .Select(u => new UnitParams { Id = (string)u["Id"], PrefabName = (string)u["PrefabName"] }).ToList();
            new GameParams { Units = units };

            Assert.NotEmpty(units);
            foreach (var unit in units)
            {
                var provider = new ShipRenderedCardProvider();
                provider.Setup(unit.Id);
                Assert.Equal(unit.PrefabName + "_rt", provider.RtPrefabName);
                Assert.True(provider.Size > 0);
            }
        }
    }
}
