/*
 * Builds the reports list rows from the category model, inserting a day separator before the first
 * report of each earlier local day. It rebuilds the rows whenever the model's reports change,
 * subscribing only while active.
 */
using QUATELOR.Common.BaseMVVM;
using System;
using System.Collections.Generic;
using QUATELOR.Localization;
using UI.NScreens.NMessengerScreen.Model;
using SA.Shared.Logic.Storable.Reports;

namespace UI.NScreens
{
	public class ReportsListViewModel : ViewModelBase<ReportsListParams>
	{
		private const string FirstSeparatorKey = "reportsscreen_list_separator";
		private static readonly TimeSpan TimeSeparatorInterval = TimeSpan.FromDays(1);

		public event Action<int> ReportsChanged = index => { };

		public List<ReportsListItemParams> ItemsParams { get; private set; }

		public int MaxContentIndex => ItemsParams.Count - 1;

		public bool HasReports => Model.Reports.Count > 0;

		private ReportsScreenCategoryModel Model => ViewParams.Model;

		protected override void OnActivated()
		{
			base.OnActivated();
			Model.Reports.Changed += OnReportsChanged;
			CreateItemParams();
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();
			Model.Reports.Changed -= OnReportsChanged;
		}

		private void CreateItemParams()
		{
			ItemsParams = new List<ReportsListItemParams>();

			DateTime today = DateTime.Today;
			// Starting at today's midnight, today's reports get no separator. Each later report
			// older than the last separator's midnight opens a new one.
			DateTime lastSeparatorTime = today;
			TimeZone localZone = TimeZone.CurrentTimeZone;

			for (int i = 0; i < Model.Reports.Count; i++)
			{
				Report report = Model.Reports.Get(i);

				DateTime reportTimeLocal = localZone.ToLocalTime(report.TimeCreatedUTC);

				if (reportTimeLocal < lastSeparatorTime)
				{
					lastSeparatorTime = GetSeparatorTime(reportTimeLocal);
					// A report less than one day before today's midnight, meaning yesterday's,
					// gets the localized first separator text. Older reports get a month-and-day
					// date.
					bool isFirstSeparator = today - reportTimeLocal < TimeSeparatorInterval;
					// The text date is the last second of the report's day, for example 23:59:59
					// on that date.
					DateTime separatorTextTime = lastSeparatorTime + TimeSeparatorInterval - TimeSpan.FromSeconds(1);
					string separatorText = GetSeparatorText(separatorTextTime, isFirstSeparator);
					ItemsParams.Add(new ReportsListItemParams(separatorText));
				}

				ItemsParams.Add(new ReportsListItemParams(report));
			}
		}

		private DateTime GetSeparatorTime(DateTime reportTime)
		{
			DateTime separatorTime = reportTime - reportTime.TimeOfDay;
			return separatorTime;
		}

		private string GetSeparatorText(DateTime separatorTime, bool isFirstSeparator)
		{
			if (isFirstSeparator)
			{
				return NLocaleSystem.GetString(FirstSeparatorKey).ToUpperInvariant();
			}

			return separatorTime.ToString("M", NLocaleSystem.GetCurrentCulture()).ToUpperInvariant();
		}

		private void OnReportsChanged()
		{
			// Taken before the rebuild, so listeners receive the last index of the old list.
			int firstUpdatedIndex = MaxContentIndex;
			CreateItemParams();
			ReportsChanged(firstUpdatedIndex);
		}
	}
}
