using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The scene behind a fleet screen: the planet background for a player's planet, the station background for an
    /// NPC target. BackgroundObject is the one shown.
    /// </summary>
    public class PlanetUIBackground : MonoBehaviour
    {
        [SerializeField] private GameObject _planetBackground;
        [SerializeField] private GameObject _npcBackground;

        public GameObject BackgroundObject { get; private set; }

        public void Setup(GalaxyEntity target)
        {
            var npc = target != null && target.IsNpc && _npcBackground != null;
            if (_planetBackground != null)
            {
                _planetBackground.SetActive(!npc);
            }

            if (_npcBackground != null)
            {
                _npcBackground.SetActive(npc);
            }

            BackgroundObject = npc ? _npcBackground : (_planetBackground != null ? _planetBackground : gameObject);
        }
    }
}
