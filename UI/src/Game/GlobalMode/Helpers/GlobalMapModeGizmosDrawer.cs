/*
 * Holds a DrawQuads toggle; Init accepts the map mode and does nothing.
 */
using UnityEngine;

namespace Game.GlobalMode.Helpers
{
    public class GlobalMapModeGizmosDrawer : MonoBehaviour
    {
        public void Init(GlobalMapGameMode mode)
        {
            
        }

        public bool DrawQuads;
    }
}
