/*
 * Builds a strip of shipyard unit items from a list of unit ids, keeps one item highlighted at a
 * time and reports each selection upward. Set creates one item per id in list order, so an item's
 * position in FleetItems matches its id's index in the stored id list, and ScrollTo relies on that
 * match to scroll to and click the right item. Item clicks arrive in FleetItemClickedHandler,
 * which moves the highlight and raises OnSelected with the unit id and whether the new index lies
 * after the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class ShipyardItemsPanel : MonoBehaviour
    {
        [SerializeField]
        private UIScrollView _scrollView;
        [SerializeField]
        private UITable _itemsTable;

        private ShipyardUnitItem _selectedFleetItem;
        private int _selectedIndex;
        
        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check even when no one
        /// has subscribed.
        /// </summary>
        public Action<string, bool> OnSelected = (s, b) => { };
        
        public readonly List<ShipyardUnitItem> FleetItems = new List<ShipyardUnitItem>();
        private List<string> _unitsIds;

        public void UpdateFleetItem(string unitId)
        {
            var item = FleetItems.FirstOrDefault(f => f.ShipId == unitId);
            
            if (item != null)
            {
                item.UpdateView();
            }
        }
        public void Set(List<string> unitsIds)
        {
            _unitsIds = unitsIds;
            const string modelPath = "QUATELORScreens/ShipyardScreen/ShipyardUnitItem";
            var mainApplication = MainApplication.Instance;
            var mainResources = mainApplication.MainResources;
           
            for (var i = 0; i < unitsIds.Count; i++)
            {
                var item =  mainResources
                    .GetAndCreate(modelPath).Instance
                    .GetComponent<ShipyardUnitItem>();
                NGUITools.AddInstanceChild(_itemsTable.gameObject, item.gameObject);

                item.Initialize();
                // The loop index is passed with the id so that a click later reports the item's
                // position in the strip.
                item.Activate(new ShipyardUnitItemParams(unitsIds[i], i), false);
                item.OnClicked += FleetItemClickedHandler;
                FleetItems.Add(item);
            }
            // Lays the table out once, after every item has been added.
            _itemsTable.Reposition();
        }

        public void ChangePlanet()
        {
        }
        public void ScrollToBegin()
        {
            _scrollView.SetDragAmount(0, 0, false);
            if (FleetItems.Count > 0)
            {
                FleetItems[0].EmulateClick();
            }
        }
        public void ScrollTo(string unitId)
        {
            if (_unitsIds != null)
            {
                var index = _unitsIds.IndexOf(unitId);
                if (index >= 0)
                {
                    var width = (int) _scrollView.GetComponent<UIPanel>().width;
                    var maxIcons = width / 166;
                    // maxIcons is the panel width divided by 166, rounded down; if all ids fit,
                    // the drag stays at 0, otherwise the index is scaled over the overflow and
                    // capped at 1. Example: width 830 gives 5, so with 12 ids index 3 gives 3 / 7
                    // ≈ 0.43 and index 7 gives 1.
                    _scrollView.SetDragAmount(_unitsIds.Count <= maxIcons? 0 : Mathf.Min(index * 1f / (_unitsIds.Count - maxIcons), 1f), 0, false);
                    FleetItems[index].EmulateClick();
                }    
            }
        }

        private void FleetItemClickedHandler(string unitId, int index, ShipyardUnitItem fleetItem)
        {
            if (_selectedFleetItem != null)
            {
                _selectedFleetItem.DeselectThisItem();
            }
            _selectedFleetItem = fleetItem;
            _selectedFleetItem.SelectThisItem();
            // The flag is true only when the new index is larger than the last one; _selectedIndex
            // starts at 0, so a first click on item 0 reports false.
            OnSelected(unitId, index > _selectedIndex);
            _selectedIndex = index;
        }
    }
}
