/*
 * Fills one side's fleet header in a report: the localized, upper-cased user or enemy title,
 * placed at one of two pivot positions, plus an optional boosts widget.
 */
using System.Collections.Generic;
using System.Linq;
using SA.ExtensionMethods;
using UI.NScreens.NMccScreen.Widgets;
using UI.NScreens.NMccScreen.Model;
using UnityEngine;
using QUATELOR.Localization;

namespace UI.NScreens
{
	public class ReportFleetHeader : MonoBehaviour
	{
		[SerializeField] private UILabel _labelHeader;
		[SerializeField] private FlightBoostsWidget _boostsWidget;
		[SerializeField] private Transform _headerOneLinePivot;
		[SerializeField] private Transform _headerTwoLinesPivot;

		private const string UserHeaderLocale = "reportscreen_fleet_user";
		private const string EnemyHeaderLocale = "reportscreen_fleet_enemy";

		public void Setup(bool isUser, IEnumerable<IBoostInfo> boosts, bool showBoosts)
		{
			var header = NLocaleSystem.GetString(isUser ? UserHeaderLocale : EnemyHeaderLocale).ToUpperInvariant();
			_labelHeader.text = header;
			_labelHeader.ProcessText();

			// The text is processed first so that the line count reflects the new title. Any count
			// of one or more uses the two-line pivot, so the one-line pivot is used only for a
			// count of zero.
			int lineCount = _labelHeader.GetLineCount();

			if (lineCount >= 1)
				_labelHeader.transform.localPosition = _headerTwoLinesPivot.localPosition;
			else
				_labelHeader.transform.localPosition = _headerOneLinePivot.localPosition;

			_boostsWidget.gameObject.SetActive(showBoosts);

			if (showBoosts)
				_boostsWidget.Setup(boosts.ToList());
		}
	}
}
