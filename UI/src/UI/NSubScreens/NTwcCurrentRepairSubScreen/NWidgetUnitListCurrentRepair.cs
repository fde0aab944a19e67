/*
 * Shows a list of units in a table inside a scroll view and reuses item objects between calls.
 * Setup grows the pool until it holds at least one item per unit. It activates the first
 * units.Count items with their units and deactivates the rest, so the pool never shrinks; with 5
 * items and 3 units, items 3 and 4 are deactivated. The table and then the scroll view are
 * refreshed so the layout matches.
 */
using System.Collections.Generic;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.NTwcCurrentRepairSubScreen
{
    public class NWidgetUnitListCurrentRepair : MonoBehaviour
    {
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private NTableWrapper _tableWrapper;
        [SerializeField] private GameObject _tableGameObject;
        [SerializeField] private GameObject _unitItemPrefab;

        private List<NWidgetUnitSimpleItem> _unitItems = new List<NWidgetUnitSimpleItem>();

        public void Setup(IList<UnitInfo> units)
        {
            while (_unitItems.Count < units.Count)
            {
                var itemObject = NGUITools.AddChild(_tableGameObject, _unitItemPrefab);
                _unitItems.Add(itemObject.AddComponent<NWidgetUnitSimpleItem>());
            }

            for (int i = 0; i < _unitItems.Count; i++)
            {
                if (i < units.Count)
                {
                    _unitItems[i].Activate(units[i]);
                }
                else
                {
                    _unitItems[i].Deactivate();
                }
            }

            _tableWrapper.RefreshWithTable();
            _scrollView.OnContentRefreshed();
        }
    }
}
