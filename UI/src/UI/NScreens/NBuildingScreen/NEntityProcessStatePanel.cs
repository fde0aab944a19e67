/*
 * Shows the countdown of a running making or upgrade process on the entity screen and offers ways
 * to end it: a speed-up screen, a paid instant finish, a free finish, or cancel. Initialize must
 * run first, since it stores the owning screen and wires the buttons. SetState then stores the
 * process and next-level params that Update and the button handlers read. Each frame Update
 * redraws the progress bar when the remaining time moves, and at most every 0.7 s refreshes the
 * instant cost and the choice between speed-up and free. When the process is complete it tells the
 * screen once and drops the process.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using System;
using Client.Helpers;
using Core.Utilities;
using Core.Utilities.Other;
using MelveLia.UnityLogClient;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;

using SA.ExtensionMethods;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NDialogs;
using UI.NScreens.NLocalMapScreen;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NBuildingScreen
{
	public class NEntityProcessStatePanel : MonoBehaviour
	{
		public NBenefitsList Benefits;
		public WidgetButtonPremium InstantBtn;
		public NLocalizedButton SpeedUpBtn;
		public NLocalizedButton FreeBtn;
		public NLocalizedButton CancelBtn;
		public NProgressBar ProcessProgressBar;
		public NScrollView ScrollView;
		public GameObject MakingTitleLabel;
		public GameObject UpgradeTitleLabel;

		private EntityScreen                                            _superView;
		private ITimelineProcess                                         _timelineProcess;
		/// <summary>
		/// Last cost asked from the screen; the instant handler compares it with the user's premium
		/// total.
		/// </summary>
		private uint                                                     _instantSpeedUpCost;
		private PrerequisitesParams                                      _cachedNextLvlParams;
		private float                                                    _refreshTimer;
		/// <summary>
		/// Starts at zero, so the first nonzero remaining time always draws the bar.
		/// </summary>
		private TimeSpan                                                 _cachedTime   = new TimeSpan(0);
		/// <summary>
		/// Once true, SwitchToSpeedUpOrFree does nothing until SetState clears it, so the free
		/// button stays shown.
		/// </summary>
		private bool                                                     _switchedToFree;

		public void Initialize(EntityScreen superView)
		{
			ScrollView.GetComponent<UIPanel>().InitAnchors();

			_superView = superView;

			SpeedUpBtn.onClick.Add(new EventDelegate(OnSpeedUpBtnPressed));

			InstantBtn.OnButtonClickAction += OnInstantBtnPressed;

			FreeBtn.onClick.Add(new EventDelegate(OnButtonFreePressed));

			// Gives the running process up through the screen, which sends the cancel command of its kind.
			CancelBtn.onClick.Add(new EventDelegate(superView.OnProcessCanceled));
		}

		public void SetState(EntityScreen.NEntityScreenState state, ITimelineProcess process, PrerequisitesParams currentLvlParams, PrerequisitesParams nextLvlParams, bool instantly)
		{
			_cachedNextLvlParams = nextLvlParams;
			// None and Progressable hide the panel and return before the process is stored.
			bool setState = state != EntityScreen.NEntityScreenState.None && state != EntityScreen.NEntityScreenState.Progressable;
			SetActive(setState, instantly);
			if(!setState)
				return;
			_timelineProcess = process;
			switch(state)
			{
				case EntityScreen.NEntityScreenState.InMaking:
					MakingTitleLabel.SetActive(true);
					UpgradeTitleLabel.SetActive(false);

					Benefits.Setup(nextLvlParams, EventsHelper.GetSpecialBenefitsForEntityScreen(nextLvlParams));
				break;
				case EntityScreen.NEntityScreenState.InProgress:
					MakingTitleLabel.SetActive(false);
					UpgradeTitleLabel.SetActive(true);
					// An upgrade also hands Benefits the current-level params next to the
					// next-level ones.
					Benefits.Setup(nextLvlParams, EventsHelper.GetSpecialBenefitsForEntityScreen(nextLvlParams), true, currentLvlParams);
				break;
			}

			SpeedUpBtn.isEnabled = true;
			InstantBtn.Activate();
			_instantSpeedUpCost = _superView.GetInstantSpeedUpCost();
			InstantBtn.SetCost(_instantSpeedUpCost);

			// Cleared before the switch so that a free state left from an earlier process cannot
			// block the check for this one.
			_switchedToFree = false;
			SwitchToSpeedUpOrFree();

			ScrollView.GetComponent<UIPanel>().InitAnchors();
			ScrollView.OnContentRefreshed(null);
		}

		private void SetActive(bool value, bool instantly)
		{
			gameObject.SetActive(value);
		}

		protected void Update()
		{
			if(_timelineProcess == null)
				return;
			// The process is nulled after reporting, so OnProcessFinished is called once and later
			// frames return early.
			if(_timelineProcess.IsComplete)
			{
				_superView.OnProcessFinished();
				_timelineProcess = null;
				return;
			}
			
			TimeSpan timeSpan = _timelineProcess.RemainingTime;

			// Redraws only when the remaining time moves by more than a millisecond, not on every
			// frame.
			if((Math.Abs(_cachedTime.TotalSeconds - timeSpan.TotalSeconds) > 0.001f))
			{
				_cachedTime = timeSpan;
				ProcessProgressBar.SetValueTo(_cachedTime.ApplyFormatTime(NFormatHelperEnums.ValueFormatTime.Process), TimelineHelper.ProgressCountedFromOriginalDate(_timelineProcess));
			}
			
			// Throttles the cost and button refresh: after a refresh at 10.0 s, frames are skipped
			// until Time.time passes 10.7 s.
			if(_refreshTimer + 0.7f >= UnityEngine.Time.time)
				return;
			
			_refreshTimer = UnityEngine.Time.time;
			_instantSpeedUpCost = _superView.GetInstantSpeedUpCost();
			InstantBtn.SetCost(_instantSpeedUpCost);

			SwitchToSpeedUpOrFree();
		}

		public void SwitchToSpeedUpOrFree()
		{
			// Skips the check without a process, once the time has run out, or once already
			// switched to free.
			if(_switchedToFree || _timelineProcess == null || _timelineProcess.RemainingTime.TotalMilliseconds <= 0d) 
				return;
			
			// Whether finishing is free depends on the next-level params and the remaining
			// seconds.
			_switchedToFree = GameParams.Instance.SpeedUpParams.CanTimeCostFree(_cachedNextLvlParams, (float)_timelineProcess.RemainingTime.TotalSeconds);

			SpeedUpBtn.Setup(_switchedToFree ? "BTN_Free" : "N_SpeedUp");

			if(_switchedToFree)
			{
				FreeBtn.gameObject.SetActive(true);
				FreeBtn.Setup("BTN_Free");
				SpeedUpBtn.gameObject.SetActive(false);
			}
			else
			{
				SpeedUpBtn.gameObject.SetActive(true);
				SpeedUpBtn.Setup("N_SpeedUp");
				FreeBtn.gameObject.SetActive(false);
			}

			// The instant button is hidden while free and shown otherwise; SetActive is only
			// called when its state differs.
			if(InstantBtn.gameObject.activeSelf == _switchedToFree)
			{
				InstantBtn.gameObject.SetActive(!_switchedToFree);
			}
		}

		void OnButtonFreePressed()
		{
			SafeInvokers.Safe(() =>
			{
            	// Without a process or next-level params there is nothing to speed up, so the
            	// press does nothing.
            	if(_timelineProcess == null)
            		return;
            	if(_cachedNextLvlParams == null)
            		return;

            	var speedUpType = BuildingUIHelper.GetEntityTypeString(_cachedNextLvlParams);
            	// Logs the speed-up with the entity type string and the timeline id before the
            	// command is queued.
            	LogManager.SendCustomLogMessage(LogTypeEnum.speedup.ToString(), speedUpType, _timelineProcess.TimelineId + string.Empty);

            	var tryCmdParams = new SpeedUpCmd() { TimelineProcessId = _timelineProcess.TimelineId, TypeSpeedUp = speedUpType};

            	GameClient.Instance.Commander.EnqueueCommand(tryCmdParams);
            });
		}

		private void OnInstantBtnPressed()
		{
			// Ignores presses within 0.3 s of the time the screen reports for its upgrade button
			// click.
			if(Time.time - _superView.CheckUpgradeButtonClickedTime() < 0.3f)
				return;

			// Without enough premium the promo screen opens; otherwise a purchase confirmation
			// runs, and OnInstant follows only on yes.
			if(_instantSpeedUpCost > GameClient.Instance.User.PremiumModule.Total)
			{
				ShowUIScreen.ShowPromoActionsScreen();
			}
			else
				PurchasesHelper.TryPurchase(_instantSpeedUpCost, PurchasesHelper.PurchaseType.SpeedUp, delegate(INUIDialogResult result)
				{
					// A direct cast, so a result of another dialog type throws
					// InvalidCastException.
					var res = (DialogYesNo.YesNoDialogResult)result;
					if(res.YesClicked)
						_superView.OnInstant();
				});
		}

		private void OnSpeedUpBtnPressed()
		{
			if(Time.time - _superView.CheckUpgradeButtonClickedTime() < 0.3f)
				return;

			if(_timelineProcess == null)
				return;

			// Uses -1 as the level when no next-level params are cached.
			int level = (_cachedNextLvlParams != null) ? _cachedNextLvlParams.Level : -1;
			// The cost method is passed as a delegate, so the speed-up screen can ask for a fresh
			// cost.
			ShowUIScreen.ShowSpeedUpScreen(_cachedNextLvlParams, _timelineProcess, _superView.GetInstantSpeedUpCost, level);
		}
	}
}
