/*
 * Sets the scene's global ambient light to the configured colour whenever this component is
 * enabled.
 */
using UnityEngine;

namespace Game.Common.Visual
{
    public class AmbientLight : MonoBehaviour
    {
        public Color ambientLight;

        private void OnEnable()
        {
            RenderSettings.ambientLight = ambientLight;
        }
    }
}
