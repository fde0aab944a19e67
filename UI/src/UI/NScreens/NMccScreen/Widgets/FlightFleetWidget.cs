/*
 * Shows a flight's ship units as a horizontal grid of item prefabs. Setup sorts the units and
 * computes ContentHeight at once, but only sets a flag. The next LateUpdate rebuilds the items,
 * resizing the content widget first when that option is on. When the layout repositions, the
 * scroll view is told its content changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Widgets
{
    public class FlightFleetWidget : MonoBehaviour
    {
        [SerializeField]
        private UIPanel _panel;
        [SerializeField]
        private QUATELOR.Widgets.NScrollView _scrollView;
        [SerializeField]
        private UIWidget _widget;
        [SerializeField]
        private UIWidget _content;
        [SerializeField]
        private UIHorizontalLayout _layout;
        [SerializeField]
        private bool _setHeightByContent;
        [SerializeField]
        private bool _restrictToWidgetSize;
        [SerializeField]
        private List<UIRect> _anchors;
        /// <summary>
        /// Items created by FillShipsList, which are destroyed and cleared on every rebuild.
        /// </summary>
        private readonly List<FleetUnitItem> _shipItems = new List<FleetUnitItem>();

        private List<UnitInfo> _units;

        /// <summary>
        /// Set by Setup and consumed in LateUpdate, so several Setup calls in one frame cause a
        /// single rebuild.
        /// </summary>
        private bool _needSetup;

        public int ContentHeight { get; private set; }

        public void Setup(List<UnitInfo> units)
        {
            _units = Client.Helpers.UnitsHelper.SortUnitsBySize(units);

            _needSetup = true;

            ContentHeight = GetContentHeight(_units.Count);
        }

        private void SetupList()
        {
            if(_setHeightByContent)
            {
                SetContentHeight();
            }

            RemoveShipsList();
            FillShipsList(_units);

            _layout.repositionNow = true;
        }

        private void RemoveShipsList()
        {
            _shipItems.ForEach(item =>
            {
                NGUITools.Destroy(item.gameObject);
            });

            _shipItems.Clear();
        }

        private void FillShipsList(List<UnitInfo> units)
        {
            if(units == null)
            {
                return;
            }
            
            foreach(UnitInfo unit in units)
            {
                // Units with a zero or negative count get no item.
                if(unit.Count <= 0)
                {
                    continue;
                }

                FleetUnitItem fleetItem = Core.Utilities.GameObject.GameObjectUtilities.Create<FleetUnitItem>("CommonWidgets/Prefab_FleetUnitItem", _layout.gameObject);
                fleetItem.Init(GameClient.Instance.PlanetProvider.UserPlanet, unit.Id, FleetUnitItem.ShipItemNarrowType.Mcc, unit.Count);

                _shipItems.Add(fleetItem);
            }
        }

        private void SetContentHeight()
        {
            // Anchors are updated after the height change so that dependent rects follow the new
            // size.
            _content.height = ContentHeight;

            _anchors.ForEach(a => a.UpdateAnchors());
        }

        /// <summary>
        /// The number of rows comes from how many cells fit across the panel. Example: a panel
        /// width of 500 and a cell width of 120 give 4 cells per row, and 10 items give ceil(2.5) =
        /// 3 rows. A cell height of 100 and a gap of 10 then give 320, and adding twice a clip
        /// softness of 4 gives 328. The result is clamped to the widget height when restriction is
        /// on.
        /// </summary>
        private int GetContentHeight(int itemsCount)
        {
            int countByWidth = Mathf.FloorToInt(_panel.width / _layout.DefaultCellWidth);
            int countByHeight = Mathf.CeilToInt((float)itemsCount / countByWidth);

            float maxHeight = _layout.DefaultCellHeight * countByHeight + _layout.vericalGap * (countByHeight - 1);

            int height = Mathf.RoundToInt(maxHeight + _panel.clipSoftness.y * 2);

            if(_restrictToWidgetSize && _widget != null)
            {
                height = Mathf.Clamp(height, 0, _widget.height);
            }

            return height;
        }

        private void OnLayoutReposition()
        {
            if(_scrollView == null)
            {
                return;
            }

            _scrollView.OnContentRefreshed(null);
        }

        private void LateUpdate()
        {
            if(_needSetup)
            {
                _needSetup = false;

                SetupList();
            }
        }

        private void Start()
        {
            // Subscribed in Start; the handler returns early when no scroll view is assigned.
            _layout.onReposition += OnLayoutReposition;
        }
    }
}
