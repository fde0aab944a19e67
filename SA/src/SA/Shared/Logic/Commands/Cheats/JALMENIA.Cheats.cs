/*
 * Defines the concrete cheat commands: filling a planet with preset building levels, technologies
 * and resources, granting a seeded random fleet to the planet and its bunker, setting one building
 * or technology together with its prerequisites, skipping the tutorial, and toggling admin status.
 * All but the tutorial skip derive from the cheat base, so its rights check and CheatUsed flag run
 * before each effect. The tutorial skip reuses FinishTutorialCmd and gets neither.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Common;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Common.BaseTypesUtilities;
using SA.Common.Logs;
using SA.Common.Misc;
using SA.Common.SharedProviders;
using SA.Common.Versioning;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SpecializationType = SA.Shared.Logic.Parameters.GameParameters.BuildingParams.SpecializationType;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.SharedLogic.Commands;
using System.Linq;

namespace SA.Shared.Logic.Commands.Cheats {
	[MessagePackObject]
	public sealed class Cheat_PlanetMediumCmd : Cheat_BasePlanetEmulationCmd {
		public Cheat_PlanetMediumCmd() {
		}

		public override VoidResult Execute(User user) {
			base.Execute(user);
			// Target level per building specialization, handed to the inherited ApplyBuildings;
			// the values are fixed for this preset.
			var buildingsLevels = new Dictionary<SpecializationType, int> {
				{SpecializationType.UnitManufacturer, 9},
				{SpecializationType.CyberPlant, 9},
				{SpecializationType.TechDeveloper, 10},
				{SpecializationType.MCC, 10},
				{SpecializationType.Radar, 12},
				{SpecializationType.Miner, 17},
				{SpecializationType.Storage, 17},
				{SpecializationType.Bunker, 9},
				{SpecializationType.Corporation, 7},
				{SpecializationType.BuildingBooster, 10},
				{SpecializationType.TWC, 10},
			};

			ApplyBuildings(user, buildingsLevels);
			ApplyTechnologies(user, 5e8m);
			ApplyResources(user, 550000, 490000, 1980000, 1000);
			ClearEvents(user);

			return VoidResult.CreateSuccess();
		}
	}

	[MessagePackObject]
	public sealed class Cheat_RecieveRandomFleet : Cheat_EntityBaseCmd
	{
		[MessagePack.Key(0)]
		public int Seed { get; set; }

		public override VoidResult Execute(User user)
		{
			var coreResult = base.Execute(user);
			if (coreResult.Failure) {
				return coreResult;
			}

			var gameParams = GameParams.Instance;

			var combatTypes = gameParams.Units.Where(unit => unit.Category == UnitParams.CategoryType.Combat);
			var civilTypes = gameParams.Units.Where(unit => unit.Category == UnitParams.CategoryType.Civil);

			// All draws come from a generator seeded with Seed, so the result depends on the seed,
			// the order of GameParams.Units, and the draw order per type: planet flip, its count,
			// bunker flip, its count. Reordering any of these changes the fleet produced for a
			// given seed.
			var random = new MonoGameRandom(Seed);

			var units = new List<UnitInfo>();
			var takenFromBunkerUnits = new List<UnitInfo>();

			foreach (var type in combatTypes) {
				// Each type gets two independent draws against 0.5, so it can land in the planet
				// fleet, the bunker list, both, or neither, with counts from random.Next(1, 100).
				if (random.NextFloat() <= 0.5) {
					units.Add(new UnitInfo {
						Id = type.Id,
						Count = random.Next(1, 100)
					});
				}
				if (random.NextFloat() <= 0.5) {
					takenFromBunkerUnits.Add(new UnitInfo {
						Id = type.Id,
						Count = random.Next(1, 100)
					});
				}
			}

			foreach (var type in civilTypes) {
				if (random.NextFloat() <= 0.5) {
					units.Add(new UnitInfo {
						Id = type.Id,
						Count = random.Next(1, 100)
					});
				}
				if (random.NextFloat() <= 0.5) {
					takenFromBunkerUnits.Add(new UnitInfo {
						Id = type.Id,
						Count = random.Next(1, 100)
					});
				}
			}

			// One empty marker owner is shared by both fleets.
			var owner = new CheatRandomFleetUnitOwner();
			var fleet = new Fleet(user.Bonuses, unitOwner: owner);
			fleet.AddUnits(units.SafeCast<IFleetUnit>());

			var bunkerFleet = new Fleet(user.Bonuses, unitOwner: owner);
			bunkerFleet.AddUnits(takenFromBunkerUnits.SafeCast<IFleetUnit>());

			var planet = user.Planets.Planet;

			planet.AddFleet(fleet);

			// Runs after the planet fleet has already been added, and a failure here is returned
			// as it stands.
			var takingError = planet.BunkerBuilding.AddFleet(bunkerFleet, takenFromBunkerUnits.SafeCast<IFleetUnit>());

			if (takingError.Failure) {
				return takingError;
			}

			return ErrorCode.None;
		}
	}

	public sealed class CheatRandomFleetUnitOwner : IUnitOwner { }

	[MessagePackObject]
	public sealed class Cheat_SetEntityCmd : Cheat_EntityBaseCmd {
		public Cheat_SetEntityCmd() {
		}

		public Cheat_SetEntityCmd(string id, int level) {
			Id = id;
			Level = level;
		}

		[Key(0)]
		public string Id { get; set; }

		[Key(1)]
		public int Level { get; set; }

		public override VoidResult Execute(User user) {
			var coreResult = base.Execute(user);
			if (coreResult.Failure) {
				return coreResult;
			}

			var planet = user.Planets.Planet;
			// Prerequisites are set as well, and an unknown id or level leaves the planet
			// unchanged while still reporting success.
			SetEntity(planet, this.Id, this.Level);

			return VoidResult.CreateSuccess();
		}
	}

	[MessagePackObject]
	public sealed class Cheat_SkipTutorialCmd : FinishTutorialCmd { 
		/// <summary>
		/// Pins ExecutionType to LocalFirst, the same value FinishTutorialCmd returns.
		/// </summary>
		[IgnoreMember]
		public override CommandExecutionType ExecutionType => CommandExecutionType.LocalFirst;
	}

	[MessagePackObject]
	public sealed class Cheat_SwitchAdminStatus : Cheat_EntityBaseCmd {
		public Cheat_SwitchAdminStatus(bool makeAdmin) {
			MakeAdmin = makeAdmin;
		}

		public Cheat_SwitchAdminStatus() {
		}

		[MessagePack.Key(0)]
		public bool MakeAdmin { get; set; }

		public override VoidResult Execute(User user) {
			var coreResult = base.Execute(user);
			if (coreResult.Failure) {
				return coreResult;
			}

			// A value is written only when it actually changes, though the base has already marked
			// the user changed when it set CheatUsed.
			if (user.Admin != MakeAdmin) {
				user.Admin = MakeAdmin;
				user.MarkChanged();
			}
			return VoidResult.CreateSuccess();
		}
	}
}
