/*
 * Spawns repair bots along a chain of waypoints and later parks them for reuse. GenerateBots takes
 * each bot from a pool of inactive bots, or creates it from a resource path when the pool is
 * empty. It places the bot 50 units above the current waypoint, gives it that waypoint as its
 * target, parents it under the local map base, and then steps `skip` links down the chain.
 * ReleaseBots deactivates every placed bot and moves it back to the pool, so each bot sits in
 * exactly one of the two stacks.
 */
using Core;
using Core.Resources.Dynamic;
using Game.GlobalMode;
using Game.LocalMode;
using System.Collections.Generic;
using UnityEngine;

namespace Game.LocalMode.Behaviour.RepairBots
{
    public class RepairBotSystem : MonoBehaviour
    {
        public RepairBotWaypoint StartWaypoint;
        public bool IsRepairSystemActive { get; private set; }

        /// <summary>
        /// Inactive bots waiting to be reused; GenerateBots pops from here before creating new
        /// ones.
        /// </summary>
        Stack<GameObject> _botPool = new Stack<GameObject>();
        /// <summary>
        /// Bots currently placed on waypoints; ReleaseBots empties it into the pool.
        /// </summary>
        Stack<GameObject> _botList = new Stack<GameObject>();

        /// <summary>
        /// Calling this again without ReleaseBots adds more bots on top of those already placed.
        /// With botNumber 3 and skip 2, bots go to the start waypoint and to the waypoints 2 and 4
        /// links after it.
        /// </summary>
        public void GenerateBots(int botNumber, int skip)
        {
            if (StartWaypoint == null) return;
            var currentWaypoint = StartWaypoint;
            Core.MainApplication mn = MainApplication.Instance;
            MainResources r = mn.MainResources;

            for (int i = 0; i < botNumber; i++)
            {
                Vector3 pos = new Vector3(
                    currentWaypoint.transform.position.x,
                    currentWaypoint.transform.position.y + 50,
                    currentWaypoint.transform.position.z);
                Quaternion rot = currentWaypoint.transform.rotation;

                GameObject go;
                if (_botPool.Count > 0)
                {
                    go = _botPool.Pop();
                    // A pooled bot is reactivated here and then moved, re-targeted and re-parented
                    // below, like a new one.
                    go.SetActive(true);
                }
                else
                {
                    go = r.GetAndCreate("DynamicContent/LocalMap/BuildingsObjects/Effects/repairBot").Instance;

                }

                // A failed creation skips this bot, and `continue` also skips the waypoint
                // advance, so the next bot uses the same waypoint.
                if (go == null) continue;
                go.transform.position = pos;
                go.transform.rotation = rot;

                go.GetComponent<RepairBotController>().TargetWaypoint = currentWaypoint;
                // The parent is set after the world position, so the transform keeps the same
                // world position under the new parent.
                go.transform.parent = mn.GetGameMode<LocalMapGameMode>().Base.transform;
                _botList.Push(go);

                // The chain is advanced after every bot, including the last, so with botNumber 3
                // and skip 2 it must hold 6 non-null links.
                for (int j = 0; j < skip; j++)
                    currentWaypoint = currentWaypoint.NextWaypoint;
            }

            IsRepairSystemActive = true;
        }

        public void ReleaseBots()
        {
            while (_botList.Count > 0)
            {
                var bot = _botList.Pop();
                bot.SetActive(false);
                _botPool.Push(bot);
            }

            IsRepairSystemActive = false;

        }
    }
}
