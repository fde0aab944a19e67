/*
 * Binds the report screen's view model to the report view, the history list and six buttons.
 * Activation hides content and rebuilds it. While subscribed, a report change rebuilds everything,
 * a loaded target entity refreshes the attack and share buttons, and a changed report list
 * refreshes previous and next. Button clicks only forward to the view model.
 */
using System;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Storable.Reports;
using UI.Helpers;
using UnityEngine;
using UnityEngine.Serialization;

namespace UI.NScreens
{
	public class ReportScreenView : ScreenViewExtended<ReportScreenViewModel, NReportScreen.NReportScreenParameters>
	{
		[SerializeField]
		private ReportView _reportView;
		[SerializeField]
		private ReportHistoryList _historyList;

		[SerializeField]
		private UIButton _previousButton;
		[SerializeField]
		private UIButton _nextButton;
		[SerializeField]
		private UIButton _favoritesButton;
		[SerializeField]
		private UIButton _shareButton;
		[SerializeField]
		private UIButton _mapButton;
		[SerializeField]
		private UIButton _attackButton;

		[SerializeField]
		private ReportScreenVisualController _visualController;

		public void HideFx()
		{
			_reportView.HideFx();
		}
		
		#region Base methods

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);
			// Content is hidden before SetupContent rebuilds it; OnSetupContent ends by starting
			// the visual controller's update tween.
			_visualController.HideContent();

			SetupContent();
		}

		protected override void OnDeactivated(bool instantly)
		{
			base.OnDeactivated(instantly);
			_reportView.Deactivate(false);
			_historyList.Deactivate(false);
		}

		protected override void Subscribe()
		{
			base.Subscribe();
			// Every handler added here is removed in Unsubscribe, so additions and removals must
			// stay paired.
			ViewModel.ReportChanged += OnReportChanged;
			ViewModel.TargetEntityLoaded += SetupActionButtons;
			ViewModel.ReportsChanged += OnReportsChaged;
			_historyList.ReportSelected += OnReportSelected;
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();
			ViewModel.ReportChanged -= OnReportChanged;
			ViewModel.TargetEntityLoaded -= SetupActionButtons;
			ViewModel.ReportsChanged -= OnReportsChaged;
			_historyList.ReportSelected -= OnReportSelected;
		}

		private void OnReportSelected(Report report)
		{
			ViewModel.SetReport(report);
		}

		protected override void OnSetupContent()
		{
			base.OnSetupContent();

			// The report is laid out before the buttons, and the favorites state is read after the
			// action buttons.
			SetupReport();

			SetupNavigationButtons();
			SetupActionButtons();
			_favoritesButton.isEnabled = ViewModel.CanToggleFavorites;

			_visualController.StartUpdateTween();
		}

		private void SetupReport()
		{
			var reportViewInfo = ReportHelper.GetReportViewInfo(ViewModel.CurrentReport);
			// Space reserved for history items, e.g. ItemSize 100 times 3 history reports gives
			// 300, passed to the report view's layout.
			var historySpace = _historyList.ItemSize*ViewModel.HistoryReportsCount;
			var contentParams = new ReportContentParams(reportViewInfo, ViewModel.Model, historySpace);
			_reportView.Setup(contentParams);

			if (ViewModel.ShowHistory)
			{
				// The list gets the report content height minus that reserved space; for example,
				// 1000 minus 300 leaves 700.
				var listHeight = _reportView.GetContentHeight() - historySpace;
				var listParams = new ReportHistoryListParams(reportViewInfo, ViewModel.Model, listHeight);
				_historyList.Setup(listParams);
			}
			else
			{
				// Clearing removes items left from a previous report when this one shows no
				// history.
				_historyList.Clear();
			}

			// Repositioning runs last, after both the report view and the history list have their
			// content.
			_reportView.Reposition();
		}

		private void SetupNavigationButtons()
		{
			_previousButton.isEnabled = ViewModel.CanShowPrevious;
			_nextButton.isEnabled = ViewModel.CanShowNext;
		}

		private void SetupActionButtons()
		{
			_attackButton.isEnabled = ViewModel.CanAttack;
			_shareButton.isEnabled = ViewModel.CanShare;
		}

		private void OnReportChanged()
		{
			SetupContent();
		}

		/// <summary>
		/// A changed report list affects only whether previous and next are available, so only
		/// those buttons are refreshed.
		/// </summary>
		private void OnReportsChaged()
		{
			SetupNavigationButtons();
		}

		#endregion

		#region UI logic

		private void OnPreviousButtonClick()
		{
			ViewModel.ShowPrevious();
		}

		private void OnNextButtonClick()
		{
			ViewModel.ShowNext();
		}

		private void OnFavoritesButtonClick()
		{
			ViewModel.ToggleFavorites();
		}

		private void OnShareButtonClick()
		{
			ViewModel.ShareReport();
		}

		private void OnMapButtonClick()
		{
			ViewModel.ShowEnemyOnMap();
		}

		private void OnAttackButtonClick()
		{
			ViewModel.Attack();
		}

		#endregion

		private void Start()
		{
			// AddIfNotPresent keeps each click handler from being registered twice on the same
			// button.
			_previousButton.onClick.AddIfNotPresent(OnPreviousButtonClick);
			_nextButton.onClick.AddIfNotPresent(OnNextButtonClick);
			_favoritesButton.onClick.AddIfNotPresent(OnFavoritesButtonClick);
			_shareButton.onClick.AddIfNotPresent(OnShareButtonClick);
			_mapButton.onClick.AddIfNotPresent(OnMapButtonClick);
			_attackButton.onClick.AddIfNotPresent(OnAttackButtonClick);
		}
	}
}
