/*
 * Static helpers for the fleet presets UI. Each one builds localized dialog parameters, shows the
 * dialog through the application's DialogManager, and passes the outcome back through the caller's
 * callback. The buy and remove dialogs are yes/no prompts. The not-enough-ships and
 * no-units-selected dialogs are error messages with a single button.
 */
using System;
using Core;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Deprecated.Dialogs;
using UI.Helpers;
using QUATELOR.Localization;
using QUATELOR.Screens;
using UI.NDialogs;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using UI.NSubScreens;
using UI.NSubScreens.NUnitInfoSubScreen;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public static class PresetsHelper
    {
        /// <summary>
        /// If the user's premium balance cannot cover slotCost, the promo actions screen opens
        /// instead, no dialog appears and callback is never called. Otherwise the yes/no dialog
        /// gets the cost through getPrice, and its result goes straight to callback.
        /// </summary>
        public static void ShowBuySlotDialog(uint slotCost, Action<INUIDialogResult> callback)
        {
            if (!GameClient.Instance.User.PremiumModule.Has(slotCost))
            {
                UI.Helpers.ShowUIScreen.ShowPromoActionsScreen();
                return;
            }
            string title = NLocaleSystem.GetString("sendfleetscreen_presets_buy_slot");
            string message = NLocaleSystem.GetString("sendfleetscreen_presets_buy_description");

            var parameters = new YesNoDialogParameters(
                title: title, 
                text: message,
                buttonYesText: NLocaleSystem.GetString("Common_YesBtn"),
                buttonNoText: NLocaleSystem.GetString("Common_NoBtn"),
                getPrice: () => slotCost );

            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, parameters, callback);
        }

        /// <summary>
        /// Captures item in the closure so the callback receives the dialog result together with
        /// the preset item it concerns.
        /// </summary>
        public static void ShowRemoveSlotDialog(UnitPresetItem item, Action<INUIDialogResult, UnitPresetItem> callback)
        {
            string title = NLocaleSystem.GetString("sendfleetscreen_presets_remove");
            string message = NLocaleSystem.GetString("sendfleetscreen_presets_remove_description");

            var parameters = new YesNoDialogParameters(
                title: title,
                text: message,
                buttonYesText: NLocaleSystem.GetString("Common_YesBtn"),
                buttonNoText: NLocaleSystem.GetString("Common_NoBtn"));

            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, parameters,
                (result) =>
                {
                    callback(result, item);
                });
        }

        /// <summary>
        /// The dialog result is ignored. Closing the message always calls callback with the slot
        /// that was passed in.
        /// </summary>
        public static void ShowNotEnoughShipsDialog(Action<PresetSlot> callback, PresetSlot slot)
        {
            string message = NLocaleSystem.GetString("sendfleetscreen_presets_missing_ships_description");

            var parameters = new MessageDialogParameters(
                title: string.Empty,
                text: message,
                buttonText: NLocaleSystem.GetString("Common_YesBtn"),
                icon: DialogIcon.Error);

            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, parameters,
                (result) => { callback(slot); });
        }

        public static void ShowNoUnitsSelectedDialog()
        {
            string message = NLocaleSystem.GetString("sendfleetscreen_presets_no_ships_selected");

            var parameters = new MessageDialogParameters(
                title: string.Empty,
                text: message,
                buttonText: NLocaleSystem.GetString("Common_YesBtn"),
                icon: DialogIcon.Error);

            // No follow-up action is needed, so an empty handler is passed for the result.
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, parameters,
                (result) => { });
        }
    }
}
