/*
 * Spawns rovers at a fixed waypoint: one when the component starts and a second one minute later.
 * Each rover is loaded from the dynamic resources, placed at the spawn waypoint's pose, aimed at
 * the waypoint after it and parented under this object.
 */
using System.Collections;

using Core;
using Core.Resources.Dynamic;
using DG.Tweening;
using Game.Common.Visual;

using UnityEngine;

namespace Game.LocalMode.Visual.Rover
{
    public class RoverSystem : MonoBehaviour
    {
        public RoverWaypoint RoverSpawnWaypotint;

        #region MonoBehaviour

        protected void Start()
        {
            // Started by name, so the coroutine method must keep the name StartRovers.
            StartCoroutine("StartRovers");
        }

        protected IEnumerator StartRovers()
        {
            SpawnRover(RoverSpawnWaypotint);
         
            yield return new WaitForSeconds(60f);
           
            SpawnRover(RoverSpawnWaypotint);
        }

        #endregion

        public void SpawnRover(RoverWaypoint roverStartWaypoint)
        {
            var mainApplication = MainApplication.Instance;
            var mainResources = mainApplication.MainResources;
            var go = mainResources.GetAndCreate("DynamicContent/LocalMap/BuildingsObjects/Effects/Rover").Instance;
            go.transform.localPosition = roverStartWaypoint.transform.position;
            go.transform.localRotation = roverStartWaypoint.transform.rotation;
            var roverController = go.GetComponent<RoverController>();
            // The spawn waypoint only supplies the starting pose; driving begins toward its
            // successor.
            roverController.NextRoverWaypoint = roverStartWaypoint.NextWaypoint;
            roverController.transform.parent = transform;
        }
    }
}
