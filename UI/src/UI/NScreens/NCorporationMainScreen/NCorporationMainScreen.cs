/*
 * Corporation main screen that builds its view models on activation, initialises each sub-view in
 * turn and tears them down when hiding finishes. One CorporationCombinedViewModel is shared: its
 * Details feed both the details and news views, and its Members feed the members tile. A
 * RallyEventMonitor lives as long as the screen, and its count events drive the rally and
 * reinforce tiles, which are hidden while their count is zero. If the player is removed from the
 * corporation, the screen switches to the base screen and clears the history.
 */
using Core;
using static Client.Base.GameClientController;
using JetBrains.Annotations;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using UI.Helpers;
using UI.NScreens.NCorporationCreationScreen;
using UI.NScreens.NCorporationMainScreen.SubViews;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UI.NScreens.NCorporationMembersScreen;
using UI.NWidgets;
using UnityEngine;
using Client.LogicContext.Warnings;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;

namespace UI.NScreens.NCorporationMainScreen {
    [UsedImplicitly]
	public class NCorporationMainScreen : QUATELORScreen {

		[SerializeField]
		private UIWidget _contentContainer;

		public NCorporationDetailsView DetailsView;

        public NCorporationNewsShortView NewsShortView;
		public NCorporationManagementShortView ManagementShortView;

		public NCorporationMembersShortView MemberShortView;
		public NCorporationSalaryShortView SalaryShortView;

		public NCorporationRallyShortView RallyShortView;
		public NCorporationReinforceShortView ReinforceShortView;

		public UITable TopRowTable;
		public UITable BottomRowTable;

		public override ScreenType ScreenType {
			get {
				return ScreenType.CorporationMain;
			}
		}

		CorporationCombinedViewModel _corporation;
		private RallyEventMonitor _rallyEventMonitor;

		protected override void ActivateContents(AbstractScreenParameters parameters) {
			base.ActivateContents(parameters);

			// Recreated on every activation, so data loaded during an earlier showing is not
			// reused.
			_corporation = new CorporationCombinedViewModel();
			_rallyEventMonitor = new RallyEventMonitor();
			// The monitor's events are only subscribed at the end of this method, so the two
			// explicit refreshes below set the tiles' initial state.
			_rallyEventMonitor.Activate();

			DetailsView.Init(_corporation.Details);
		    NewsShortView.Init(_corporation.Details);
			ManagementShortView.Init();

			// The content container is passed so the members tile can give its width to the
			// members screen.
			MemberShortView.Init(_corporation.Members,_contentContainer);

			SalaryShortView.Init();

			RallyShortView.Init ();
			ReinforceShortView.Init ();


			RefreshRallyView ();
			RefreshReinforceView ();

			Subscribe();
		}

		protected override void ScreenHideFinished() {
			// Handlers are detached before the monitor is deactivated and the views are
			// uninitialised, so no refresh reaches a torn-down view.
			Unsubscribe();

			_rallyEventMonitor.Deactivate();
			DetailsView.Uninit();

            NewsShortView.Uninit();
			ManagementShortView.Uninit();
			MemberShortView.Uninit();
			SalaryShortView.Uninit();

			RallyShortView.Uninit ();
			ReinforceShortView.Uninit ();

			base.ScreenHideFinished();

		}

		private void Subscribe() {
			ClientCorporationWarnings warnings = (ClientCorporationWarnings)GameClient.Instance.LogicContext.CorporationWarnings;
			warnings.RemovedFromCorporationEvent += OnRemovedFromCorporation;

			_rallyEventMonitor.RallyCountChanged += RefreshRallyView;
			_rallyEventMonitor.ReinforceCountChanged += RefreshReinforceView;
		}

		private void Unsubscribe() {
			ClientCorporationWarnings warnings = (ClientCorporationWarnings)GameClient.Instance.LogicContext.CorporationWarnings;
			warnings.RemovedFromCorporationEvent -= OnRemovedFromCorporation;

			_rallyEventMonitor.RallyCountChanged -= RefreshRallyView;
			_rallyEventMonitor.ReinforceCountChanged -= RefreshReinforceView;
		}

		private void OnRemovedFromCorporation(IBasicCorporationInfo infi, CorporationMemberRemovalReason reason) {
			var app = MainApplication.Instance;
			app.QUATELORSystem.ShowScreenAndClearHistory(ScreenType.Base);
		}

		void RefreshRallyView () {
			// A count of zero hides the tile; the label is still refreshed so it is correct when
			// the tile is shown again.
			RallyShortView.gameObject.SetActive (RallyHelper.RallyCount > 0);
			RallyShortView.RefreshRallyCount ();

			// Showing or hiding a tile changes the row, so the table is asked to lay out its
			// children again.
			TopRowTable.repositionNow = true;
		}

		void RefreshReinforceView () {
			ReinforceShortView.gameObject.SetActive (RallyHelper.ReinforceCount > 0);
			ReinforceShortView.RefreshReinforceCount ();

			BottomRowTable.repositionNow = true;
		}
	}
}
