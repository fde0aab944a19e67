/*
 * Supplies the creation variant of the corporation form. Its defaults are empty: the default flag,
 * no region and zero minimum power. It puts a create caption on the submit button and sends a
 * create request to the corporation management system. On success it detaches the flag edit
 * source, shows a success message and opens the corporation main screen with history cleared.
 * Failures go to the shared error dialog of the base class.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Core.ErrorHandling;
using Core.Utilities.Other;
using QUATELOR.Widgets.Buttons;
using Game.LocalMode.Behaviour.Buildings;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using UI.NDialogs.DialogMessage;
using UI.NScreens.NCorporationFlagSelectionScreen;
using UnityEngine;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Screens;

namespace UI.NScreens.NCorporationCreationScreen
{
    public class CorporationCreationViewModel : CorporationModificationViewModel
    {
        public override CorporationFlag GerDefaultFlag()
        {
            return default(CorporationFlag);
        }

        public override GameParameters.Regions GetRegion()
        {
            return GameParameters.Regions.RegionNone;
        }

        public override long GetMinPower()
        {
            return 0;
        }

        public override void ModifyCreateButton(NLocalizedButton button)
        {
            button.SetText(NLocaleSystem.GetString("CorporationCreation_BtnCreate"));
        }

        /// <summary>
        /// Validation runs locally first, so an offensive name or tag shows its dialog and no
        /// request is sent. The flag argument is the one the form screen read from the flag edit
        /// source.
        /// </summary>
        public override void PerformAction(string name, string tag, long minPower, GameParameters.Regions region, CorporationFlag flag)
        {
            if (!Validate(name, tag))
                return;

            CorporationCreationModel model = new CorporationCreationModel
            {
                Name = name,
                Tag = tag,
                MinPower = minPower,
                RegionCode = region,
                Flag = flag
            };

            GameClient.Instance.CorporationSystem.Management.CreateCorporation(model, OnCorporationCreatingEnded);
        }

        /// <summary>
        /// Result callback of the create request. On success the order is: detach the flag edit
        /// source, show the message dialog, then switch to the corporation main screen with history
        /// cleared.
        /// </summary>
        void OnCorporationCreatingEnded(DataResult<CorporationCreationInfo> result)
        {
            if (result.Failure)
            {
                ProcessError(result.ErrorCode);
            }
            else
            {
                GameClient.Instance.FlagProvider.DettachEditSource();
                Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                    new MessageDialogParameters(NLocaleSystem.GetString("corporationcreation_creationsuccesstitle"),
                        NLocaleSystem.GetString("corporationcreation_creationsuccessdescription"),
                        "OK"));
                QUATELOR.QUATELORSystem.Instance.ShowScreenAndClearHistory(ScreenType.CorporationMain);
            }
        }
    }
}
