/*
 * Header view of a report screen that shows the title state, the creation date and time, and the
 * participants. On activation it sets the title state, time and enemy boosts. It then toggles
 * battle or espionage content and fills the matching entity widgets from the view model. Espionage
 * reports from either side also show the enemy's power. The context menu button appears only when
 * the view model allows it and opens the menu at the button's position.
 */
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Logic.Storable.Reports;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportTitle : ViewExtended<ReportTitleViewModel, ReportViewParams>
	{
		[SerializeField] private UILabel _labelDate;
		[SerializeField] private UILabel _labelTime;
		[SerializeField] private UIButton _contextMenuButton;
		
		[SerializeField] private ReportEntityInfoWidget _playerInfo;
		[SerializeField] private ReportEntityInfoWidget _enemyInfo;
		[SerializeField] private ReportEntityInfoWidget _espionageEnemyInfo;

		[SerializeField] private GameObject _battleContent;
		[SerializeField] private GameObject _espionageContent;
		
		[SerializeField] private GameObject _enemyPowerContent;
		[SerializeField] private UILabel _enemyPowerLabel;

		[SerializeField] private FlightBoostsWidget _boosts;

		[SerializeField] private ViewStateControllerReportTitle _viewStateController;

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);
			SetupReportName();
			SetupTime();
			SetupBoosts();
			
			_battleContent.SetActive(ViewModel.IsBattleReport);
			_espionageContent.SetActive(ViewModel.IsEspionage);
			_contextMenuButton.gameObject.SetActive(ViewModel.ShowContextMenuButton);

			if (ViewModel.IsBattleReport)
			{
				// Only the player's side gets the blue empty-flag option.
				_playerInfo.Setup(ViewModel.Player, true);
				_enemyInfo.Setup(ViewModel.Enemy, false);
			}
			else if (ViewModel.IsEspionage)
			{
				// The blue empty flag is used only when the player is the spy.
				_espionageEnemyInfo.Setup(ViewModel.Enemy, ViewModel.IsPlayerEspionage);
			}
			
			_enemyPowerContent.SetActive(ViewModel.IsEspionage);

			if (ViewModel.IsEspionage)
			{
				// ReductFormatLong shortens the power value for display.
				_enemyPowerLabel.text = NAnimatedData.ReductFormatLong(ViewModel.EnemyPower);
			}
		}

		private void SetupBoosts()
		{
			_boosts.gameObject.SetActive(ViewModel.ShowEnemyBoosts);
			
			if (ViewModel.ShowEnemyBoosts)
			{
				_boosts.Setup(ViewModel.EnemyBoosts);
			}
		}
		
		private void SetupTime()
		{
			// CreateTime is shown in local time using the current locale. The date shows the day,
			// full month name and year in uppercase, and the time uses the culture's long time
			// pattern.
			var localTime = ViewParams.ReportInfo.CreateTime.ToLocalTime();
			var culture = NLocaleSystem.GetCurrentCulture();
			
			_labelDate.text = localTime.ToString("d MMMM yyyy", culture).ToUpperInvariant();
			_labelTime.text = localTime.ToString("T", culture);
		}
		
		/// <summary>
		/// Maps the report type to a title view state. Battle reports pick by attacker role and
		/// outcome, so a defender who lost gets DefenceFail. The espionage types map to their own
		/// states, and any other type keeps the AttackWin default.
		/// </summary>
		private void SetupReportName()
		{
			var manager = VSM_ReportTitle.Managers.VSM_ReportTitle_Manager;
			var state = VSM_ReportTitle.VSM_ReportTitle_Manager.AttackWin;
			
			switch (ViewParams.ReportInfo.Type)
			{
				case Report.ReportType.Battle:
					state = ViewModel.IsAttacker 
						? (ViewModel.IsPlayerWin 
							? VSM_ReportTitle.VSM_ReportTitle_Manager.AttackWin 
							: VSM_ReportTitle.VSM_ReportTitle_Manager.AttackFail)
						: (ViewModel.IsPlayerWin 
							? VSM_ReportTitle.VSM_ReportTitle_Manager.DefenceWin 
							: VSM_ReportTitle.VSM_ReportTitle_Manager.DefenceFail);
					break;
				
				case Report.ReportType.Espionage:
					state = VSM_ReportTitle.VSM_ReportTitle_Manager.Espionage;	
					break;
				
				case Report.ReportType.DefenderEspionage:
					state = VSM_ReportTitle.VSM_ReportTitle_Manager.EnemySpyDetected;	
					break;
			}
			
			
			_viewStateController.SwitchIntoState(manager.ToString(), state.ToString());
		}

		private void ShowContextMenu()
		{
			ViewModel.ShowContextMenu(_contextMenuButton.transform.position);
		}
		
		private void Start()
		{
			// Registers the click handler; AddIfNotPresent keeps a repeated call from adding it
			// twice.
			_contextMenuButton.onClick.AddIfNotPresent(ShowContextMenu);
		}
	}
}
