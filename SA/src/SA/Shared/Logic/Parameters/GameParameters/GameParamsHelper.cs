/*
 * Builds lookup tables over game parameters. One set indexes shop items by the building
 * requirement that unlocks them. The other maps each building, technology or unit to the entities
 * that list it as a prerequisite at that exact level. The item tables are filled once in the
 * constructor and then read per user, using the level of the user's MCC building to pick the
 * highest requirement level reached. The prerequisite map is built lazily by GetListOfSubsequents,
 * which first calls InitPrerequisites, and it stays cached in _subsequents until a caller forces a
 * rebuild.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using SA.Common;
	using Logic.Modules.UserLogic;
	using Modules.UserLogic.UserPlanetLogic.Buildings;
	using Storable.UserLogic;
	using Type = Storable.UserLogic.Resources.Type;

	public class GameParamsHelper
	{
		/// <summary>
		/// Items grouped by requirement id and level, skipping items with no RequirementId; each
		/// list keeps the order of gameParams.Items.Values.
		/// </summary>
		private readonly Dictionary<PrerequisitesParams.Entity, List<ItemParams>> _itemsByRequirements;
		/// <summary>
		/// Holds only requirements whose item list has at least one Metal, one Polymer and one AM
		/// item.
		/// </summary>
		private readonly Dictionary<PrerequisitesParams.Entity, Dictionary<Type, ItemParams>> _cheapestResourceItemsByReq;

		/// <summary>
		/// Flattened list of every building level, technology level and unit, replaced on each
		/// InitPrerequisites call.
		/// </summary>
		private List<PrerequisitesParams> _prerequisiteParams;

		/// <summary>
		/// Key is requirement
		/// </summary>
		private Dictionary<EntityParams, List<EntityParams>> _subsequents;

		/// <summary>
		/// Key is tech id
		/// </summary>
		private Dictionary<string, UnitParams> _unitsByTechIds;

		public GameParamsHelper(GameParams gameParams)
		{
			_itemsByRequirements = new Dictionary<PrerequisitesParams.Entity, List<ItemParams>>(10);
			_cheapestResourceItemsByReq = new Dictionary<PrerequisitesParams.Entity, Dictionary<Type, ItemParams>>();

			foreach (var itemParams in gameParams.Items.Values)
			{
				if (itemParams.RequirementId == null)
				{
					continue;
				}

				// Entity is a struct with value equality on Id and Level, so items sharing both
				// land under one key.
				var entity = new PrerequisitesParams.Entity
				{
					Id = itemParams.RequirementId,
					Level = itemParams.RequirementLevel,
				};

				if (_itemsByRequirements.ContainsKey(entity))
				{
					_itemsByRequirements[entity].Add(itemParams);
				}
				else
				{
					var list = new List<ItemParams> { itemParams };
					_itemsByRequirements.Add(entity, list);
				}
			}

			// Every key here has a non-empty list, so the cheapest-pack lookup gives null only when a
			// resource type has no item at that level.
			foreach (PrerequisitesParams.Entity item in _itemsByRequirements.Keys)
			{
				var items = GetCheapestResourceItemsByRequirement(item);

				if (items != null)
				{
					_cheapestResourceItemsByReq.Add(item, items);
				}
			}
		}

		public Dictionary<Type, ItemParams> GetCheapestResourceItemsForUser(User user)
		{
			PrerequisitesParams.Entity requirement = GetUserMccRequirement(user);

			// Requirement levels for the MCC id at or below the user's MCC level; if there are
			// none, null is returned.
			var candidates = _cheapestResourceItemsByReq.Select(k => k.Key)
				.Where(c => c.Id == requirement.Id && c.Level <= requirement.Level)
				.ToList();

			if (candidates.Count == 0)
			{
				return null;
			}

			// Keeps the highest level, and on a tie the earlier one stays; for candidate levels 1,
			// 4 and 6 with an MCC at level 7, level 6 is used.
			PrerequisitesParams.Entity requirementEntity = candidates
				.Aggregate((p, n) => p.Level == Math.Max(p.Level, n.Level) ? p : n);

			_cheapestResourceItemsByReq.TryGetValue(requirementEntity, out Dictionary<Type, ItemParams> items);

			return items;
		}

		private PrerequisitesParams.Entity GetUserMccRequirement(User user)
		{
			var mccSpecialization = BuildingParams.SpecializationType.MCC;
			// The MCC id comes from its level-1 parameters, and the level stays 1 when the user
			// has no planet or the planet has no MCC.
			var mccId = GameParams.Instance.GetBuilding(mccSpecialization, 1).Id;
			int mccLevel = 1;

			if (user.Planets != null && user.Planets.Planet != null)
			{
				Building mcc = user.Planets.Planet.GetBuilding(mccSpecialization);

				if (mcc != null)
				{
					mccLevel = mcc.Level;
				}
			}

			var requirement = new PrerequisitesParams.Entity
			{
				Id = mccId,
				Level = mccLevel,
			};

			return requirement;
		}

		public List<ItemParams> GetResourceItemsForUser(User user)
		{
			PrerequisitesParams.Entity requirement = GetUserMccRequirement(user);
			var reqLevel = requirement.Level;

			// The appended 0 keeps Max from throwing when no level is reached; levels 1, 5 and 10
			// with the user at 7 give 5, and a miss on the lookup returns an empty list.
			var maxAvailableLevel = _itemsByRequirements
				.Where(i => i.Key.Id == requirement.Id)
				.Select(item => item.Key.Level)
				.Where(itemLevel => reqLevel >= itemLevel)
				.Concat(new[] { 0 })
				.Max();

			_itemsByRequirements.TryGetValue(new PrerequisitesParams.Entity
			{
				Id = requirement.Id,
				Level = maxAvailableLevel,
			}, out List<ItemParams> items);

			return items ?? new List<ItemParams>();
		}

		public IEnumerable<ItemParams> GetResourceItemsForUser(User user, Type type)
		{
			PrerequisitesParams.Entity requirement = GetUserMccRequirement(user);
			var reqLevel = requirement.Level;

			// Same level choice as the overload above; the result is then filtered lazily to items
			// whose Affected text equals the resource type's enum name, such as "Metal".
			var maxAvailableLevel = _itemsByRequirements
				.Where(i => i.Key.Id == requirement.Id)
				.Select(item => item.Key.Level)
				.Where(itemLevel => reqLevel >= itemLevel)
				.Concat(new[] { 0 })
				.Max();

			_itemsByRequirements.TryGetValue(new PrerequisitesParams.Entity
			{
				Id = requirement.Id,
				Level = maxAvailableLevel,
			}, out List<ItemParams> items);

			if (items == null)
			{
				return Enumerable.Empty<ItemParams>();
			}

			return items.Where(r => r.Affected == type.ToString());
		}

		private Dictionary<Type, ItemParams> GetCheapestResourceItemsByRequirement(PrerequisitesParams.Entity requirement)
		{
			_itemsByRequirements.TryGetValue(requirement, out List<ItemParams> items);

			if (items == null)
			{
				return null;
			}

			var resultDictionary = new Dictionary<Type, ItemParams>();

			// For each of Metal, Polymer and AM, the last matching item in list order is taken.
			var costMetalItem = items.LastOrDefault(itemParams => itemParams.Affected == "Metal");
			var costPolymerItem = items.LastOrDefault(itemParams => itemParams.Affected == "Polymer");
			var costAmItem = items.LastOrDefault(itemParams => itemParams.Affected == "AM");

			// All three types are required; one missing type leaves this level out of the
			// cheapest-item table.
			if (costMetalItem == null || costPolymerItem == null || costAmItem == null)
			{
				return null;
			}

			resultDictionary.Add(Type.Metal, costMetalItem);
			resultDictionary.Add(Type.Polymer, costPolymerItem);
			resultDictionary.Add(Type.AM, costAmItem);

			return resultDictionary;
		}

		public void InitPrerequisites()
		{
			_prerequisiteParams = new List<PrerequisitesParams>();

			// Buildings and technologies map each id to a dictionary of levels, so SelectMany
			// yields one entry per level; units are added as they are.
			foreach (BuildingParams buildingParams in GameParams.Instance.Buildings.Values
				.SelectMany(buildingDictionaries => buildingDictionaries.Values))
			{
				_prerequisiteParams.Add(buildingParams);
			}

			foreach (TechnologyParams technologyParams in GameParams.Instance.Technologies.Values
				.SelectMany(technologyDictionaries => technologyDictionaries.Values))
			{
				_prerequisiteParams.Add(technologyParams);
			}

			foreach (UnitParams unitParams in GameParams.Instance.Units)
			{
				_prerequisiteParams.Add(unitParams);
			}
		}

		public List<EntityParams> GetSubsequentsForEntity(EntityParams entity)
		{
			// If the entity is missing from the cached map, the map is rebuilt once; an entity
			// still absent makes the indexer throw KeyNotFoundException.
			Dictionary<EntityParams, List<EntityParams>> subsequents = GetListOfSubsequents();

			if (!subsequents.ContainsKey(entity))
			{
				subsequents = GetListOfSubsequents(true);
			}

			return subsequents[entity];
		}

		public List<EntityParams> GetAllSubsequentsForEntity(EntityParams entity)
		{
			var subsequents = new List<EntityParams>();

			// Only technologies and buildings are walked; any other entity type yields an empty
			// list.
			if (entity is TechnologyParams)
			{
				var levelDictionary = GameParams.Instance.Technologies[entity.Id];

				foreach (var pair in levelDictionary)
				{
					var currentItem = pair.Value;

					// Levels above the given entity's level are skipped, so the list gathers what
					// the current and all earlier levels unlock.
					if (currentItem.Level > entity.Level)
					{
						continue;
					}

					var newEntities = GetListOfSubsequents();

					if (!newEntities.ContainsKey(currentItem))
					{
						newEntities = GetListOfSubsequents(true);
					}

					var entities = newEntities[currentItem];

					if (entities != null)
					{
						subsequents.AddRange(entities);
					}
				}
			}
			else if (entity is BuildingParams)
			{
				var levelDictionary = GameParams.Instance.Buildings[entity.Id];

				foreach (var pair in levelDictionary)
				{
					var currentItem = pair.Value;

					if (currentItem.Level > entity.Level)
					{
						continue;
					}

					var newEntities = GetListOfSubsequents();

					if (!newEntities.ContainsKey(currentItem))
					{
						newEntities = GetListOfSubsequents(true);
					}

					var entities = newEntities[currentItem];

					if (entities != null)
					{
						subsequents.AddRange(entities);
					}
				}
			}

			// Keeps one entity per PrefabName, the highest level: if level 1 unlocks X at level 1
			// and level 2 unlocks X at level 2, only X level 2 remains.
			subsequents = subsequents
				.GroupBy(z => z.PrefabName)
				.Select(value => value.FirstOrDefault(z => z.Level == value.Max(x => x.Level) && z.PrefabName == value.Key))
				.ToList();

			return subsequents;
		}

		/// <summary>
		/// Key - is Requirement
		/// </summary>
		public Dictionary<EntityParams, List<EntityParams>> GetListOfSubsequents(bool forceRecreate = false)
		{
			// A rebuild also refreshes _prerequisiteParams from GameParams.Instance.
			if (!forceRecreate && _subsequents != null)
			{
				return _subsequents;
			}

			InitPrerequisites();

			_subsequents = new Dictionary<EntityParams, List<EntityParams>>();

			foreach (var prerequisite in _prerequisiteParams)
			{
				// Add throws if two prerequisites are equal under their Equals override, since
				// each one becomes a key.
				_subsequents.Add(prerequisite, new List<EntityParams>());

				foreach (var dependent in _prerequisiteParams)
				{
					if (dependent.Entities == null)
					{
						continue;
					}

					// Matching needs both id and exact level, so a level-2 requirement does not
					// link to the level-1 entity; a dependent is added once per matching entry.
					foreach (PrerequisitesParams.Entity requirement in dependent.Entities)
					{
						if (requirement.Id == prerequisite.Id && requirement.Level == prerequisite.Level)
						{
							_subsequents[prerequisite].Add(dependent);
						}
					}
				}

				_subsequents[prerequisite].Sort((a, b) => a.Class.CompareTo(b.Class));
			}

			return _subsequents;
		}

		public UnitParams GetUnlockedUnit(TechnologyParams techParams)
		{
			// Built on first call and not refreshed afterwards.
			if (_unitsByTechIds == null)
			{
				FillUnitsByTechIds();
			}

			// Returns null when no unit is unlocked by that technology id.
			return _unitsByTechIds.GetValueOrDefault(techParams.Id, null);
		}

		private void FillUnitsByTechIds()
		{
			var gameParams = GameParams.Instance;

			var unitsByTechIds = new Dictionary<string, UnitParams>();

			foreach (UnitParams unit in gameParams.Units)
			{
				if (unit.Entities == null)
				{
					continue;
				}

				foreach (PrerequisitesParams.Entity prerequisite in unit.Entities)
				{
					// Only the level-1 technology for each prerequisite id is checked for the
					// UnitUnlock boost; when several units name the same technology, the last one
					// seen wins.
					TechnologyParams techParams = gameParams.GetTechnology(prerequisite.Id, 1);

					if (techParams != null && techParams.TechBoosts.ContainsKey(BoostTypes.UnitUnlock))
					{
						unitsByTechIds[techParams.Id] = unit;
					}
				}
			}

			// Filled in a local and assigned at the end, so the field is set only once the table
			// is complete.
			_unitsByTechIds = unitsByTechIds;
		}

		public bool SubsequentsContainType(EntityParams prerequisite, EntityParams.EntityType subsequentType)
		{
			// Reads _subsequents without building it, so GetListOfSubsequents must have run first;
			// an unknown prerequisite throws.
			return _subsequents[prerequisite].Any(entityParams => entityParams.Class == subsequentType);
		}

		public bool HasSubsequents(EntityParams prerequisite, bool checkPreviousLevels = false)
		{
			return checkPreviousLevels
				? GetAllSubsequentsForEntity(prerequisite).Count > 0
				: GetSubsequentsForEntity(prerequisite).Count > 0;
		}
	}
}
