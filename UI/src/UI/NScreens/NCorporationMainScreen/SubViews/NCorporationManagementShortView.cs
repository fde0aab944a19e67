/*
 * Management tile whose layout and click action depend on whether the current user is the
 * corporation leader. In Init the leader sees the main label and others see the members container.
 * On click the leader opens the corporation creation screen with a fresh edit model, and anyone
 * else gets a no-rights info popup.
 */
using Core;
using JetBrains.Annotations;
using QUATELOR;
using QUATELOR.Localization;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens.NCorporationCreationScreen;
using UI.NScreens.NCorporationMainScreen.SubViews;
using UI.NScreens.NCorporationMembersScreen;
using UnityEngine;
using static Client.Base.GameClientController;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using UI.NWidgets;

namespace UI.NScreens.NCorporationMainScreen.SubViews {
	/// <summary>
	/// View Менеджмента для главного экрана Корпорации
	/// </summary>
	[UsedImplicitly]
	public class NCorporationManagementShortView: NCorporationShortView {

		[SerializeField] private GameObject _containerMembers;
		[SerializeField]private GameObject _mainLabel;


		public override void Init() {
			base.Init();
			var client = GameClient.Instance;
			ClientCorporationSystem clientCorporationSystem = client.CorporationSystem;
			MemberCorporationInfo myInfo = clientCorporationSystem.GetCurrentCorporation();

			// Checked only at Init, so the layout stays as it is if leadership changes while the
			// screen is open.
			if(myInfo.LeaderId==client.User.Id) {
				_containerMembers.SetActive(false);
				_mainLabel.SetActive(true);
			}
			else {
				_containerMembers.SetActive(true);
				_mainLabel.SetActive(false);
			}
			

		}

		protected override void Clicked() {
			// The base click shows the coming-soon notice when the tile is locked; the code below
			// runs either way.
			base.Clicked();

			var client = GameClient.Instance;
			ClientCorporationSystem clientCorporationSystem = client.CorporationSystem;
			MemberCorporationInfo myInfo = clientCorporationSystem.GetCurrentCorporation();

			if(myInfo.LeaderId == client.User.Id) {
				QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationCreation, new NCorporationCreationScreenParameters(new CorporationEditViewModel(), true, false));
			}
			else {
				Core.MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(NLocaleSystem.GetString("CorporationMain_NoRightsForManagement"));
			}
		}

	}
}
