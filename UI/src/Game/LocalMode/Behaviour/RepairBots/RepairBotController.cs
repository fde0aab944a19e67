using UnityEngine;

namespace Game.LocalMode.Behaviour.RepairBots
{
    /// <summary>
    /// Flies a repair bot towards its target waypoint at Speed units per second; on arrival the
    /// next waypoint of the route becomes the target.
    /// </summary>
    public class RepairBotController : MonoBehaviour
    {
        public RepairBotWaypoint TargetWaypoint;
        public float Speed = 20f;

        private void Update()
        {
            if (TargetWaypoint == null)
            {
                return;
            }

            Vector3 target = TargetWaypoint.transform.position;
            Vector3 delta = target - transform.position;
            float step = Speed * Time.deltaTime;
            if (delta.magnitude > step)
            {
                transform.position += delta.normalized * step;
                return;
            }

            transform.position = target;
            TargetWaypoint = TargetWaypoint.NextWaypoint;
        }
    }
}
