/*
 * Turns a report's info into the left and right unit lists, the boosts and the layout flags that
 * the fleets view reads. Every activation clears the lists first, so any list not set for the
 * current report type is empty and not left over from an earlier report. Battle reports put the
 * user on the left and the enemy on the right. Espionage reports put the enemy's units on the
 * left.
 */
using System.Collections.Generic;
using System.Linq;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NMccScreen.Model;

namespace UI.NScreens
{
	public class ReportFleetsViewModel : ViewModelBase<ReportViewParams>
	{
		public IEnumerable<UnitInfo> LeftTotalUnits { get; private set; }
		public IEnumerable<UnitInfo> LeftDestroyedUnits { get; private set; }
		public IEnumerable<UnitInfo> RightTotalUnits { get; private set; }
		public IEnumerable<UnitInfo> RightDestroyedUnits { get; private set; }

		public IEnumerable<IBoostInfo> LeftBoosts { get; private set; }
		public IEnumerable<IBoostInfo> RightBoosts { get; private set; }
		public bool ShowRightBoosts { get; private set; }
		
		public bool ShowLeftSpacer { get; private set; }
		public bool ShowRightSpacer { get; private set; }
		public bool ShowBackground { get { return ViewParams.ReportInfo.IsBattleReport; } }
		public bool IsEspionage { get { return ViewParams.ReportInfo.IsEspionageReport; } }
		
		public long EnemyShipsPower { get { return ViewParams.ReportInfo.EnemyShipsPower.Total; } }
		public long EnemyTurretsPower { get { return ViewParams.ReportInfo.EnemyTurretsPower.Total; } }

		protected override void OnActivated()
		{
			base.OnActivated();
			
			var reportInfo = ViewParams.ReportInfo;
			
			ClearFleets();

			if (reportInfo.IsBattleReport)
				SetupBattleReport(reportInfo);
			else if (reportInfo.IsEspionageReport)
				SetupEspionageReport(reportInfo);
		}
		
		private void SetupBattleReport(ReportViewInfo reportInfo)
		{
			LeftTotalUnits = reportInfo.UserTotalUnits;
			LeftDestroyedUnits = reportInfo.UserDestroyedUnits;
			RightTotalUnits = reportInfo.EnemyTotalUnits;
			RightDestroyedUnits = reportInfo.EnemyDestroyedUnits;

			LeftBoosts = reportInfo.UserBoosts;
			RightBoosts = reportInfo.EnemyBoosts;
			ShowRightBoosts = !reportInfo.Enemy.IsPirate;

			// A side counts as empty when all of its units are in the Defense category. A side
			// with only turrets, or with no units at all, is therefore empty.
			bool isLeftFleetEmpty = LeftTotalUnits.All(u => GameParams.Instance.GetUnitParams(u.Id).Category == UnitParams.CategoryType.Defense);
			bool isRightFleetEmpty = RightTotalUnits.All(u => GameParams.Instance.GetUnitParams(u.Id).Category == UnitParams.CategoryType.Defense);

			// A spacer is shown only on the side that has ships when the other side has none. For
			// example, ships on the left and only turrets on the right give ShowLeftSpacer true
			// and ShowRightSpacer false.
			ShowLeftSpacer = isRightFleetEmpty && !isLeftFleetEmpty;
			ShowRightSpacer = isLeftFleetEmpty && !isRightFleetEmpty;
		}
		
		private void SetupEspionageReport(ReportViewInfo reportInfo)
		{
			LeftTotalUnits = reportInfo.EnemyTotalUnits;
			ShowLeftSpacer = false;
			ShowRightSpacer = false;
		}

		private void ClearFleets()
		{
			LeftTotalUnits = new List<UnitInfo>();
			LeftDestroyedUnits = new List<UnitInfo>();
			RightTotalUnits = new List<UnitInfo>();
			RightDestroyedUnits = new List<UnitInfo>();
			LeftBoosts = new List<IBoostInfo>();
			RightBoosts = new List<IBoostInfo>();
		}
	}
}
