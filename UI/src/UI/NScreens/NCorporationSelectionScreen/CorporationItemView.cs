/*
 * Renders one corporation row in the selection list and handles joining that corporation. Activate
 * copies the view model's tag, name, power, capitalization, member count, flag and region into the
 * widgets, and stores the corporation. It wires the join button only for corporations that do not
 * require approval. Pressing join goes through the client's application system. Its callback
 * either opens the corporation main screen with history cleared or shows a message dialog chosen
 * by result and error code. The callback reads the stored corporation, so Activate must have run
 * before any join result arrives.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
namespace UI.NScreens.NCorporationSelectionScreen
{
    using System;
    using Core;
    using UI.Helpers;
    using UI.NDialogs.DialogMessage;
    using QUATELOR.Common;
    using Client.Wrappers;
    using static QUATELOR.Common.Helpers.NFormatHelperEnums;
    using QUATELOR.Deprecated.Dialogs;
    using QUATELOR.Localization;
    using QUATELOR.Widgets.Buttons;
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
    using SA.Shared.Logic.Commands.Results;
    using SA.Shared.Logic.Parameters;
    using SA.Shared.Logic.Storable.Corporations;
    using SA.Shared.Logic.Transferable.Corporations;
    using UI.NWidgets;
    using UnityEngine;

    public class CorporationItemView
        : MonoBehaviour, IListItem<CorporationFullViewModel, ICorporationSelectionScreen>
    {
        [SerializeField]
        protected UIButton ButtonDetails;

        [SerializeField]
        protected UILabel LabelTag;

        [SerializeField]
        protected UILabel LabelName;

        [SerializeField]
        protected UILabel LabelMembersCount;

        [SerializeField]
        protected UILabel LabelEntranceType;

        [SerializeField]
        protected UILabel LabelPower;

        [SerializeField]
        protected UILabel LabelCapitalization;

        [SerializeField]
        protected NLocalizedButton ButtonJoin;

        [SerializeField]
        protected GalaxyEntityFlagV2 FlagWidget;

        [SerializeField]
        protected UISprite RegionSprite;
        
        /// <summary>
        /// Corporation from the latest Activate call, overwritten each time; the join result
        /// handler reads its minimum power for the rejection messages.
        /// </summary>
        private CorporationExtendedInfo _corporationInfo;
        
        public void Activate(CorporationFullViewModel source, ICorporationSelectionScreen parent)
        {
            LabelTag.text = CorporationsUIHelper.PrepareTagWithBraces(source.Corporation.Info.Tag);
            LabelName.text = source.Corporation.Info.Name;
            LabelPower.text = ValueFormatHelper.ApplyFormatLong(source.Corporation.Stats.Power, ValueFormatLong.Default);
            // Shown capitalization is assets plus salary; for example 1,000 assets and 250 salary
            // display as 1,250 before formatting.
            // Only a member's view of the corporation carries its assets; others show none.
            var assets = (source.Corporation.Info as SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo)?.Assets;
            LabelCapitalization.text = ValueFormatHelper.ApplyFormatLong(assets == null ? 0 : assets.Assets + assets.Salary, ValueFormatLong.Default);
            // Member count is shown against the game-wide size cap; for example, 12 members with a
            // cap of 30 display as "12/30".
            LabelMembersCount.text = source.Corporation.MembersCount + "/" + GameParameters.GameParams.Instance.CorporationMaxSize;
            
            FlagWidget.SetupUser(true, source.Corporation.Info.Flag, false);
            // The sprite name comes from the region enum name, lower-cased with every "region"
            // substring removed; a value named RegionEurope would give "europe".
            RegionSprite.spriteName = source.Corporation.Info.RegionCode.ToString().ToLower().Replace("region", string.Empty);

            _corporationInfo = source.Corporation;

            // Corporations that require request approval get no join button at all in this row.
            if (source.Corporation.Info.RequiresRequestApproval)
            {
                ButtonJoin.gameObject.SetActive(false);
            }
            else
            {
                ButtonJoin.gameObject.SetActive(true);
                // Clearing first keeps a single handler when the same item is activated again for
                // another corporation; without it, one press would send several applications.
                ButtonJoin.onClick.Clear();
                ButtonJoin.onClick.Add(
                    new EventDelegate(() =>
                                          {
                                              var applicationSystem = GameClient.Instance.ClientCorporationApplications;
                                              // When the application system says no application is
                                              // possible right now, the press does nothing and
                                              // shows no dialog.
                                              if (!applicationSystem.CanApplyToAnyCorporationNow())
                                              {
                                                  return;
                                              }

                                              // The lambda captures source, so the id sent is the
                                              // one for the corporation this row showed when it
                                              // was activated.
                                              applicationSystem.ApplyToCorporation(
                                                  source.Corporation.Info.CorporationId,
                                                  OnCorporationJoinedResult);
                                          }));
            }
        }

        
        /// <summary>
        /// Maps the application outcome to UI. Success replaces navigation history with the
        /// corporation main screen. A rejection picks its dialog by error code, and any other
        /// result shows the generic join-failed dialog.
        /// </summary>
        private void OnCorporationJoinedResult(ClientCorporationApplications.ApplicationResult result, ErrorCode error)
        {
            if (result == ClientCorporationApplications.ApplicationResult.Success)
            {
                QUATELOR.QUATELORSystem.Instance.ShowScreenAndClearHistory(QUATELOR.Screens.ScreenType.CorporationMain);
            }
            else if (result == ClientCorporationApplications.ApplicationResult.Rejection)
            {
                if (error == ErrorCode.Corporation_PowerLimitNotMet)
                {
                    string message;
                    // On a power-limit rejection where the user's power is below the stored
                    // minimum, the formatted message shows that minimum; for example, power 800
                    // against a minimum of 1,000 shows 1,000. Otherwise the unformatted message is
                    // used.
                    if (GameClient.Instance.User.Power < _corporationInfo.Info.MinPower)
                    {
                        message = NLocaleSystem.GetString("Corporation_OnCorporationJoinRejected_LowPower_Format_Message");
                        message = string.Format(message, _corporationInfo.Info.MinPower);
                    }
                    else
                    {
                        message = NLocaleSystem.GetString("Corporation_OnCorporationJoinRejected_LowPower_Message");
                    }

                    MainApplication.Instance.DialogManager.Show(
                        QUATELORDialogType.Message,
                        new MessageDialogParameters(
                            NLocaleSystem.GetString("Corporation_OnCorporationJoinRejected_LowPower_Title"),
                            message,
                            NLocaleSystem.GetString("Common_OkBtn")));
                }
                else if (error == ErrorCode.Corporation_MembersLimit)
                {
                    MainApplication.Instance.DialogManager.Show(
                        QUATELORDialogType.Message,
                        new MessageDialogParameters(
                            NLocaleSystem.GetString("corporation_oncorporationjoinrejected_manymembers_title"),
                            string.Format(NLocaleSystem.GetString("corporation_oncorporationjoinrejected_manymembers_message"), _corporationInfo.Info.MinPower),
                            NLocaleSystem.GetString("Common_OkBtn")));
                }
                else
                {
                    // Rejections with any other error code fall back to the same generic dialog
                    // that non-rejection results get.
                    MainApplication.Instance.DialogManager.Show(
                        QUATELORDialogType.Message,
                        new MessageDialogParameters(
                            NLocaleSystem.GetString("Corporation_OnCorporationJoinFailed_Title"),
                            NLocaleSystem.GetString("Corporation_OnCorporationJoinFailed_Message"),
                            NLocaleSystem.GetString("Common_OkBtn")));
                }
            }
            else
            {
                MainApplication.Instance.DialogManager.Show(
                    QUATELORDialogType.Message,
                    new MessageDialogParameters(
                        NLocaleSystem.GetString("Corporation_OnCorporationJoinFailed_Title"),
                        NLocaleSystem.GetString("Corporation_OnCorporationJoinFailed_Message"),
                        NLocaleSystem.GetString("Common_OkBtn")));
            }
        }
    }
}
