/*
 * Owns the pools for suns, planets, NPC stations and battles, plus the screen's planet UI pool,
 * and places map objects on the map and returns them to their pools. Init must run before
 * PlacePlanetUI or RemoveMapObjectUI, because it takes the UI pool and its container from the mode
 * model. CreateInitialWorld initialises the pools and then pre-fills them one after another as a
 * coroutine, yielding a frame for each step of a pool's own enumerator. Placing pops an object,
 * converts its tiled position to world space and resets its rotation; removing pushes it back to
 * the pool it came from.
 */
using System.Collections;
using System.Collections.Generic;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Entities;
using Game.GlobalMode.Objects.Pools;
using Game.GlobalMode.Visual.Battle;
using Game.GlobalMode.Visual.Batch;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;

namespace Game.GlobalMode.Objects
{
    public class GlobalMapObjects : MonoBehaviour
    {
        /// <summary>
        /// Target totals for CreateInitial, which only tops a pool up to this count; the battle
        /// pool's 0 means battle objects are created on demand by Pop.
        /// </summary>
        private const int initialPlanetsContanersCount = 60;
        private const int initialSunsContanersCount = 20;
        private const int initialBattlesPoolRequestsCount = 0;

        [SerializeField] protected ObjectsPool PlanetsPool;
        [SerializeField] protected ObjectsPool SunsPool;
        [SerializeField] protected NPCPool NpcsPool;
        [SerializeField] protected ObjectsPool BattlesPool;

        public BatchController BatchController;
        public Transform SunsContainer;
        public Transform PlanetsContainer;
        public Transform NpcsContainer;
        public Transform BattlesContainer;

        private PlanetsUIPool _uiPool;
        private Transform _uiContainer;
        private GlobalMapModeModel _modeModel;


        public void Init(GlobalMapModeModel modeModel)
        {
            _modeModel = modeModel;
            _uiPool = _modeModel.Screen.UIPool;
            _uiContainer = _modeModel.Screen.GameObjectPlanetUIs.transform;
        }

        public void PreInitWorld()
        {
            // MoveOnRelease keeps a released object under its current parent and moves it far away
            // instead of reparenting it. A second Init on the same pool is ignored, so calling
            // PreInitWorld again is harmless.
            SunsPool.Init(ObjectsPool.Type.MoveOnRelease);
            PlanetsPool.Init(ObjectsPool.Type.MoveOnRelease);
            NpcsPool.Init();
            BattlesPool.Init(ObjectsPool.Type.MoveOnRelease);
        }

        public IEnumerator CreateInitialWorld()
        {
            PreInitWorld();

            // Each pool yields after every second creation, and this loop turns each of those
            // steps into a frame yield, so building the world is spread over frames.
            IEnumerator planetsRequest = PlanetsPool.CreateInitial(initialPlanetsContanersCount, PlanetsContainer);
            while (planetsRequest.MoveNext()) yield return null;

            IEnumerator npcsRequest = NpcsPool.CreateInitial(NpcsContainer);
            while (npcsRequest.MoveNext()) yield return null;

            IEnumerator sunsRequest = SunsPool.CreateInitial(initialSunsContanersCount, SunsContainer);
            while (sunsRequest.MoveNext()) yield return null;

            IEnumerator battlesPoolRequest = BattlesPool.CreateInitial(initialBattlesPoolRequestsCount, BattlesContainer);
            while (battlesPoolRequest.MoveNext()) yield return null;

            uLogger.Log("Global map pool inited");
        }

        public void ReleaseAllObjects()
        {
            // Each pool is null-checked so this can run before Init has set _uiPool or when a
            // serialized pool is not assigned. Only objects marked in use are moved back.
            if (SunsPool != null)
            {
                SunsPool.ReleaseAll();
            }

            if (PlanetsPool != null)
            {
                PlanetsPool.ReleaseAll();
            }

            if (NpcsPool != null)
            {
                NpcsPool.ReleaseAll();
            }

            if (_uiPool != null)
            {
                _uiPool.ReleaseAll();
            }

            if (BattlesPool != null)
            {
                BattlesPool.ReleaseAll();
            }
        }


        public SpaceBattleControl PlaceBattle(Vector2 tiledPosition)
        {
            var battleGo = PlaceObject(tiledPosition, BattlesPool, BattlesContainer);
            return battleGo.GetComponent<SpaceBattleControl>();
        }

        public PlanetGlobe PlacePlanet(Vector2 tiledPosition)
        {
            var planetGo = PlaceObject(tiledPosition, PlanetsPool, PlanetsContainer);
            return planetGo.GetComponent<PlanetGlobe>();
        }

        /// <summary>
        /// Follows the same pop-then-position steps as PlaceObject, but keeps the SolarGlobe
        /// component to return.
        /// </summary>
        public SolarGlobe PlaceSolar(Vector2 tiledPosition, PlanetId planetId)
        {
            var solarGo = SunsPool.Pop(SunsContainer);
            SolarGlobe solarHelper = solarGo.GetComponent<SolarGlobe>();

            SetObjectPosition(ref solarGo, tiledPosition);

            return solarHelper;
        }

        public GameObject PlaceNPC(NpcFaction faction, Vector2 tiledPosition)
        {
            // The pool is chosen by faction, and the object is parented to NpcsContainer.
            GameObject goNPC = NpcsPool.Take(faction, NpcsContainer);

            SetObjectPosition(ref goNPC, tiledPosition);

            return goNPC;
        }

        public MapObjectUI PlacePlanetUI()
        {
            return _uiPool.TakeFor(_uiContainer);
        }


        private GameObject PlaceObject(Vector2 tiledPosition, ObjectsPool pool, Transform container)
        {
            GameObject targetGameObject = pool.Pop(container);

            SetObjectPosition(ref targetGameObject, tiledPosition);

            return targetGameObject;
        }

        /// <summary>
        /// Rotation is reset to 90 degrees about X on every placement, so a reused object never
        /// keeps rotation from its earlier use.
        /// </summary>
        private void SetObjectPosition(ref GameObject targetGameObject, Vector2 tiledPosition)
        {
            var worldPosition = TiledWorldConverter.ConvertToWorldFrom(tiledPosition);
            targetGameObject.transform.position = worldPosition;
            targetGameObject.transform.localEulerAngles = new Vector3(90, 0, 0);
        }

        public void RemoveBattle(SpaceBattleControl battle)
        {
            RemoveObject(battle.gameObject, BattlesPool);
        }

        private void RemovePlanet(PlanetGlobe planetGlobe)
        {
            RemoveObject(planetGlobe.gameObject, PlanetsPool);
        }

        private void RemoveNPC(NPCEntity npcEntity)
        {
            NpcsPool.Release(npcEntity.Faction, npcEntity.gameObject);
        }

        /// <summary>
        /// Only NPCEntity and PlanetGlobe are handled, each going back to its own pool; any other
        /// entity type is ignored.
        /// </summary>
        public void RemoveMapEntity(HabitableMapEntity entity)
        {
            if (entity is NPCEntity npcEntity)
            {
                RemoveNPC(npcEntity);
            }
            else if (entity is PlanetGlobe planetGlobe)
            {
                RemovePlanet(planetGlobe);
            }
        }

        /// <summary>
        /// Goes through the UI pool rather than ObjectsPool so the UI is Uninit-ed and dropped from
        /// the taken list.
        /// </summary>
        public void RemoveMapObjectUI(MapObjectUI planetUI)
        {
            _uiPool.Release(planetUI);
        }

        public void RemoveSun(SolarGlobe solarGlobe)
        {
            RemoveObject(solarGlobe.gameObject, SunsPool);
        }

        private void RemoveObject(GameObject go, ObjectsPool pool)
        {
            pool.Push(go);
        }
    }
}
