/*
 * Lays out one fleet in a report as separate ship and turret lists, each built from its total and
 * destroyed units, then repositions the table that holds them.
 */
using System.Collections.Generic;
using Client.Helpers;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace UI.NScreens
{
	public class ReportFleetWidget : MonoBehaviour
	{
		[SerializeField] private ReportUnitsList _shipsList;
		[SerializeField] private ReportUnitsList _turretsList;
		[SerializeField] private GameObject _shipsLabel;
		[SerializeField] private GameObject _turretsLabel;
		[SerializeField] private GameObject _shipListSpacer;
		[SerializeField] private UITable _table;

		public void Setup(IEnumerable<UnitInfo> totalUnits, IEnumerable<UnitInfo> destroyedUnits, bool isEspionage, long power, bool showSpacer)
		{
			// Null inputs become empty lists, so the split and the list setup always receive
			// lists. Only the totals are sorted by size; destroyed units keep their order.
			totalUnits = totalUnits ?? new List<UnitInfo>();
			destroyedUnits = destroyedUnits ?? new List<UnitInfo>();
			totalUnits = UnitsHelper.SortUnitsBySize(totalUnits);

			var shipsTotal = new List<UnitInfo>();
			var turretsTotal = new List<UnitInfo>();
			var shipsDestroyed = new List<UnitInfo>();
			var turretsDestroyed = new List<UnitInfo>();

			UnitsHelper.SplitUnits(totalUnits, shipsTotal, turretsTotal);
			UnitsHelper.SplitUnits(destroyedUnits, shipsDestroyed, turretsDestroyed);

			bool hasShips = shipsTotal.Count > 0;
			bool hasTurrets = turretsTotal.Count > 0;

			if (_shipListSpacer != null)
			{
				_shipListSpacer.SetActive(showSpacer);
			}

			// Espionage reports show both lists and their labels even when they are empty.
			// Otherwise each list is shown only when it has units, and both lists are still set up
			// in either case.
			_shipsList.gameObject.SetActive(hasShips || isEspionage);
			_turretsList.gameObject.SetActive(hasTurrets || isEspionage);

			if (_shipsLabel != null)
				_shipsLabel.SetActive(hasShips || isEspionage);

			if (_turretsLabel != null)
				_turretsLabel.SetActive(hasTurrets || isEspionage);
				
			_shipsList.Setup(shipsTotal, shipsDestroyed);
			_turretsList.Setup(turretsTotal, turretsDestroyed);
			_table.Reposition();
		}
	}
}
