/*
 * Switches a report row's visuals. It toggles between item and separator content, and sets the
 * report type and read states through the view state controller. It also fades the new-report mark
 * with a DOTween tween.
 */
using DG.Tweening;
using System;
using SA.Shared.Logic.Storable.Reports;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportsListItemVisualController : MonoBehaviour
	{
		[SerializeField] private GameObject _itemContent;
		[SerializeField] private GameObject _separatorContent;
		[SerializeField] private UILabel _separatorLabel;
		[SerializeField] private UIWidget _newReportMark;
		[SerializeField] private ViewStateControllerReportsListItem _viewStateController;

		private Tween _tweener;

		public void SetupReportType(Report.ReportType reportType, bool isAttacker, bool isPlayerWin)
		{
			_itemContent.gameObject.SetActive(true);
			_separatorContent.gameObject.SetActive(false);

			var manager = VSM_ReportsListItem.Managers.VSM_ReportsListItem_ReportType;
			// Espionage is the fallback state for any report type the switch does not handle.
			VSM_ReportsListItem.VSM_ReportsListItem_ReportType state = VSM_ReportsListItem.VSM_ReportsListItem_ReportType.Espionage;
			switch (reportType)
			{
				case Report.ReportType.Battle:
					if (isAttacker)
					{
						// The battle state follows the user's side and result: attack win or fail,
						// defence win or fail.
						state = isPlayerWin ? VSM_ReportsListItem.VSM_ReportsListItem_ReportType.AttackWin : VSM_ReportsListItem.VSM_ReportsListItem_ReportType.AttackFail;
					}
					else
					{
						state = isPlayerWin ? VSM_ReportsListItem.VSM_ReportsListItem_ReportType.DefenceWin : VSM_ReportsListItem.VSM_ReportsListItem_ReportType.DefenceFail;
					}
					break;
				case Report.ReportType.Espionage:
					state = VSM_ReportsListItem.VSM_ReportsListItem_ReportType.Espionage;
					break;
				case Report.ReportType.DefenderEspionage:
					state = VSM_ReportsListItem.VSM_ReportsListItem_ReportType.EnemySpyDetected;
					break;
			}
			// The manager and the state are passed to the controller as their enum member names.
			_viewStateController.SwitchIntoState(manager.ToString(), state.ToString());
		}

		public void SetupReadStatus(bool read)
		{
			var manager = VSM_ReportsListItem.Managers.VSM_ReportsListItem_ReadStatus;
			var state = read ? VSM_ReportsListItem.VSM_ReportsListItem_ReadStatus.Read : VSM_ReportsListItem.VSM_ReportsListItem_ReadStatus.Unread;
			_viewStateController.SwitchIntoState(manager.ToString(), state.ToString());
		}

		public void SetNewStatus(TimeSpan newTimeLeft)
		{
			// Any running fade is killed first, so a new status restarts the timing instead of
			// stacking tweens.
			if (_tweener != null)
			{
				_tweener.Kill();
				_tweener = null;
			}

			if (newTimeLeft <= TimeSpan.Zero)
			{
				_newReportMark.alpha = 0;
			}
			else
			{
				_newReportMark.alpha = 1;
				float time = (float)newTimeLeft.TotalSeconds;
				// The mark stays fully visible for the remaining time, then fades to 0 over one
				// second. Example: 3 seconds left keeps it visible for 3 seconds and it is gone by
				// second 4. Zero or negative time hides it at once.
				_tweener = DOTween.To(() => _newReportMark.alpha, value => _newReportMark.alpha = value, 0, 1).SetEase(Ease.OutSine).SetAutoKill(true).SetDelay(time);
			}
		}

		public void SetupSeparator(string separatorText)
		{
			_itemContent.gameObject.SetActive(false);
			_separatorContent.gameObject.SetActive(true);
			_separatorLabel.text = separatorText;
		}
	}
}
