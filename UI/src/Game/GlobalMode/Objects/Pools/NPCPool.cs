/*
 * Routes NPC station objects to a separate ObjectsPool per NpcFaction: Metal, Polymer and
 * Antimatter. Init builds the faction map once and must run before the other methods, which all
 * read _pools. CreateInitial pre-fills five objects per faction into one shared container,
 * yielding between steps. Take returns null for a faction with no pool, while Release indexes the
 * dictionary directly and throws for one.
 */
using System.Collections;
using System.Collections.Generic;
using Game.GlobalMode.Visual.Batch;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

namespace Game.GlobalMode.Objects.Pools
{
    public class NPCPool : MonoBehaviour
    {
        [SerializeField] private ObjectsPool _antimatterStationPool;
        [SerializeField] private ObjectsPool _metalStationPool;
        [SerializeField] private ObjectsPool _polymersStationPool;

        private Dictionary<NpcFaction, ObjectsPool> _pools;
        private bool _inited;

        public void Init()
        {
            if (_inited)
                return;

            // Each faction has its own serialized pool, so one faction's prefab never comes back
            // from another faction's Take.
            _pools = new Dictionary<NpcFaction, ObjectsPool>
            {
                {NpcFaction.Metal, _metalStationPool},
                {NpcFaction.Polymer, _polymersStationPool},
                {NpcFaction.Antimatter, _antimatterStationPool}
            };

            foreach (ObjectsPool pool in _pools.Values)
            {
                pool.Init(ObjectsPool.Type.MoveOnRelease);
            }

            _inited = true;
        }


        public IEnumerator CreateInitial(Transform container)
        {
            foreach (var pool in _pools)
            {
                // Five is a target total per pool, so faction pools that already hold five objects
                // add none.
                var request = pool.Value.CreateInitial(5, container);
                while (request.MoveNext())
                {
                    yield return 0;
                }
            }
        }

        
        public GameObject Take(NpcFaction faction, Transform newParent)
        {
            if (_pools.ContainsKey(faction))
                return _pools[faction].Pop(newParent);

            return null;
        }
        public void Release(NpcFaction faction, GameObject go)
        {
            _pools[faction].Push(go);
        }

        public void ReleaseAll()
        {
            foreach (var pool in _pools)
            {
                pool.Value.ReleaseAll();
            }
        }
    }
}
