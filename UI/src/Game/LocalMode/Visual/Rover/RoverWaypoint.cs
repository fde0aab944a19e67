using UnityEngine;

namespace Game.LocalMode.Visual.Rover
{
    public class RoverWaypoint : MonoBehaviour
    {
        public bool Backward = false;
        public float StopForSeconds = 0;
        public float SpeedMultiplier = 1;
        public float RotationSpeedMultiplier = 1;
        public float Acceleration = 1;
        public bool SpawnRover = false;
        public GameObject RoverPrefab;
        public RoverWaypoint NextWaypoint;

#if UNITY_EDITOR
        void OnDrawGizmos()
        {
            if (NextWaypoint != null)
                Gizmos.DrawLine(this.transform.position, NextWaypoint.transform.position);
        }
#endif
    }
}
