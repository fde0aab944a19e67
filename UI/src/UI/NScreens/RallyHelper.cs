/*
 * Provides static entry points that rally screens use. Storage and lookup go to the single
 * RallyProvider instance, and dialogs and screens are shown through the main application. Joining
 * goes through CanJoinRally and then JoinSlot, which either opens the send-fleet screen for the
 * rally target or shows an occupied-slot error. ShowRallyScreen chooses between the rally screen
 * and the send-fleet screen depending on whether a rally exists for the planet.
 */
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using static SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using Core;
using System.Linq;

namespace UI.NScreens
{
    public static class RallyHelper
    {
        public static int RallyCount
        {
            get
            {
                // Counts only rally missions, not reinforce missions. The query is enumerated
                // again on each read.
                return RallyProvider.Instance.GetRallies(JointMissionType.Rally).Count();
            }
        }

        public static int ReinforceCount
        {
            get
            {
                // Returns zero whatever the provider holds.
                return 0;
            }
        }

        /// <summary>
        /// Returns true when the user has no rally or their rally already targets this planet. For
        /// example, if the user is in a rally on planet A and asks about B, the result is false
        /// with cancelExisting false. With cancelExisting true, the A rally is cancelled, the
        /// current user is reset, and true is returned.
        /// </summary>
        public static bool CanJoinRally(GalaxyPlanet target, bool cancelExisting)
        {
            var rallyModel = RallyProvider.Instance.GetUserRally(RallyProvider.Instance.CurrentUser);
            if (rallyModel != null && rallyModel.Target != target && cancelExisting)
            {
                CancelRally(rallyModel);
                return true;
            }
            return rallyModel == null || rallyModel.Target == target;
        }

        public static void JoinSlot(RallyModel model, RallySlot slot, RallyUser user)
        {
            // SetUser's result picks the path: true opens the send-fleet screen for this rally,
            // and false shows the occupied-slot error.
            var result = slot.SetUser(user);
            if (result)
            {
                ShowUIScreen.ShowSendFleetForRally(model.Target, model, user);
            }
            else
            {
                ShowJoinError();
            }
        }

        /// <summary>
        /// Only shows the dialog and passes its result to callback. The cost is supplied through a
        /// lambda with the metal resource type, and nothing is charged here.
        /// </summary>
        public static void ShowBuySlotDialog(uint buySlotCost, System.Action<INUIDialogResult> callback)
        {
            var title = NLocaleSystem.GetString("rallyscreen_buy_slot");
            var text = NLocaleSystem.GetString("rallyscreen_buy_slot_description");
            var paramsYesNo = new YesNoDialogParameters(title, text, 
                                    NLocaleSystem.GetString("Common_YesBtn"), 
                                    NLocaleSystem.GetString("Common_NoBtn"),
                                    () => buySlotCost,
                                    Type.Metal,
                                    false);

            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, paramsYesNo, callback, null);
        }

        public static void ShowJoinError()
        {
            var title = NLocaleSystem.GetString("rallyscreen_error");
            var text = NLocaleSystem.GetString("rallyscreen_join_error_occupied");
            var paramsMessage = new MessageDialogParameters(title, text, 
                                    NLocaleSystem.GetString("Common_YesBtn"));

            // The result handler is empty because the message only needs to be dismissed.
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, paramsMessage, result => { }, null);
        }

        public static uint GetSlotCost()
        {
            // Every slot costs the same fixed 150, whichever rally it belongs to.
            return 150;
        }

        /// <summary>
        /// The provider stores the new model, so later GetRally calls for this target return it.
        /// </summary>
        public static RallyModel CreateRally(GalaxyPlanet target)
        {
            var user = RallyProvider.Instance.CurrentUser;
            var model = RallyProvider.Instance.CreateRally(target, user);

            return model;
        }

        public static RallyModel GetRally(GalaxyPlanet target)
        {
            return RallyProvider.Instance.GetRally(target);
        }

        public static void ShowRallyScreen(GalaxyPlanet target)
        {
            var rallyModel = GetRally(target);
            if (rallyModel != null)
            {
                ShowUIScreen.ShowRallyScreen(target);
            }
            else
            {
                // With no rally for the planet, the send-fleet screen opens with a null model for
                // the current user.
                ShowUIScreen.ShowSendFleetForRally(target, null, RallyProvider.Instance.CurrentUser);
            }
        }

        public static void CancelRally(RallyModel rallyModel)
        {
            RallyProvider.Instance.CancelRally(rallyModel);
        }
    }
}
