/*
 * News tile that shows the corporation's current news entry with the leader's name and the entry's
 * date, or a no-news text when there is no entry. Init(viewModel) must run first so the leader
 * name can be loaded. The parameterless Init subscribes to news-added events, and each new entry
 * reruns UpdateNews. Showing an entry the member has not seen asks the corporation actions to mark
 * it seen. A tap opens the news editor for the leader and shows a no-rights popup for anyone else.
 */
using System;
using QUATELOR.Localization;
using UI.Helpers;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UI.NWidgets;
using UnityEngine;
using static Client.Base.GameClientController;
using Client.Helpers;
using Client.LogicContext.Warnings;
using JetBrains.Annotations;
using QUATELOR.Common.Helpers;
using QUATELOR.Screens;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
// ReSharper disable all CompareOfFloatsByEqualityOperator

namespace UI.NScreens.NCorporationMainScreen.SubViews {

	/// <summary>
	/// Контроллер View для показа новостей Корпорации
	/// </summary>
	[UsedImplicitly]
	public class NCorporationNewsShortView : NCorporationShortView {

		public UILabel LabelContent;

        public UILabel LabelAuthor;

		public UILabel LabelTime;

		private CorporationShortViewModel _corporationDetails;

		public void Init(CorporationShortViewModel corporationDetails) {
			_corporationDetails = corporationDetails;
			Init();
		}

		public override void Init() {
			base.Init();
			GameClient.Instance.LogicContext.CorporationWarnings.CorporationNewsAddedEvent += OnCorporationNewsAddedEvent;

			UpdateNews();
		}

        private void OnCorporationNewsAddedEvent(CorporationNewsEntryInfo corporationNewsEntryInfo) {
			UpdateNews();
		}

        protected override void Clicked() {
            base.Clicked();

            var client = GameClient.Instance;
			ClientCorporationSystem clientCorporationSystem = client.CorporationSystem;
			MemberCorporationInfo myInfo = clientCorporationSystem.GetCurrentCorporation();

			if(myInfo.LeaderId == client.User.Id) {
				Core.MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.CorporationNewsEdit, new SubwindowScreenParameters());
			}
			else {
				Core.MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(NLocaleSystem.GetString("CorporationMain_NoRightsForEditingNews"));
			}
		}

		public override void Uninit() {
			GameClient.Instance.LogicContext.CorporationWarnings.CorporationNewsAddedEvent -= OnCorporationNewsAddedEvent;
			base.Uninit();
		}

		/// <summary>
		/// Обновить виджет новостей
		/// </summary>
		void UpdateNews()
		{
			var client = GameClient.Instance;
			var corporationSystem = client.CorporationSystem;
			CorporationMemberInfo memberInfo = corporationSystem.GetCurrentMemberInfo();
			MemberCorporationInfo myInfo = corporationSystem.GetCurrentCorporation();

			CorporationNewsEntryInfo lastNewsEntry = myInfo.News.Actual;

			if(lastNewsEntry == null) {
				// вообще не было новостей
				LabelContent.text = NLocaleSystem.GetString("CorporationMain_NoNews");
				// The time label is not changed here, so it keeps whatever it last held.
				LabelAuthor.text = string.Empty;
			}
			else {
				// актуальная новость
				LabelContent.text = lastNewsEntry.Message;

                // Показываем текущую новость, помечаем её прочитанной если не была таковой.
                bool isMarkAtNewsAsSeenNecessary = memberInfo.LastSeenNewsId < lastNewsEntry.Id;

				// The author shown is the leader's name, not one read from the entry; author and
				// date are both written when the asynchronous load returns.
				_corporationDetails.LoadLeaderName(result => {
                    LabelAuthor.text = result.ToUpper();
	                LabelTime.text = lastNewsEntry.Time.ToShortDateString(); 
                });


                if (isMarkAtNewsAsSeenNecessary) {
                    // The result callback is empty, so the outcome of marking is not reported
                    // here.
                    corporationSystem.Actions.MarkNewsAsSeen(lastNewsEntry.Id, result => { });
				}
			}

		}

	}
}
