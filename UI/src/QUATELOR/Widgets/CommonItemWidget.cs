using UI.NScreens;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NPromoScreen;
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// An item of an offer shown through the common item icon (icon, grade frame and count).
    /// </summary>
    public class CommonItemWidget : MonoBehaviour
    {
        [SerializeField] private ItemIconWidget _itemIcon;

        private ItemIconWidget ItemIcon => _itemIcon != null ? _itemIcon : (_itemIcon = GetComponentInChildren<ItemIconWidget>(true));

        public void Setup(NPromoOffersScreenOfferItemModel model)
        {
            var hasItem = model != null && model.Item != null;
            gameObject.SetActive(hasItem);
            if (!hasItem)
            {
                return;
            }

            ItemIcon.Setup(new LeagueItemRewardInfo(model.Item));
        }
    }
}
