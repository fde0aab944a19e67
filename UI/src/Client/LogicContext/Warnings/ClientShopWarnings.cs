/*
 * Shows low-priority green info popups when shop items are bought, activated or used. Each
 * override runs its base handler first. The popup text is a localized template filled with the
 * item's localized name.
 */
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using QUATELOR.Popups;

using RTPIDefs = QUATELOR.Popups.PopupParamsBase.PopupParamsType;

using Core;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Client.Context;

namespace Client.LogicContext.Warnings
{
    public class ClientShopWarnings : BaseShopWarnings
    {
        /// <summary>
        /// Read from the MainApplication singleton on every access rather than stored in a field.
        /// </summary>
        private UIPopupSystem PopupSystem => MainApplication.Instance.UIPopupSystem;
    
        #region Items
        public override void OnItemBought(Item item, ItemParams itemParams, bool isPromo)
        {
            base.OnItemBought(item, itemParams, isPromo);
            // Promo purchases produce no popup here. Ordinary purchases do.
            if (!isPromo)
            {
                PopupSystem.CreateGreenInfoPopup(string.Format(NLocaleSystem.GetString("Popup_ItemBought"),
                    NItemsLocalizationHelper.GetItemName(itemParams)), UIPopupSystem.PopupPriority.Low, RTPIDefs.Unknown);
            }
        }

        public override void OnItemActivated(Item item, ItemParams itemParams)
        {
            base.OnItemActivated(item, itemParams);
            // Activation always shows a popup, whatever the item type.
            PopupSystem.CreateGreenInfoPopup(string.Format(NLocaleSystem.GetString("Popup_ItemActivated"),
                NItemsLocalizationHelper.GetItemName(itemParams)), UIPopupSystem.PopupPriority.Low, RTPIDefs.Unknown);
        }

        public override void OnItemUsed(Item item, ItemParams itemParams)
        {
            base.OnItemUsed(item, itemParams);
            // Using a Pocket or Token item shows no popup. Using any other item type does.
            if (itemParams.Type != ItemParams.ItemType.Pocket && itemParams.Type != ItemParams.ItemType.Token)
            {
                PopupSystem.CreateGreenInfoPopup(string.Format(NLocaleSystem.GetString("Popup_ItemUsed"),
                    NItemsLocalizationHelper.GetItemName(itemParams)), UIPopupSystem.PopupPriority.Low, RTPIDefs.Unknown);
            }
        }
    #endregion
    }
}
