/*
 * Salary tile that shows a chest and either a countdown to the next salary or a ready state, and
 * claims the salary on tap. Asset, salary-taken and efficiency events each rebuild the countdown
 * through UpdateSalary. Update polls the current member info every frame to pick the chest state
 * and redraws the timer about once a second. A tap that can claim sends RequestSalary and, on
 * success, plays a credits trail and shows the open chest for ChestOpenedTime seconds; otherwise
 * it shows a popup with the time left.
 */
using JetBrains.Annotations;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Logic.Transferable.Corporations;
using UI.Helpers;
using UI.NWidgets;
using UnityEngine;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Storable.Corporations;
using System;
using static Client.Base.GameClientController;
using Client.Helpers;
using QUATELOR.Widgets;
using QUATELOR;
// ReSharper disable all CompareOfFloatsByEqualityOperator

namespace UI.NScreens.NCorporationMainScreen.SubViews {

	/// <summary>
	/// Контороллер View для показа отчисления начисленной зарплаты в экране Корпорации
	/// </summary>
	[UsedImplicitly]
	public class NCorporationSalaryShortView: NCorporationShortView {

		public UILabel LabelNextSalaryLeftTime;
		
		public UISprite SalarySpriteBackgroundLight;

		/// <summary>
		/// Captures the assets object from the last UpdateSalary and returns its NextSalaryTime
		/// minus the shared current time; it is null until the first successful update and again
		/// after Uninit.
		/// </summary>
		private Func<TimeSpan> _funcTimeLeft;

		/// <summary>
		/// _inited limits Update to the time between Init and Uninit; _chestIsOpening blocks
		/// further claims while a request is pending.
		/// </summary>
		private bool _inited;
		private bool _canRequest;

		/// <summary>
		/// Indexed by the integer value of SalaryState, so the array order must match the enum.
		/// </summary>
		public GameObject[] Chest;
		public float ChestAnimationTime = 3f;
		public float ChestOpenedTime = 3f;
		
		private SalaryState _currentChestState = SalaryState.Unknown;
		private float _chestAnimationCloseCounter = 0;
		private bool _chestIsOpening;
		/// <summary>
		/// Whole-second threshold for the next timer redraw, compared with Time.time.
		/// </summary>
		private int _nextTimerUpdate = 1;

		public override void Init() {
			base.Init();
			ICorporationWarnings warnings = GameClient.Instance.LogicContext.CorporationWarnings;

			warnings.CorporationAssetsUpdatedEvent += OnCorporationAssetsUpdated;
			warnings.MemberSalaryTakenEvent += OnMemberSalaryTaken;
			warnings.EfficiencyEarnedEvent += OnEfficiencyEarned;

			_inited = true;

			LabelNextSalaryLeftTime.text = string.Empty;
			UpdateSalary();
		}

        private void OnEfficiencyEarned(long efficiency, int salaryIncome, int assetsIncome) {
		    UpdateSalary();
        }

        private void OnMemberSalaryTaken(int salary, DateTime time) {
          UpdateSalary();
        }

        private void OnCorporationAssetsUpdated(int currentSalary, int nextSalary, CorporationAssetsInfo assets) {
            UpdateSalary();
        }

        protected void Update() {
			// Before Init, during a pending claim or with no countdown yet, the label is blank and
			// the Awaiting chest is shown.
			if(!_inited || _chestIsOpening || _funcTimeLeft == null) {
				LabelNextSalaryLeftTime.text = string.Empty;
				SwitchChestState(SalaryState.Awaiting);
				return;
			}

			// The counter set on a successful claim runs down by frame time; at zero, the Awaiting
			// chest and the background light return.
			if(_currentChestState == SalaryState.Open) {
				_chestAnimationCloseCounter -= Time.deltaTime;
				if(_chestAnimationCloseCounter <= 0) {
					SwitchChestState(SalaryState.Awaiting);
					SalarySpriteBackgroundLight.gameObject.SetActive(true);
				}
				return;
			}


			var client = GameClient.Instance;
			var clientCorporationSystem = client.CorporationSystem;
			CorporationMemberInfo memberInfo = clientCorporationSystem.GetCurrentMemberInfo();

			if(memberInfo == null) {
				return;
			}

			// Both permission to request and a positive available amount are needed.
			_canRequest = memberInfo.CanRequestSalary && memberInfo.AvailableSalary > 0;
			if(_canRequest) {
				var backgroundColor = SharedSpriteHelper.SharedToColor(new SharedColor(6, 220, 169, 255));
				SalarySpriteBackgroundLight.color = backgroundColor;
				LabelNextSalaryLeftTime.color = SharedSpriteHelper.SharedToColor(new SharedColor(6, 220, 169, 109));
				LabelNextSalaryLeftTime.text = NLocaleSystem.GetString("corporation_salary_timer_complete");
				SwitchChestState(SalaryState.Available);
			}
			else {
				if(Time.time >= _nextTimerUpdate) {
					// Moves the threshold to the next whole second, e.g. Time.time 12.4 gives 13,
					// so the label redraws about once a second at any frame rate.
					_nextTimerUpdate = Mathf.FloorToInt(Time.time) + 1;
					//Выводим время таймера каждую секунду
					TimeSpan timeLeft = _funcTimeLeft();
					if(timeLeft.TotalMilliseconds >= 0) {
						var color = SharedSpriteHelper.SharedToColor(new SharedColor(10, 201, 254, 255));
						LabelNextSalaryLeftTime.color = color;
						SalarySpriteBackgroundLight.color = SharedSpriteHelper.SharedToColor(new SharedColor(10, 201, 254, 109));
						// Each part is padded to two digits, e.g. 3 h 5 min 9 s gives 03:05:09.
						var hours = timeLeft.Hours < 10 ? "0" + timeLeft.Hours : timeLeft.Hours.ToString();
						var minutes = timeLeft.Minutes < 10 ? "0" + timeLeft.Minutes : timeLeft.Minutes.ToString();
						var seconds = timeLeft.Seconds < 10 ? "0" + timeLeft.Seconds : timeLeft.Seconds.ToString();
						//Формат строки с хэштегами для выделения цвета
						// HH[0098C3]:[-]MM[0098C3]:[-]SS
						// где 0098C3 - цвет в RGB
						//Каждую НЕчетную секунду выделяем цветом
						if(_nextTimerUpdate % 2 == 0)
						{
							// The colour tags colour only the colons and are added when the
							// threshold is even, so the colons blink on alternate seconds.
							LabelNextSalaryLeftTime.text = string.Format("{0}[0098C3]:[-]{1}[0098C3]:[-]{2}", hours, minutes, seconds);
						}
						else
						{
							LabelNextSalaryLeftTime.text = string.Format("{0}:{1}:{2}", hours, minutes, seconds);
						}
					}
				}
				SwitchChestState(SalaryState.Awaiting);
			}
		}

		private void SwitchChestState(SalaryState state) {
			// A repeated state does nothing, so Update can call this every frame.
			if(_currentChestState == state) {
				return;
			}
			Chest.ForEach(x => x.gameObject.SetActive(false));

			Chest[(int)state].SetActive(true);

			_currentChestState = state;
		}

		private void UpdateSalary() {
			var client = GameClient.Instance;
			var clientCorporationSystem = client.CorporationSystem;
			MemberCorporationInfo myInfo = clientCorporationSystem.GetCurrentCorporation();
			CorporationMemberInfo myMemberInfo = clientCorporationSystem.GetCurrentMemberInfo();

			// Without a corporation or assets, the existing countdown and _canRequest are left
			// unchanged.
			if(myInfo == null || myInfo.Assets == null) {
				return;
			}

			var assets = myInfo.Assets;
			// This value ignores the available amount; Update replaces it with the stricter check
			// on its next pass.
			_canRequest = myMemberInfo != null && myMemberInfo.CanRequestSalary;
			
			_funcTimeLeft = () => assets.NextSalaryTime - SA.Common.SharedProviders.SharedTime.Instance.Now;
		}

		protected override void Clicked() {
			base.Clicked();

			// The flag is set before the request, so further taps do nothing until the callback
			// clears it.
			if(_canRequest && !_chestIsOpening) {
				_chestIsOpening = true;
				GameClient.Instance.CorporationSystem.Actions.RequestSalary(result => {
					if(uLogger.CanSendLog()) {
					uLogger.Log("Received salary with result " + result.Success);
					}
					// On failure the pending flag is cleared, so another claim can be made.
					if(!result.Success) {
						_chestIsOpening = false;
						return;
					}
					var target = transform ?? QUATELORSystem.Instance.MenuWidget.CorporationButton.transform;
					QUATELORSystem.Instance.TrailEffectSystem.PlayCredits(target, 10);
					SwitchChestState(SalaryState.Open);
					_chestIsOpening = false;
					// Update counts this down before returning to the Awaiting chest.
					_chestAnimationCloseCounter = ChestOpenedTime;
					SalarySpriteBackgroundLight.gameObject.SetActive(false);
				});

				return;
			}
			if(_funcTimeLeft != null) {
				Core.MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(
					string.Format(NLocaleSystem.GetString("corporationmain_nosalarypopup"), UI.Helpers.CommonUIHelpers.TimeToString((float)_funcTimeLeft().TotalSeconds))
				);
			}
		}

		public override void Uninit() {
			ICorporationWarnings warnings = GameClient.Instance.LogicContext.CorporationWarnings;

			warnings.CorporationAssetsUpdatedEvent -= OnCorporationAssetsUpdated;
			warnings.MemberSalaryTakenEvent -= OnMemberSalaryTaken;
			warnings.EfficiencyEarnedEvent -= OnEfficiencyEarned;
			
			// With no countdown, Update keeps the label blank until the next Init.
			_funcTimeLeft = null;

			_inited = false;

			base.Uninit();
		}
	}
}
