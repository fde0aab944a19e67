/*
 * Keeps the client's local map of galaxy entities, both planets and NPC stations, and raises
 * events when they are added, updated or removed. Entities are indexed by PlanetId, and NPC
 * stations are also indexed by their Guid so they can be removed by either key; the removal paths
 * shown update both maps together. Server entity info enters through UpdateEntityInfo, which
 * routes planet info to AddPlanet and NPC info to CreateAndAddNpcStation. An optional categorizer
 * set with SetCategorizer assigns a category to each entity as it is added or updated.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic;

using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Client
{
    public class UserGalaxy : IGalaxy
    {
        /// <summary>
        /// NPC stations are written into both this map and _npcStations when added.
        /// </summary>
        readonly Dictionary<PlanetId, GalaxyEntity> _galaxyEntities;
        readonly Dictionary<Guid, NpcStation> _npcStations;

        public event Action<NpcStation> OnNpcAdded;
        public event Action<NpcStation> OnNpcRemoved;
        public event Action<NpcStation> OnNpcUpdated;
        public event Action<GalaxyPlanet, PlanetInfoDynamic> OnPlanetUpdated;
        public event Action<GalaxyPlanet> OnPlanetAdded;

        public event Action OnUpdateLabels;
        public event Action TryingToAddNpc;

        readonly Random _galaxyRandom = new Random(2016);

        public bool GalaxyReady { get; set; }

        IGalaxyEntityCategorizer _entityCategorizer;

        public UserGalaxy()
        {
            _galaxyEntities = new Dictionary<PlanetId, GalaxyEntity>();
            _npcStations = new Dictionary<Guid, NpcStation>();
        }

        public void Clear()
        {
            _galaxyEntities.Clear();
            _npcStations.Clear();
        }

        /// <summary>
        /// Unlike Clear, this also detaches every event subscriber, so a reused instance fires
        /// nothing until handlers subscribe again.
        /// </summary>
        public void Reset()
        {
            Clear();

            OnNpcAdded = null;
            OnNpcRemoved = null;
            OnNpcUpdated = null;
            OnPlanetUpdated = null;
            OnPlanetAdded = null;
            OnUpdateLabels = null;
            TryingToAddNpc = null;
        }

        /// <summary>
        /// Entities already present are categorized immediately. Later additions are categorized in
        /// AddPlanet and AddNpcStation.
        /// </summary>
        public void SetCategorizer(IGalaxyEntityCategorizer entityCategorizer)
        {
            _entityCategorizer = entityCategorizer;

            foreach (var entity in _galaxyEntities.Values)
            {
                _entityCategorizer.DetermineCategory(entity);
            }
        }

        /// <summary>
        /// The result is lazy: lookups run only when it is enumerated, and ids with no entity are
        /// skipped instead of yielding null.
        /// </summary>
        public IEnumerable<GalaxyEntity> GetEntities(IEnumerable<PlanetId> ids)
        {
            return ids
                .Select(id => (GetEntity(id)))
                .Where(entity => entity != null);
        }

        /// <summary>
        /// Returns a copy, so callers can iterate it while entities are added or removed.
        /// </summary>
        public List<GalaxyEntity> GetEntities()
        {
            return _galaxyEntities.Values.ToList();
        }

        public GalaxyEntity GetEntity(PlanetId id)
        {
            GalaxyEntity value;
            _galaxyEntities.TryGetValue(id, out value);
            return value;
        }

        public bool EntityExists(PlanetId id)
        {
            return GetEntity(id) != null;
        }

        public IGalaxyFlightsNotifier GetNotifier(PlanetId id)
        {
            return null;
        }

        /// <summary>
        /// If the source is a GalaxyPlanet, it is reset with its owner kept and reported through
        /// OnPlanetUpdated with its new dynamic info. The target is then added or updated by
        /// AddPlanet, which also refreshes labels.
        /// </summary>
        public void TeleportBase(PlanetId sourceId, PlanetInfoDynamic targetPlanetInfo)
        {
            var sourceGalaxyPlanet = GetEntity(sourceId) as GalaxyPlanet;
            if (sourceGalaxyPlanet != null)
            {
                sourceGalaxyPlanet.Reset(keepOwner: true);
                
                var handler = OnPlanetUpdated;
                if (handler != null)
                {
                    handler(sourceGalaxyPlanet, sourceGalaxyPlanet.ToPlanetDynamicInfo());
                }
            }
            
            AddPlanet(targetPlanetInfo);
        }

        /// <summary>
        /// Null info returns null with no change, and a slot holding a non-planet entity throws.
        /// Otherwise an existing ClientGalaxyPlanet is reused or a new one is stored. OnPlanetAdded
        /// fires for a new planet before its dynamic info is set, while OnPlanetUpdated fires after
        /// the info and category are applied. Passing needUpdateLabels as false lets a caller add
        /// many planets and then call UpdateLabels once.
        /// </summary>
        public GalaxyPlanet AddPlanet(PlanetInfoDynamic dynamicInfo, bool needUpdateLabels = true)
        {
            if (dynamicInfo == null)
            {
                return null;
            }

            var galaxyEntity = GetEntity(dynamicInfo.PlanetId);
            if (galaxyEntity is GalaxyPlanet == false && galaxyEntity != null)
            {
                throw new Exception(string.Format("Can't add planet here: {0}. Space not empty.", dynamicInfo.PlanetId));
            }

            var clientGalaxyPlanet = galaxyEntity as ClientGalaxyPlanet;
            if (clientGalaxyPlanet == null)
            {
                clientGalaxyPlanet = new ClientGalaxyPlanet(dynamicInfo.PlanetId);
                _galaxyEntities.Add(dynamicInfo.PlanetId, clientGalaxyPlanet);

                if (OnPlanetAdded != null)
                {
                    OnPlanetAdded(clientGalaxyPlanet);
                }
            }

            clientGalaxyPlanet.SetDynamicInfo(dynamicInfo);

            if (_entityCategorizer != null)
            {
                _entityCategorizer.DetermineCategory(clientGalaxyPlanet);
            }

            if (OnPlanetUpdated != null)
            {
                OnPlanetUpdated(clientGalaxyPlanet, dynamicInfo);
            }

            if (needUpdateLabels)
            {
                UpdateLabels();
            }

            return clientGalaxyPlanet;
        }

        public void UpdateLabels()
        {
            if (OnUpdateLabels != null)
            {
                OnUpdateLabels();
            }
        }

        /// <summary>
        /// If the slot is taken by an NPC, that NPC gets the new info, raises OnNpcUpdated and is
        /// returned. If a planet holds the slot, the clash is logged and null is returned. Only a
        /// free slot creates a new ClientNpcStation, and only that path can raise OnNpcAdded.
        /// </summary>
        public NpcStation CreateAndAddNpcStation(NpcInfo npcInfo, bool needUpdateLabels = true)
        {
            if (npcInfo == null)
            {
                throw new ArgumentNullException("npcInfo");
            }

            var existingEntity = GetEntity(npcInfo.PlanetId);
            if (existingEntity != null)
            {
                var existingNpc = existingEntity as NpcStation;
                if (existingNpc == null)
                {
                    SharedLogs.Instance.LogError("UserGalaxy error: planet is found in UserGalaxy instead of an npc with id = " + npcInfo.PlanetId.X + ";" + npcInfo.PlanetId.Y);
                }
                else
                {
                    existingNpc.SetDynamicInfo(npcInfo);
                }

                if (existingNpc != null && OnNpcUpdated != null)
                {
                    OnNpcUpdated(existingNpc);
                }
                return existingNpc;
            }

            return AddNpcStation(new ClientNpcStation(npcInfo), needUpdateLabels);
        }

        public NpcStation AddNpcStation(NpcStation npcStation, bool needUpdateLabels = true)
        {
			// Both maps are written with the indexer, so an earlier entry under the same key is
			// replaced. The writes happen before TryingToAddNpc so that its subscribers can see
			// the station and remove it.
			_npcStations[npcStation.NpcId] = npcStation;
			_galaxyEntities[npcStation.Id] = npcStation;

            if (TryingToAddNpc != null)
            {
                TryingToAddNpc();

                if (!_galaxyEntities.ContainsKey(npcStation.Id))
                {
                    // npc исключен хендлером, не добавляем в галактику
                    return null;
                }
            }

            if (_entityCategorizer != null)
            {
                _entityCategorizer.DetermineCategory(npcStation);
            }

		    // OnNpcAdded is followed by OnNpcUpdated for the same station, so listeners to either
		    // event see it.
		    if (OnNpcAdded != null)
		    {
		        OnNpcAdded(npcStation);
		    }

		    if (OnNpcUpdated != null)
		    {
		        OnNpcUpdated(npcStation);
		    }

		    if (needUpdateLabels)
		    {
		        UpdateLabels();
		    }

		    return npcStation;
		}

        /// <summary>
        /// NPC stations go through RemoveNpcStation so both maps are cleared and OnNpcRemoved
        /// fires. Other entities are dropped from the map with no event, and an unknown id does
        /// nothing.
        /// </summary>
        public void RemoveEntity(PlanetId id)
        {
            GalaxyEntity entity;
            if (_galaxyEntities.TryGetValue(id, out entity))
            {
                var npc = entity as NpcStation;
                if (npc != null)
                {
                    RemoveNpcStation(npc);
                }
                else
                {
                    _galaxyEntities.Remove(id);
                }
            }
        }

        /// <summary>
        /// This only flags the station: it stays in both maps and is reported through OnNpcUpdated,
        /// not OnNpcRemoved.
        /// </summary>
        public void DestroyNpcStation(PlanetId id)
        {
            var npcStation = GetEntity(id) as NpcStation;
            if (npcStation != null)
            {
                npcStation.IsDestroyed = true;
                if (OnNpcUpdated != null)
                {
                    OnNpcUpdated(npcStation);
                }
            }
        }

        public void RemoveNpcStation(PlanetId id)
        {
            var npc = GetEntity(id) as NpcStation;
            if (npc != null)
            {
                RemoveNpcStation(npc);
            }
        }

        public void RemoveNpcStation(Guid npcId)
        {
            var foundNpc = _npcStations.GetValueOrDefault(npcId);
            if (foundNpc != null)
            {
                RemoveNpcStation(foundNpc);
            }
        }

        void RemoveNpcStation(NpcStation npcStation)
        {
			_npcStations.Remove(npcStation.NpcId);
            _galaxyEntities.Remove(npcStation.Id);

			if (OnNpcRemoved != null)
			{
			    OnNpcRemoved(npcStation);
			}
		}

        /// <summary>
        /// resultCallback gets null when the load info or its Info is null. It gets the planet from
        /// AddPlanet for planet info and the station for NPC info. It is not called when
        /// CreateAndAddNpcStation returns null or when the info type is unsupported, so callers
        /// cannot count on a callback for every request.
        /// </summary>
        public void UpdateEntityInfo(GalaxyEntityLoadInfo entityInfo, Action<GalaxyEntity> resultCallback)
        {
            if (entityInfo == null)
            {
                SharedLogs.Instance.Log("Cannot find the entity specified");

                if (resultCallback != null)
                    resultCallback(null);
                return;
            }

            var entityId = entityInfo.Id;
            var localInfo = entityInfo.Info;

            if (localInfo == null)
            {
                SharedLogs.Instance.Log("Cannot find the entity specified");

                if (resultCallback != null)
                    resultCallback(null);
                return;
            }

            var planetInfo = localInfo as PlanetInfoDynamic;
            if (planetInfo != null)
            {
                SharedLogs.Instance.Log("Received planet info " + entityId);

                var planet = AddPlanet(planetInfo);

                if (resultCallback != null)
                    resultCallback(planet);
                return;
            }

            var npcInfo = localInfo as NpcInfo;
            if (npcInfo != null)
            {
                SharedLogs.Instance.Log("Received npc info " + entityId);
                var npc = CreateAndAddNpcStation(npcInfo);

                if (resultCallback != null && npc != null)
                    resultCallback(npc);
                return;
            }

            {
                SharedLogs.Instance.Log(string.Format("Entity info of type {0} is not supported", localInfo.GetType()));
            }
        }

        public void RemoveNpcsExceptFake()
        {
            // The values are copied to an array first because RemoveNpcStation removes from
            // _npcStations, and changing a Dictionary while enumerating its Values makes the
            // enumerator throw.
            var npcStations = _npcStations.Values.ToArray();
            foreach (var npc in npcStations)
            {
                if (npc is FakeNpcStation)
                {
                    continue;
                }

                RemoveNpcStation(npc);
            }
        }
    }
}
