using UnityEngine;

namespace Game.LocalMode.Behaviour.Buildings
{
    /// <summary>
    /// The placeholder model of a building site; Renderer draws it.
    /// </summary>
    public class PlaceholderSubVisual : MonoBehaviour
    {
        public Renderer Renderer;
    }
}
