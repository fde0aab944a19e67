/*
 * Shows one resource's icon, the player's balance and the missing amount. Each Init overload picks
 * a sprite, either by resource type or the credits sprite for premium currency, and then both pass
 * the numbers to UpdateValues. UpdateValues can also be called on its own later to refresh only
 * the numbers.
 */
using UnityEngine;

namespace UI.NWidgets.ResourceLackItem
{
    public class ResourceLackItem : MonoBehaviour
    {
        [SerializeField]
        private UISprite _uiSpriteIcon;
        
        [SerializeField]
        private UILabel _uiLabelBalance;

        [SerializeField]
        private UILabel _uiLabelLack;
        
        
        public void Init(SA.Shared.Logic.Storable.UserLogic.Resources.Type type, int balance, int lack)
        {
            // A type other than these three leaves whatever sprite the widget already had.
            switch (type)
            {
                case SA.Shared.Logic.Storable.UserLogic.Resources.Type.AM:
                    SetSprite("content_resource_am_L");
                    break;
                
                case SA.Shared.Logic.Storable.UserLogic.Resources.Type.Polymer:
                    SetSprite("content_resource_poly_L");
                    break;
                
                case SA.Shared.Logic.Storable.UserLogic.Resources.Type.Metal:
                    SetSprite("content_resource_metal_L");
                    break;
            }

            UpdateValues(balance, lack);
        }

        public void Init(int premiumBalance, int premiumLack)
        {
            SetSprite("content_resource_credits_L");
            
            UpdateValues(premiumBalance, premiumLack);
        }


        public void UpdateValues(int balance, int lack)
        {
            _uiLabelBalance.text = balance.ToString();
            // A lack of 30 is shown as "-30".
            _uiLabelLack.text = $"-{lack}";
        }


        private void SetSprite(string spriteName)
        {
            _uiSpriteIcon.spriteName = spriteName;
            // Resizes the widget to the atlas sprite's own size each time the sprite changes, so
            // icons of different sizes are not stretched.
            _uiSpriteIcon.width = _uiSpriteIcon.GetAtlasSprite().width;
            _uiSpriteIcon.height = _uiSpriteIcon.GetAtlasSprite().height;
        }
    }
}
