/*
 * Supplies the edit variant of the corporation form. Defaults are read from the current
 * corporation, the button gets an edit caption, and the request goes to EditCorporation. The
 * submitted values are kept in _corpEditModel because the edit result carries no data. On success
 * they are copied into the locally held current corporation, the flag edit source is detached and
 * the corporation main screen opens with history cleared.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Core.ErrorHandling;
using Core.Utilities.Other;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using UI.NDialogs.DialogMessage;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Screens;
using Object = UnityEngine.Object;
using SA.Shared.Logic.Modules.UserLogic.Corporations;

namespace UI.NScreens.NCorporationCreationScreen
{
    public class CorporationEditViewModel : CorporationModificationViewModel
    {
        /// <summary>
        /// Holds the last submitted values so the callback, whose VoidResult carries no payload,
        /// can apply them to the current corporation.
        /// </summary>
        CorporationEditModel _corpEditModel;

        /// <summary>
        /// Each getter here reads the current corporation from the corporation system, so the edit
        /// flow expects the player to already belong to one.
        /// </summary>
        public override CorporationFlag GerDefaultFlag()
        {
            return GameClient.Instance.CorporationSystem.GetCurrentCorporation().Flag;
        }

        public override GameParameters.Regions GetRegion()
        {
            return GameClient.Instance.CorporationSystem.GetCurrentCorporation().RegionCode;
        }

        public override long GetMinPower()
        {
            return GameClient.Instance.CorporationSystem.GetCurrentCorporation().MinPower;
        }

        public override void ModifyCreateButton(NLocalizedButton button)
        {
            button.SetText(NLocaleSystem.GetString("corporationcreation_btnedit"));
        }

        public override void PerformAction(string name, string tag, long minPower, GameParameters.Regions region, CorporationFlag flag)
        {
            if (!Validate(name, tag))
                return;

            _corpEditModel = new CorporationEditModel
            {
                Name = name,
                Tag = tag,
                MinPower = minPower,
                RegionCode = region,
                Flag = flag
            };

            GameClient.Instance.CorporationSystem.Management.EditCorporation(_corpEditModel, OnCorporationEditEnded);
        }

        /// <summary>
        /// On failure only the error dialog is shown and the current corporation keeps its old
        /// values.
        /// </summary>
        void OnCorporationEditEnded(VoidResult result)
        {
            if (result.Failure)
            {
                ProcessError(result.ErrorCode);
            }
            else
            {
                ClientCorporationSystem corpSystem = GameClient.Instance.CorporationSystem;

                MemberCorporationInfo corp = corpSystem.GetCurrentCorporation();

                // Copies the same five fields that PerformAction put into the edit model.
                corp.Flag = _corpEditModel.Flag;
                corp.Name = _corpEditModel.Name;
                corp.Tag = _corpEditModel.Tag;
                corp.MinPower = _corpEditModel.MinPower;
                corp.RegionCode = _corpEditModel.RegionCode;

                GameClient.Instance.FlagProvider.DettachEditSource();
                QUATELOR.QUATELORSystem.Instance.ShowScreenAndClearHistory(ScreenType.CorporationMain);
            }
        }
    }
}
