/*
 * Gives cheat commands a shared base that gates them, flags the user, and forces buildings and
 * technologies to a target level on a planet. Execute checks rights and environment, then sets
 * CheatUsed and marks the user changed before any derived effect runs. SetEntity looks the target
 * up in GameParams and walks its missing prerequisites depth-first with a stack. It collects every
 * building or technology that must exist, keeping the highest level asked for each id. It then
 * sets each one, finishing any matching construction or research already running, and starts and
 * completes a new one only while the current level is below the target.
 */
using System;
using System.Collections.Generic;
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
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Common.BaseTypesUtilities;

namespace SA.Shared.Logic.Commands.Cheats.Common {
	public abstract class Cheat_PlanetBaseCmd : Cheat_EntityBaseCmd {
		/// <summary>
		/// Keys 0 to 3 are taken by these coefficients, so keyed members of derived types need
		/// other indexes; each defaults to 1 when not set.
		/// </summary>
		[MessagePack.Key(0)]
		public double BuildingsLevelsCoefficient = 1;

		[MessagePack.Key(1)]
		public double TechsLevelsCoefficient = 1;

		[MessagePack.Key(2)]
		public double ResourcesCoefficient = 1;

		[MessagePack.Key(3)]
		public double PremiumCoefficient = 1;
	}

	public abstract class Cheat_EntityBaseCmd : RemoteFirstCommand {
		public override VoidResult Execute(User user) {
			// Cheats are refused only when both hold: the user lacks UseCheats and the environment
			// is Prod, so outside Prod every user passes. Refusal throws instead of returning a
			// failed result.
			if (!user.Rights.HasFlag(UserRights.UseCheats)
				&& GameParams.Instance.Environment == EnvironmentType.Prod) {
				throw new SharedException(ErrorCode.UnableToUseCheats);
			}

			user.CheatUsed = true;
			user.MarkChanged();
			return base.Execute(user);
		}

		private IEnumerable<PrerequisitesParams> GetEntitiesToSet(UserPlanet planet, PrerequisitesParams entityToSet) {
			var result = new Dictionary<string, PrerequisitesParams> { { entityToSet.Id, entityToSet } };
			var stack = new Stack<PrerequisitesParams>();
			stack.Push(entityToSet);

			while (stack.Count > 0) {
				var tempEntity = stack.Pop();
				// Prerequisites are always looked up for the level 1 params of an entity, so a
				// target at level 5 contributes what GameParams lists for its level 1.
				if (tempEntity.Level > 1) {
					tempEntity = GameParams.Instance.GetEntity(tempEntity.Id, 1);
				}
				var missingPrerequisites = planet.GetMissingEntityPrerequisites(tempEntity);
				foreach (var prerequisite in missingPrerequisites) {
					if (prerequisite == null) continue;
					PrerequisitesParams entityWithGreatestLevel;
					result.TryGetValue(prerequisite.Id, out entityWithGreatestLevel);
					// A new id is recorded and pushed so its own prerequisites get walked. A known
					// id is only raised to the higher level and is not pushed again, so each id is
					// walked at most once, even when prerequisites form a cycle.
					if (entityWithGreatestLevel == null) {
						result[prerequisite.Id] = prerequisite;
						stack.Push(prerequisite);
					}
					else if (entityWithGreatestLevel.Level < prerequisite.Level) {
						result[prerequisite.Id] = prerequisite;
					}
				}
			}

			return result.Values;
		}

		protected void SetEntity(UserPlanet planet, string id, int level) {
			if (planet == null) throw new ArgumentNullException("planet");

			var entity = GameParams.Instance.GetEntity(id, level);
			if (entity == null) {
				return;
			}

			SetEntity(planet, entity);
		}

		protected void SetEntity(UserPlanet planet, PrerequisitesParams entityToSet) {
			var setEntitiesPrerequisites = GetEntitiesToSet(planet, entityToSet);

			foreach (var prerequisitesParams in setEntitiesPrerequisites) {
				switch (prerequisitesParams.Class) {
					case EntityParams.EntityType.Building:
						SetBuilding(planet, prerequisitesParams.Id, prerequisitesParams.Level);
						break;
					case EntityParams.EntityType.Technology:
						SetTechnology(planet, prerequisitesParams.Id, prerequisitesParams.Level);
						break;
					default:
						// Any class other than Building or Technology aborts the loop, possibly
						// after earlier entries have already been set.
						throw new Exception("Invalid entity class - " + prerequisitesParams.Class);
				}
			}
		}

		protected static void AddUnit(UserPlanet planet, string unitId, int count) {
			var unitParams = GameParams.Instance.GetUnitParams(unitId);
			// Unknown unit ids throw, while known ones are completed at once by the planet's
			// production buildings.
			if (unitParams == null) {
				throw new Exception(unitId + " not found.");
			}

			planet.UnitProductionBuildings.InstantCompleteUnitProduction(unitParams, count);
		}

		static void SetBuilding(UserPlanet planet, string buildingId, int level) {
			var buildingsModule = planet.BuildingsModule;

			var buildingParams = GameParams.Instance.GetBuilding(buildingId, level);
			if (buildingParams == null) {
				SharedLogs.Instance.LogError("Null building params for " + buildingId + " on level " + level);
				return;
			}

			var construction = buildingsModule.GetConstruction(buildingId);
			// A construction already running is completed first when it targets no more than the
			// requested level. For example, with level 5 requested, a build to level 3 is
			// completed, while a build to level 6 is left running; the level check below then sees
			// the result.
			TryCompleteExistingActionEntity(construction, level);

			int currentLevel = buildingsModule.GetBuildingLevel(buildingId);
			if (currentLevel >= level) return;

			var ownerCancellationItem = buildingsModule.CreateConstruction(buildingParams);
			ownerCancellationItem.InstantComplete();
		}

		static void SetTechnology(UserPlanet planet, string technologyId, int level) {
			var user = planet.User;
			var techParams = GameParams.Instance.GetTechnology(technologyId, level);
			if (techParams == null) {
				SharedLogs.Instance.LogError("Null tech params for " + technologyId + " on level " + level);
				return;
			}

			var research = user.Technologies.GetResearch(technologyId);
			TryCompleteExistingActionEntity(research, level);

			int currentLevel = user.Technologies.GetTechnologyLevel(technologyId);
			if (currentLevel >= level) return;

			user.Technologies.InstantResearch(techParams, true);
		}

		static void TryCompleteExistingActionEntity(ActionEntity actionEntity, int requiredLevel) {
			if (actionEntity != null && actionEntity.Level <= requiredLevel) {
				actionEntity.InstantComplete();
			}
		}
	}
}
