using System.Collections.Generic;
using UnityEngine;

namespace Game.LocalMode.Behaviour.Buildings
{
    /// <summary>
    /// The base scene's building sites and pipes.
    /// </summary>
    public class BaseEnvironmentContext : MonoBehaviour
    {
        public List<BuildingVisual> BuildingVisuals = new List<BuildingVisual>();
        public List<PipeVisual> PipeVisuals = new List<PipeVisual>();
    }
}
