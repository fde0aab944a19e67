using Client.Base;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens.NMccScreen
{
    /// <summary>
    /// A flight end in the MCC flight view: the planet (or station) in a circle with its name. The entity is looked up
    /// in the player's galaxy; an unknown one shows only the circle.
    /// </summary>
    public class PlanetInCircle : MonoBehaviour
    {
        [SerializeField] private UISprite _planetSprite;
        [SerializeField] private UILabel _nameLabel;
        [SerializeField] private GameObject _highlight;

        public PlanetId PlanetId { get; private set; }

        /// <summary>
        /// highlighted marks the circle (e.g. the flight's current end).
        /// </summary>
        public void ShowFor(PlanetId planetId, bool highlighted)
        {
            PlanetId = planetId;
            var entity = GameClient.Instance.User.Galaxy.GetEntity(planetId);

            if (_planetSprite != null)
            {
                _planetSprite.gameObject.SetActive(entity != null);
                if (entity != null)
                {
                    _planetSprite.spriteName = CommonUIHelpers.GetGalaxyEntitySpriteName(entity);
                }
            }

            CommonUIHelpers.SetLabel(_nameLabel, entity != null ? entity.Name : string.Empty);

            if (_highlight != null)
            {
                _highlight.SetActive(highlighted);
            }
        }
    }
}
