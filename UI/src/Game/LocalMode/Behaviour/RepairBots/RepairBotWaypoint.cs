using UnityEngine;

namespace Game.LocalMode.Behaviour.RepairBots
{
    /// <summary>
    /// A point on the repair bots' route; the route goes on to NextWaypoint.
    /// </summary>
    public class RepairBotWaypoint : MonoBehaviour
    {
        public RepairBotWaypoint NextWaypoint;
    }
}
