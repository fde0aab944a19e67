/*
 * Lists ship types as a grid of items, one per type id, and reports which one the player picks.
 * Data given to UpdateItemList before the first frame is only stored; the first Update that finds
 * data sets IsInited, insets the wrapper anchors and rebuilds the list at once, then raises
 * OnScrollerInited. Each rebuild reuses or creates items, hides those with a count of zero, picks
 * the column count from the screen aspect and repositions the grid. Pressing an item selects it,
 * deselects every other one and raises OnShipSelectedAction with its type id and widget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.QUATELOR.Common.ViewComponents;
using QUATELOR.Localization;
using Core.Utilities.GameObject;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Grids;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.Widgets
{
    public class WidgetShipItemsScroller : MonoBehaviour
    {
        [SerializeField] private GameObject _shipItemPrefab;
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private UIWidget _gridContainerWidget;
        [SerializeField] private UIWidget _gridWrapperWidget;
        [SerializeField] private NGridWidget _grid;
        [SerializeField] private CommonBlurBgOwnerViewComponent _blurViewComponent;
        
        /// <summary>
        /// Set once in Update; while false, UpdateItemList only stores its data.
        /// </summary>
        public bool IsInited;

        private List<NWidgetUnitSimpleItem> _shipItems = new List<NWidgetUnitSimpleItem>();
        private Dictionary<string, UnitInfo> _data;
        
        public event Action<string, UIWidget> OnShipSelectedAction;
        public event Action OnScrollerInited;

        void Awake()
        {
            // The grid orders items with ShipsSort instead of its default order.
            _grid.onCustomSort = ShipsSort;
        }

        void Update()
        {
            if (_data == null || IsInited)
            {
                return;
            }
            
            IsInited = true;
            
            _gridWrapperWidget.leftAnchor.absolute = 4;
            _gridWrapperWidget.rightAnchor.absolute = -4;
            _gridWrapperWidget.UpdateAnchors();
            UpdateItemList(_data, true);
            OnScrollerInited.SafeInvoke();
        }

        public void UpdateItemList(List<UnitInfo> data, bool immediately = false)
        {
            _data = new Dictionary<string, UnitInfo>();
            foreach (var unit in data)
            {
                // Dictionary.Add throws on a repeated Id, so each unit type may appear once in the
                // list.
                _data.Add(unit.Id, unit);
            }

            UpdateItemList(_data, immediately);
        }
        
        public void UpdateItemList(Dictionary<string, UnitInfo> data, bool immediately = false)
        {
            _data = data;
            if (!IsInited)
            {
                return;
            }
            
            foreach (var ui in _data)
            {
                Add(ui.Key, ui.Value, immediately);
            }
            
            // Items are never destroyed, so a type missing from the new data keeps its old item
            // and state; only its Count decides whether it shows.
            foreach (var shipItem in _shipItems)
            {
                var shouldBeVisible = shipItem.Count > 0;
                shipItem.gameObject.SetActive(shouldBeVisible);
                
                if (!shouldBeVisible)
                {
                    continue;
                }
                shipItem.Refresh(true);
            }

            SetColumnsAndGaps();
            _grid.Reposition();
            _scrollView.OnContentRefreshed(null);
        }
        
        public void UpdateItemsSelection(List<UnitInfo> dataSelected, List<UnitInfo> dataTotal, bool instantly)
        {
            foreach (var shipItem in _shipItems)
            {
                // Linear searches per item, so selection update cost grows with items times list
                // lengths.
                var selectedInfo = dataSelected.FirstOrDefault(q => q.Id == shipItem.TypeId);
                var totalInfo = dataTotal.FirstOrDefault(q => q.Id == shipItem.TypeId);

                // A selection count is used only when the type is in both lists; otherwise the
                // item is reset to 0 with no animation.
                if (selectedInfo != null && totalInfo != null)
                {
                    shipItem.SetSelection(selectedInfo.Count, instantly);
                }
                else
                {
                    shipItem.SetSelection(0, true);
                }
            }
        }
        
        public void Deselect()
        {
            _shipItems.ForEach(item => item.Deselect());
        }

        private void Add(string typeId, UnitInfo unitInfo, bool immediately = false)
        {
            // Items are matched by type id, so a type seen before reuses its item.
            var unitItem = _shipItems.FirstOrDefault(item => item.TypeId == typeId) ?? CreateItem();
            // Removing before adding keeps a reused item from calling UnitPressed twice per press.
            unitItem.OnUnitPressed -= UnitPressed;
            unitItem.OnUnitPressed += UnitPressed;
            
            UnitParams unitParams = GameParams.Instance.GetUnitParams(typeId);
            unitItem.Activate(unitInfo, unitParams);
        }

        private void UnitPressed(NWidgetUnitSimpleItem unitItem)
        {
            ShipItemSelected(unitItem.TypeId, unitItem.GetComponent<UIWidget>());
        }
        
        private void ShipItemSelected(string typeId, UIWidget widget)
        {
            foreach (var shipItem in _shipItems)
            {
                if (shipItem.TypeId == typeId)
                {
                    shipItem.Select();
                    continue;
                }
                
                shipItem.Deselect();
            }

            OnShipSelectedAction.SafeInvoke(typeId, widget);
        }
        
        private NWidgetUnitSimpleItem CreateItem()
        {
            // New items are parented under the grid and get the blur sprite set up and shown.
            var newItem = GameObjectUtilities.Instantiate(_shipItemPrefab);
            NGUITools.SetParent(newItem, _grid.gameObject);
            var nShipInfo = newItem.AddComponent<NWidgetUnitSimpleItem>();
            var blurSprite = nShipInfo.BlurSprite;
            _blurViewComponent.SetupBlurSprite(blurSprite);
            
            blurSprite.cachedGameObject.SetActive(true);
            
            Color baseColor = new Color(0.4509804f, 0.5803922f, 0.8392157f);
            baseColor.a = 1f;
            blurSprite.color = baseColor;

            _shipItems.Add(nShipInfo);
            return nShipInfo;
        }

        private void SetColumnsAndGaps()
        {
            const int itemWidth = 166;
            
            float aspect = Screen.width / (float) Screen.height;

            // At least 1.71875 wide per unit of height gives 4 columns, else 3; e.g. 1920x1080 is
            // about 1.78 and gives 4, 1024x768 is about 1.33 and gives 3.
            var count = aspect >= 1.71875f ? 4 : 3;
            _grid.maxPerLine = count;
            
            var widgetWidth = (float) _gridContainerWidget.width;
            var marginsSideWidgets = 8f;
            // Spreads the leftover width over the gaps between columns, less a share of the side
            // margins; e.g. width 720 and 4 columns gives (720 - 664) / 3 - 2 = 16.67, floored to
            // 16, so cellWidth is 182. The count is 3 or 4, so count - 1 is never zero.
            var gap = Mathf.FloorToInt(((widgetWidth - count * itemWidth) / (count - 1)) - marginsSideWidgets / count);
            _grid.cellWidth = itemWidth + gap;
        }
        
        /// <summary>
        /// Higher categories come first; within one category, lower Hp comes first.
        /// </summary>
        private int ShipsSort(Transform a, Transform b)
        {
            var sa = a.GetComponent<NWidgetUnitSimpleItem>().UnitParams;
            var sb = b.GetComponent<NWidgetUnitSimpleItem>().UnitParams;

            if (sb.Category == sa.Category)
                return sa.Hp.CompareTo(sb.Hp);

            return sb.Category.CompareTo(sa.Category);
        }
    }
}
