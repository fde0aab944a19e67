/*
 * Gates purchases behind a confirmation step. Costs under 300 invoke the callback at once with a
 * positive Yes/No result. Higher costs open a localized Yes/No dialog whose text is chosen by
 * purchase type and formatted with the cost. The item overload works out the cost from the item's
 * parameters and always uses the item wording, while the other overload takes a ready cost and a
 * type. The callback is either called synchronously or handed to the dialog manager, never both.
 */
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using UI.NDialogs.DialogYesNo;
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Client.Helpers
{
    public abstract class PurchasesHelper
    {
        /// <summary>
        /// Confirmation threshold: a cost of 299 skips the dialog, while 300 shows it.
        /// </summary>
        private const int DEFAULT_PREMIUM_VALUE = 300;

        protected PurchasesHelper()
        {
        }

        public static void TryPurchase(GameParameters.ItemParams item, System.Action<INUIDialogResult> callback)
        {
            // Cost is computed for a quantity of one, with the user's Power cast to float.
            var cost = item.CalculateTotalCost(1, (float)GameClient.Instance.User.Power);

            if (cost < DEFAULT_PREMIUM_VALUE)
            {
                callback(new YesNoDialogResult(true));
            }
            else
            {
                var title = NLocaleSystem.GetString("purchase_confirmation_title");
                var text = string.Format(GetConfirmationText(PurchaseType.Item), cost);
                var yesNoParameters = new YesNoDialogParameters(title, text, NLocaleSystem.GetString("Common_YesBtn"),
                    NLocaleSystem.GetString("Common_NoBtn"), string.Empty);

                Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, yesNoParameters,
                    callback);
            }
        }

        public static void TryPurchase(uint cost, PurchaseType type, System.Action<INUIDialogResult> callback)
        {
            if (cost < DEFAULT_PREMIUM_VALUE)
            {
                callback(new YesNoDialogResult(true));
            }
            else
            {
                var title = NLocaleSystem.GetString("purchase_confirmation_title");
                // The cost is the format argument, so the localized text decides where it appears.
                var text = string.Format(GetConfirmationText(type), cost);
                var yesNoParameters = new YesNoDialogParameters(title, text, NLocaleSystem.GetString("Common_YesBtn"),
                    NLocaleSystem.GetString("Common_NoBtn"), string.Empty);

                Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, yesNoParameters,
                    callback);
            }
        }

        /// <summary>
        /// SpeedUp, Upgrade and Technology have their own wording; Item, InstaBuild, InstaResearch
        /// and any other value fall through to the item text.
        /// </summary>
        private static string GetConfirmationText(PurchaseType type)
        {
            switch (type)
            {
                case PurchaseType.SpeedUp:
                    return NLocaleSystem.GetString("purchase_confirmation_process");
                case PurchaseType.Upgrade:
                    return NLocaleSystem.GetString("purchase_confirmation_instant_upgrade");
                case PurchaseType.Technology:
                    return NLocaleSystem.GetString("purchase_confirmation_instant_technology");
                default:
                    return NLocaleSystem.GetString("purchase_confirmation_item");
            }
        }

        public enum PurchaseType
        {
            Item,
            SpeedUp,
            Upgrade,
            Technology,
            InstaBuild,
            InstaResearch,
        }
    }
}
