/*
 * Members tile that shows the member count against the maximum corporation size, plus a counter of
 * new members. Init(collection, widget) must run before the parameterless Init, which starts the
 * asynchronous member load. On tap, the parent widget's width is passed to the members screen.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using static Client.Base.GameClientController;
using Core;
using JetBrains.Annotations;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using System.Collections.Generic;
using System.Linq;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UI.NScreens.NCorporationMembersScreen;
using UI.NWidgets;

namespace UI.NScreens.NCorporationMainScreen.SubViews {

	/// <summary>
	/// View Состава Корпорации на Главном экране Корпорации
	/// </summary>
	[UsedImplicitly]
	public class NCorporationMembersShortView: NCorporationShortView {

		public QUATELORNotificationCounter Counter;

		public UILabel LabelCount;

		CorporationMembersCollection _members;
		private UIWidget _parentWidget;

		public void Init(CorporationMembersCollection corporationMembers,UIWidget parentWidget) {
			_parentWidget = parentWidget;
			_members = corporationMembers;
			Init();
		}

		public override void Init() {
			base.Init();
			// Counter and label are cleared first, so stale values are not shown while the load is
			// pending.
			Counter.Set(0, 0);
			LabelCount.text = string.Empty;
			_members.LoadMembers((List<CorporationMemberFullViewModel> results) => {

				LabelCount.text = results.Count + "/" + GameParameters.GameParams.Instance.CorporationMaxSize;

				var store = GameClient.Instance.MembersStore;
				// Gives the loaded user ids to the members store and then shows the number it
				// reports as new; e.g. 12 members with a maximum of 30 shows 12/30.
				store.OnLoaded(results.Select(x => x.Info.UserId).ToList());
				int newCount = store.GetNewCount();
				Counter.Set(newCount, 1);
			});
		}

		protected override void Clicked() {
			base.Clicked();
			MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.CorporationMembers, new CorporationMembersScreenParams(_parentWidget.width));
		}

	}
}
