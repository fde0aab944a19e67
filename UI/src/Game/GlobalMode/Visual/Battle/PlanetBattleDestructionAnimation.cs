/*
 * Pushes the DestructionAmount value each frame into the _DestroyedLayer float of the parent
 * object's renderer material, which is looked up once in Start; if no renderer was found it only
 * logs.
 */
using UnityEngine;

namespace Game.GlobalMode.Visual.Battle
{
    public class PlanetBattleDestructionAnimation : MonoBehaviour
    {
        public float DestructionAmount;

        private Renderer _fleetRenderer;

        private void Start()
        {
            _fleetRenderer = transform.parent.GetComponent<Renderer>();
            
        }

        private void Update()
        {
            if (_fleetRenderer != null)
            {
                // Reading material gives this renderer its own material instance, so the value
                // does not spread to other renderers sharing the asset.
                _fleetRenderer.material.SetFloat("_DestroyedLayer", DestructionAmount);
            }
            else
            {
                Debug.Log("Null");
            }
            
        }
    }
}
