using UnityEngine;

namespace Game
{
    /// <summary>
    /// The game modes' helper for server lag; each mode adds it to its object when it is set up.
    /// </summary>
    public class ServerLagUtils : MonoBehaviour
    {
    }
}
