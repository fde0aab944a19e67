/*
 * Client-side reactions to corporation membership changes: every override first runs the base
 * handler, then adds client UI work. Joining and removal both refresh all labels on the global map
 * when that mode is available, and removal by kick also shows a blue info popup with localized
 * text. The efficiency and salary overrides only forward to the base class.
 */
using System;
using Core;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;

namespace Client.LogicContext.Warnings
{
    public sealed class ClientCorporationWarnings : BaseCorporationWarnings
    {
        /// <summary>
        /// Only a kick shows a notice; leaving voluntarily and any other reason stay silent. Map
        /// labels refresh in every case, because membership changes what labels show.
        /// </summary>
        public override void OnRemovedFromCorporation(IBasicCorporationInfo corporationInfo,
            CorporationMemberRemovalReason reason)
        {
            base.OnRemovedFromCorporation(corporationInfo, reason);
            // messageId stays null for Leave and for any reason without a case, and the null check
            // below then skips the popup.
            string messageId = null;
            switch (reason)
            {
                case CorporationMemberRemovalReason.Leave:
                    break;
                case CorporationMemberRemovalReason.Kicked:
                    messageId = "MSG_OnKickFromAlliance";
                    break;
            }

            if (messageId != null)
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(QUATELOR.Localization.NLocaleSystem.GetString(messageId));
            }

            UpdateMapLabels();
        }

        public override void OnEfficiencyEarned(long efficiency, int salaryIncome, int assetsIncome)
        {
            base.OnEfficiencyEarned(efficiency, salaryIncome, assetsIncome);
        }

        public override void MemberSalaryTaken(int salary, DateTime time)
        {
            base.MemberSalaryTaken(salary, time);
        }

        public override void OnCorporationJoined(MemberCorporationInfo corporationInfo)
        {
            base.OnCorporationJoined(corporationInfo);
            // Joining refreshes labels just like removal, but shows no popup.
            UpdateMapLabels();
        }

        // Update Map labels
        private void UpdateMapLabels()
        {
            // GetGameMode can return null here, so the refresh only runs while a global map game
            // mode is found.
            var globalMapGameMode = MainApplication.Instance.GetGameMode<Game.GlobalMode.GlobalMapGameMode>();
            if (globalMapGameMode != null)
            {
                globalMapGameMode.ModeModel.ModeController.LabelsVisibilityController.RefreshAllLabels();
            }
        }
    }
}
