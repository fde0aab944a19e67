/*
 * Shows the fleets section of a report. It picks battle or espionage content from the report type
 * and fills that content from ReportFleetsViewModel. It then resizes the section to fit, adding
 * extra height for the background on battle reports.
 */
using UnityEngine;

namespace UI.NScreens
{
	public class ReportFleetsView : ViewExtended<ReportFleetsViewModel, ReportViewParams>
	{
		[SerializeField] private ReportFleetHeader _leftHeader;
		[SerializeField] private ReportFleetHeader _rightHeader;
		
		[SerializeField] private ReportFleetWidget _leftFleet;
		[SerializeField] private ReportFleetWidget _rightFleet;
		[SerializeField] private ReportFleetWidget _espionageFleet;
		
		[SerializeField] private GameObject _background;
		
		[SerializeField] private ReportFleetPowerWidget _espionageShipsPower;
		[SerializeField] private ReportFleetPowerWidget _espionageTurretsPower;
		
		[SerializeField] private GameObject _battleFleetsContent;
		[SerializeField] private GameObject _espionageFleetsContent;
		
		[SerializeField] private UIWidget _content;
		[SerializeField] private UIWidget _widget;
		[SerializeField] private int _heightOffset;

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);

			_battleFleetsContent.SetActive(ViewParams.ReportInfo.IsBattleReport);
			_espionageFleetsContent.SetActive(ViewParams.ReportInfo.IsEspionageReport);

			if (ViewParams.ReportInfo.IsBattleReport)
				SetupBattleFleets();
			else if (ViewParams.ReportInfo.IsEspionageReport)
				SetupEspionageFleets();

			ResizeByContent();
		}

		private void SetupBattleFleets()
		{
			_leftFleet.Setup(ViewModel.LeftTotalUnits, ViewModel.LeftDestroyedUnits, ViewModel.IsEspionage, ViewModel.EnemyShipsPower, ViewModel.ShowLeftSpacer);
			_rightFleet.Setup(ViewModel.RightTotalUnits, ViewModel.RightDestroyedUnits, ViewModel.IsEspionage, ViewModel.EnemyTurretsPower, ViewModel.ShowRightSpacer);

			// The right header is hidden for espionage reports. The left header always shows
			// boosts, and the right header shows them only when the view model allows it.
			_rightHeader.gameObject.SetActive(!ViewModel.IsEspionage);

			_leftHeader.Setup(true, ViewModel.LeftBoosts, true);
			_rightHeader.Setup(false, ViewModel.RightBoosts, ViewModel.ShowRightBoosts);
		}

		private void SetupEspionageFleets()
		{
			_espionageShipsPower.Setup(ViewModel.EnemyShipsPower);
			_espionageTurretsPower.Setup(ViewModel.EnemyTurretsPower);
			
			// Espionage shows a single fleet, the enemy's units, which the view model stores in
			// its left-side properties.
			_espionageFleet.Setup(ViewModel.LeftTotalUnits, ViewModel.LeftDestroyedUnits, ViewModel.IsEspionage, ViewModel.EnemyShipsPower, ViewModel.ShowLeftSpacer);
		}

		private void ResizeByContent()
		{
			// The background is switched off while the content is measured, then switched back on
			// only for battle reports. Example: with _heightOffset at 20, a battle report adds 20
			// to the measured height and an espionage report adds 0.
			_background.gameObject.SetActive(false);

			int heightOffset = ViewModel.ShowBackground ? _heightOffset : 0;
			UI.Helpers.ReportHelper.ResizeByContent(_content, heightOffset);
				
			_widget.height = _content.height;
			_background.gameObject.SetActive(ViewModel.ShowBackground);
		}
	}
}
