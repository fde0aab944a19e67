/*
 * Shows an NGUI sprite for an icon described by IconAndAtlas, built from a sprite name plus atlas
 * or from a quest through QuestHelper. Every path ends in Setup, which hides the sprite when there
 * is no icon name.
 */
using Client.Helpers;
using Core;
using Core.Resources.Atlases;
using QUATELOR.Common;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// An icon sprite set by sprite name (from the UI atlas unless another atlas is named) or from a quest's icon.
    /// </summary>
    public class CommonIconWidget : MonoBehaviour
    {
        [SerializeField] private UISprite _sprite;

        /// <summary>
        /// Falls back to a UISprite on the same object when none was assigned, and caches it in the
        /// field for later calls.
        /// </summary>
        private UISprite Sprite => _sprite != null ? _sprite : (_sprite = GetComponent<UISprite>());

        public void SetupFromAtlas(string spriteName, AtlasProvider.Atlases atlas = AtlasProvider.Atlases.UIAtlas)
        {
            Setup(new IconAndAtlas(spriteName, atlas));
        }

        public void SetupImageFromQuest(UserQuest userQuest)
        {
            // A null quest passes null on, which Setup treats as no icon and hides the sprite.
            Setup(userQuest != null ? QuestHelper.GetIconNameFromQuest(userQuest) : null);
        }

        public void Setup(IconAndAtlas icon)
        {
            // The sprite object is shown or hidden first. An empty name hides it but leaves its
            // previous atlas and sprite name in place.
            var hasIcon = icon != null && !string.IsNullOrEmpty(icon.IconName);
            Sprite.gameObject.SetActive(hasIcon);
            if (!hasIcon)
            {
                return;
            }

            // The atlas is fetched from the application's AtlasProvider at setup time, so
            // MainApplication.Instance must exist whenever an icon is shown.
            Sprite.atlas = MainApplication.Instance.AtlasProvider.GetAtlas(icon.Atlas);
            Sprite.spriteName = icon.IconName;
        }
    }
}
