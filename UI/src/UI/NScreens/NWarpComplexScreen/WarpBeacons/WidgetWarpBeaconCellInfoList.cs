/*
 * Fills the moved and lost sections with pooled unit-item widgets. Setup hides all shown items and
 * returns them to a queue. It then takes items from that queue or creates new ones from the
 * prefab, parents them under the recovered or lost layout, and hides whichever section is empty.
 * Two frames later the table is enabled and repositioned.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NHyperBunker;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
	public class WidgetWarpBeaconCellInfoList : MonoBehaviour
	{
		[SerializeField] private QUATELOR.Widgets.NScrollView _scrollView;
		[SerializeField] private UIWidget _widthFitWidget;
		[SerializeField] private NTableWrapper _tableWrapperUnits;
		[SerializeField] private GameObject _shipItemPrefab;
		[SerializeField] private UIHorizontalLayout _layoutRecoveredUnits;
		[SerializeField] private UIHorizontalLayout _layoutLostUnits;
		[SerializeField] private NTable _containerTable;
		[SerializeField] private GameObject _containerRecovered;
		[SerializeField] private GameObject _containerLost;
		
		/// <summary>
		/// Items now shown; the queue below holds hidden items ready for reuse.
		/// </summary>
		private readonly List<NWidgetUnitItem> _usedWidgetShipItems = new List<NWidgetUnitItem>();
		private readonly Queue<NWidgetUnitItem> _poolWidgetShipItems = new Queue<NWidgetUnitItem>();

		public void Setup(List<UnitInfo> movedUnits, List<UnitInfo> lostUnits)
		{
			ReleaseAllWidgetShipItems();

			foreach (UnitInfo unit in movedUnits)
				AddWidgetShipItem(_layoutRecoveredUnits.gameObject, unit, true);

			foreach (UnitInfo unit in lostUnits)
				AddWidgetShipItem(_layoutLostUnits.gameObject, unit, false);

			_containerRecovered.SetActive(movedUnits.Count > 0);
			_containerLost.SetActive(lostUnits.Count > 0);

			MainApplication.Instance.CoroutineManager.StartCoroutine(this, RepositionTable());
		}

		/// <summary>
		/// The wrapper is enabled one frame after the items change, and the table repositions one
		/// frame after that.
		/// </summary>
		private IEnumerator RepositionTable()
		{
			yield return null;
			_tableWrapperUnits.gameObject.SetActive(true);

			yield return null;
			_containerTable.repositionNow = true;
		}

		private void AddWidgetShipItem(GameObject parent, UnitInfo unitInfo, bool recovered)
		{
			GameObject itemGameObject;
			NWidgetUnitItem widgetShipItem;
			// Pooled items are only reparented. New items get NWidgetUnitItem and have their
			// button disabled once, and that state carries over when they are reused.
			if (_poolWidgetShipItems.Count > 0)
			{
				widgetShipItem = _poolWidgetShipItems.Dequeue();
				widgetShipItem.transform.parent = parent.transform;
				itemGameObject = widgetShipItem.gameObject;
			}
			else
			{
				itemGameObject = NGUITools.AddChild(parent, _shipItemPrefab);
				widgetShipItem = itemGameObject.AddComponent<NWidgetUnitItem>();
				widgetShipItem.DisableButton();
			}
			_usedWidgetShipItems.Add(widgetShipItem);

			widgetShipItem.Init(new UnitSharedData(unitInfo.AsFleetUnit()));
			itemGameObject.SetActive(true);
		}

		private void ReleaseAllWidgetShipItems()
		{
			foreach (NWidgetUnitItem widgetShipItem in _usedWidgetShipItems)
			{
				// Released items are deactivated and hidden, not destroyed.
				widgetShipItem.Dectivate();
				widgetShipItem.gameObject.SetActive(false);
				_poolWidgetShipItems.Enqueue(widgetShipItem);
			}
			_usedWidgetShipItems.Clear();
		}

		private void ReleaseWidgetShipItem(NWidgetUnitItem widgetShipItem)
		{
			widgetShipItem.gameObject.SetActive(false);
			_usedWidgetShipItems.Remove(widgetShipItem);
			_poolWidgetShipItems.Enqueue(widgetShipItem);
		}
	}
}
