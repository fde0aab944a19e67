/*
 * Fills one quest reward entry. It writes the reward's quantity through
 * CommonUIHelpers.ReductValue, picks the sprite and atlas for the reward type, and resizes the
 * icon to fit within its original width while keeping aspect.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Client.Helpers;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Quests;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens.NQuestScreen
{
    public class NQuestRewardListItem : MonoBehaviour
    {
        #region inspector

        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _quantity;
        
        #endregion inspector

        #region private variables
        
        private bool _initialized;
        /// <summary>
        /// Replaced by the icon's width on the first Setup; 120 is only the starting value.
        /// </summary>
        private int _maxSize = 120;

        #endregion private variables

        #region private interface

        public void Setup(UserQuestRewardInfo reward)
        {
            // The width is read once, before any resize, so a reused item keeps fitting to its
            // original width rather than to a size left by an earlier sprite.
            if (_initialized == false)
            {
                this._maxSize = this._icon.width;
                _initialized = true;
            }
			
            _quantity.text = CommonUIHelpers.ReductValue(reward.Quantity);
            var spriteName = QuestHelper.GetRewardSpriteName(reward, GameParameters.ItemGrade.Common, null);
            // Ship packs show a unit sprite from the icons atlas; every other reward type uses the
            // items atlas.
            _icon.atlas = reward.RewardType == UserQuestRewardType.CustomShipPack
							? Core.MainApplication.Instance.AtlasProvider.IconsAtlas
							: Core.MainApplication.Instance.AtlasProvider.ItemsAtlas;

            this._icon.SetSpriteResizeToMaxSizeAndSnapByAspect(spriteName, this._maxSize);
        }
        
        #endregion private interface
    }
}
