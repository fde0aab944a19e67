/*
 * Fills the corporation header: tag and name, leader name, power, assets, an income value with an
 * arrow and colour for its sign, and the flag. Init must first receive the view model through the
 * one-argument overload, because SetValues uses it for the asynchronous leader-name and stats
 * loads. Init subscribes to corporation updates, which rerun SetValues while the user is still in
 * a corporation, and Uninit detaches that handler.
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
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;


namespace UI.NScreens.NCorporationMainScreen.SubViews {

	/// <summary>
	/// Контроллер View для показа деталей Корпорации
	/// </summary>
	[UsedImplicitly]
	public class NCorporationDetailsView: NBaseView {

		public UILabel LabelCorporationName;
		public UILabel LabelCorporationPower;
		public UILabel LabelLeaderName;
		
		public UILabel LabelCorporationAssets;
		public UILabel LabelCorporationIncome;

		[SerializeField] protected UISprite IncomeSprite;

		[SerializeField] protected GalaxyEntityFlagV2 FlagWidget;

		/// <summary>
		/// Must be assigned before SetValues runs, because both loads below call into it.
		/// </summary>
		private CorporationShortViewModel _corporationDetails;

		public void Init(CorporationShortViewModel corporationDetails) {
			_corporationDetails = corporationDetails;
			Init();


		}

		public override void Init() {
			base.Init();
			
			var client = GameClient.Instance;

			ClientCorporationWarnings warnings = client.LogicContext.CorporationWarnings as ClientCorporationWarnings;

			warnings.CorporationUpdatedEvent += OnCorporationUpdated;

			SetValues();
			
		}

		private void SetValues() {
			var client = GameClient.Instance;
			ClientCorporationSystem clientCorporationSystem = client.CorporationSystem;
			MemberCorporationInfo myInfo = clientCorporationSystem.GetCurrentCorporation();
			var corporationModule = GameClient.Instance.User.Corporations;
			LabelCorporationName.text = CorporationsUIHelper.PrepareTagWithBraces(corporationModule.Tag) + " " +corporationModule.Name;
			
			// Both loads are asynchronous, so these labels are filled when the callbacks run,
			// possibly after this method returns.
			_corporationDetails.LoadLeaderName(result => {
                LabelLeaderName.text = result.ToUpper();
			});

			_corporationDetails.LoadCorporationStats(result => {
				if(result == null) {
					uLogger.Log("LoadCorporationStats returned null", uLogLevel.Warning);
				}
				// A null result is logged and shown as power 0.
				LabelCorporationPower.text = CommonUIHelpers.PowerValueFormat(result?.Power ?? 0);
			});

			CorporationAssetsInfo assetsInfo = myInfo.Assets;

			// Shown assets include the salary pool and income includes the salary delta; e.g.
			// Assets 500, Salary 100, AssetsIncome 20, SalaryDelta -30 gives 600 and -10.
			int corporationAssets = assetsInfo.Assets + assetsInfo.Salary;
			int corporationIncome = assetsInfo.AssetsIncome+assetsInfo.SalaryDelta;
			string pref = string.Empty;
			if(corporationIncome>=0) {
				pref = "+";

				// DeltaAngle gives the shortest signed difference to 270 degrees; beyond 90 the
				// sprite is turned half a circle, so repeated calls settle on one angle. E.g. z 90
				// gives 180 and flips to 270, while z 270 gives 0 and stays.
				if(System.Math.Abs(Mathf.DeltaAngle(IncomeSprite.transform.rotation.eulerAngles.z, 270))>90f) {
					IncomeSprite.transform.Rotate(new Vector3(0,0,180));
				}

				IncomeSprite.color = new Color(0.18f, 0.84f, 0.43f);
			}
			else if(corporationIncome<0) {
				pref = "-";

				if(System.Math.Abs(Mathf.DeltaAngle(IncomeSprite.transform.rotation.eulerAngles.z, 90))>90f) {
					IncomeSprite.transform.Rotate(new Vector3(0,0,180));
				}

				IncomeSprite.color = new Color(0.84f, 0.18f, 0.18f);
			}
			
			LabelCorporationAssets.text = corporationAssets.ToString();
			// The sign comes from pref and the digits from Abs, so -10 shows as -10 and 15 as +15.
			LabelCorporationIncome.text = pref + System.Math.Abs(corporationIncome);
			FlagWidget.SetupUser(inCorporation: true, flag: myInfo.Flag, blueEmptyFlag: true);
		}

		private void OnCorporationUpdated(MemberCorporationInfo allianceInfo, CorporationMemberInfo memberInfo)
		{
			// Updates are ignored once the user has left, since SetValues reads the current
			// corporation.
			if(GameClient.Instance.User.Corporations.InCorporation)
			{
				SetValues();
			}
		}

		public override void Uninit() {
			ClientCorporationWarnings warnings = GameClient.Instance.LogicContext.CorporationWarnings as ClientCorporationWarnings;

			warnings.CorporationUpdatedEvent -= OnCorporationUpdated;
			base.Uninit();
		}

	}
}
