/*
 * Unity view for one row of the reports list, drawing either a date separator or a report from its
 * ReportsListItemViewModel. On activation it fills in the target info, type and read states,
 * resource labels, power text and local date and time. A click raises ReportSelected with the
 * row's report. LateUpdate watches the widget's visibility and asks the view model to refresh the
 * row's new status when it appears; the view model answers through NewStatusChanged, which drives
 * the fading new-report mark.
 */
using Client;
using DG.Tweening;
using System;
using System.Linq;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using QUATELOR.Localization;
using QUATELOR.Common.BaseMVVM;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using UI.NScreens.NMessengerScreen.Model;
using QUATELOR.Widgets;
using UnityEngine;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using QUATELOR.Common.Helpers.NConstants;

namespace UI.NScreens
{
	public class ReportsListItem : ViewExtended<ReportsListItemViewModel, ReportsListItemParams>
	{
		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public event Action<Report> ReportSelected = r => { };

		[SerializeField] private GalaxyEntityInfoWidgetV2 _targetInfo;
		[SerializeField] private GameObject _recourcesContent;
		[SerializeField] private UIGrid _resourcesGrid;
		[SerializeField] private UILabel _polymerLabel;
		[SerializeField] private UILabel _metalLabel;
		[SerializeField] private UILabel _antimatterLabel;
		[SerializeField] private UILabel _powerLabel;
		[SerializeField] private UILabel _dateLabel;
		[SerializeField] private UILabel _timeLabel;
		[SerializeField] private UIWidget _widget;
		[SerializeField] private ReportsListItemVisualController _visualController;

		private bool _prevVisibleStatus;

		/// <summary>
		/// Inactive rows report -1, which is distinct from the separator id of -100.
		/// </summary>
		public int ItemId => IsActive ? ViewParams.ItemId : -1;

		public void SetHeight(int height)
		{
			_widget.height = height;
		}

		protected override void Subscribe()
		{
			base.Subscribe();
			ViewModel.NewStatusChanged += OnNewStatusChanged;
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();
			ViewModel.NewStatusChanged -= OnNewStatusChanged;
		}

		private void OnNewStatusChanged(TimeSpan newTimeLeft)
		{
			_visualController.SetNewStatus(newTimeLeft);
		}

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);

			// Reset so that the first visible frame after activation counts as a hidden-to-visible
			// change.
			_prevVisibleStatus = false;

			if (ViewParams.IsSeparator)
			{
				_visualController.SetupSeparator(ViewParams.SeparatorText);
				// Separator rows stop here because the view model sets up no report data for them.
				return;
			}

			if (_targetInfo != null)
			{
				_targetInfo.gameObject.SetActive(true);
				_targetInfo.Setup(ViewModel.TargetInfo, GalaxyEntityInfoFormat.ReportsList);
			}
			_visualController.SetupReportType(ViewModel.ReportType, ViewModel.IsAttacker, ViewModel.IsPlayerWin);
			_visualController.SetupReadStatus(ViewModel.IsRead);

			_recourcesContent.SetActive(ViewModel.ShowResources);
			SetupResourceLabel(_polymerLabel, ViewModel.Polymer);
			SetupResourceLabel(_metalLabel, ViewModel.Metal);
			SetupResourceLabel(_antimatterLabel, ViewModel.Antimatter);
			_powerLabel.gameObject.SetActive(ViewModel.ShowPower);
			_powerLabel.text = ViewModel.PowerText;
			if (_dateLabel != null && _timeLabel != null)
			{
				SetupReportTime();
			}

			_resourcesGrid.repositionNow = true;
		}

		private void SetupResourceLabel(UILabel label, double value)
		{
			// The magnitude is always formatted unsigned. In diff mode a minus sign is added for
			// negative values, so -1500 shows as "-" plus the formatted 1500, while a value within
			// double.Epsilon of zero gets no sign. Negative values use the overflow colour in
			// either mode.
			string formattedValue = CommonUIHelpers.ReductValue(Math.Abs(value), false, NumberShorting.Any);
			if (ViewModel.ShowResourceDiff)
			{
				string sign = value > 0 ? string.Empty : "-";
				if (Math.Abs(value) < double.Epsilon)
				{
					sign = string.Empty;
				}
				formattedValue = sign + formattedValue;
			}
			label.text = formattedValue;
			label.color = value >= 0 ? NColoursHelper.ResourceValueNormalColor : NColoursHelper.ValueOverflowColor;
		}

		private void SetupReportTime()
		{
			DateTime reportTime = ViewParams.Report.TimeCreatedUTC.ToLocalTime();
			var cultureInfo = NLocaleSystem.GetCurrentCulture();
			// The date uses the current locale culture and is upper-cased; the time uses that
			// culture's long time pattern.
			_dateLabel.text = reportTime.ToString("d MMMM yyyy", cultureInfo).ToUpperInvariant();
			_timeLabel.text = reportTime.ToString("T", cultureInfo);
		}

		private void OnClick()
		{
			if (!IsActive)
				return;

			ReportSelected(ViewParams.Report);
		}

		private void LateUpdate()
		{
			if (!IsActive)
				return;

			bool currVisibleStatus = _widget.isVisible;
			// Only the edge from hidden to visible triggers a refresh, so the seen time is taken
			// when the row first shows, not on every frame.
			if (!_prevVisibleStatus && currVisibleStatus)
			{
				ViewModel.RefreshNewStatus();
			}
			_prevVisibleStatus = currVisibleStatus;
		}
	}
}
