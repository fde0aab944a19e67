/*
 * Builds a table of EnemyFleetItem views from a unit list, placing non-space units before space
 * units and then sorting by the Units value. Setup recreates the items and flags a reposition. The
 * next LateUpdate then lays out the table, refreshes the scroll view and applies the stored
 * selected unit without animation. SetSelectedUnit marks every item's rapid-fire relation to the
 * selected unit. It scrolls to the marked item nearest the list start, and once scrolling ends it
 * raises ItemHighlighted with that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using QUATELOR.Common;
using QUATELOR.Widgets;
using UnityEngine;
using Ease = DG.Tweening.Ease;

namespace UI.NScreens
{
    public class EnemyFleetList : MonoBehaviour
    {
        // =========================================================

        [SerializeField] private GameObject _itemPrefab;
        [SerializeField] private UITable _table;
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private UIPanel _fxPanel;

        // =========================================================

        public event Action<EnemyFleetItem> ItemHighlighted = i => { };

        // =========================================================

        private readonly List<EnemyFleetItem> _items = new List<EnemyFleetItem>();

        private List<EntityInfo> _units;
        private List<EntityInfo> _boosts;
        private LazyInitObject<BonusApplicator> _techBonusApplicator;
        private SendFleetModel _model;
        private UnitParams _selectedUnitParams;
        private EnemyFleetItem _highlightedItem;
        /// <summary>
        /// True from CreateItems until the next LateUpdate; while set, selections are only stored,
        /// because the table has not been laid out yet.
        /// </summary>
        private bool _repositionNow;

        public void Setup(List<EntityInfo> units, List<EntityInfo> boosts, LazyInitObject<BonusApplicator> techBonusApplicator, SendFleetModel model)
        {
            _model = model;
            _techBonusApplicator = techBonusApplicator;
            _units = SortUnits(units);
            _boosts = boosts;
            _selectedUnitParams = null;
            _highlightedItem = null;

            CreateItems();
        }

        public void Deactivate()
        {
            ClearItems();
        }

        /// <summary>
        /// The parameters are stored in every case, so the selection LateUpdate applies after a
        /// reposition always matches the latest call.
        /// </summary>
        public void SetSelectedUnit(UnitParams unitParams)
        {
            if (!_repositionNow)
                SelectUnit(unitParams, false);

            _selectedUnitParams = unitParams;
        }

        /// <summary>
        /// Null clears every item's state. Items with any rapid-fire relation are collected, and
        /// scrolling happens only if at least one exists.
        /// </summary>
        private void SelectUnit(UnitParams unitParams, bool instant)
        {
            if (_items.Count == 0)
                return;

            var list = new List<EnemyFleetItem>();

            foreach (var item in _items)
            {
                var hasRapidFire = SetItemRapidFires(item, unitParams, instant);

                if (hasRapidFire)
                    list.Add(item);
            }

            if (list.Count > 0)
                ScrollToClosestItem(list);
        }

        /// <summary>
        /// The Bonus check runs first, so a mutual rapid-fire pair shows as Bonus, and the first
        /// matching entry wins. Damage is truncated: 30.7 becomes 30 and the label shows "130%".
        /// The None state ignores instant.
        /// </summary>
        private bool SetItemRapidFires(EnemyFleetItem item, UnitParams unitParams, bool instant)
        {
            if (unitParams == null)
            {
                item.SetRapidFireState(EnemyFleetItem.RapidFireState.None);
                return false;
            }

            if (unitParams.RapidFires != null)
            {
                foreach (var rapidFire in unitParams.RapidFires)
                {
                    if (rapidFire.Id == item.EntityParams.Id)
                    {
                        item.SetRapidFireState(EnemyFleetItem.RapidFireState.Bonus, unitParams.Id, (int)rapidFire.Damage, instant);
                        return true;
                    }
                }
            }

            if (item.EntityParams.RapidFires != null)
            {
                foreach (var rapidFire in item.EntityParams.RapidFires)
                {
                    if (rapidFire.Id == unitParams.Id)
                    {
                        item.SetRapidFireState(EnemyFleetItem.RapidFireState.Vulnerability, unitParams.Id, (int)rapidFire.Damage, instant);
                        return true;
                    }
                }
            }

            item.SetRapidFireState(EnemyFleetItem.RapidFireState.None);
            return false;
        }

        private void CreateItems()
        {
            // Clearing first keeps repeated Setup calls from stacking items; null units leave the
            // list empty.
            ClearItems();

            if (_units == null)
                return;

            foreach (var unit in _units)
            {
                var go = Instantiate(_itemPrefab, _table.transform);
                var item = go.GetComponent<EnemyFleetItem>();

                item.Setup(unit, _boosts, _techBonusApplicator, _model, _fxPanel);

                _items.Add(item);
            }

            _repositionNow = true;
        }

        private void ClearItems()
        {
            foreach (var item in _items)
            {
                // Destroy is deferred until after the current frame's update loop, so the item is
                // first moved out of the table to keep it out of this frame's Reposition.
                item.transform.parent = transform;
                Destroy(item.gameObject);
            }

            _items.Clear();
            _highlightedItem = null;
        }

        /// <summary>
        /// Subscribes before starting the scroll so the centering callback is not missed. If
        /// ScrollIntoView starts no animation, the highlight fires immediately.
        /// </summary>
        private void ScrollToClosestItem(List<EnemyFleetItem> highlightedItems)
        {
            UIPanel panel = _scrollView.panel;

            var panelExtents = panel.worldCorners;
            var items = highlightedItems.Select(i => i.Widget);

            var closestItem = ListHelper.GetClosestToListStart(items, _scrollView, panelExtents);

            if (closestItem == null)
                return;

            _highlightedItem = closestItem.GetComponent<EnemyFleetItem>();
            _scrollView.OnCenteringFinished += ShowHighlightFx;

            var animationStarted = ListHelper.ScrollIntoView(_highlightedItem.GetComponent<UIWidget>(), _scrollView, panelExtents);

            if (!animationStarted)
                ShowHighlightFx();
        }

        private void ShowHighlightFx()
        {
            // Unsubscribing first limits the callback to one call per scroll, and clearing
            // _highlightedItem makes any late call do nothing.
            _scrollView.OnCenteringFinished -= ShowHighlightFx;

            if (_highlightedItem == null)
                return;

            ItemHighlighted(_highlightedItem);

            _highlightedItem = null;
        }

        private List<EntityInfo> SortUnits(List<EntityInfo> units)
        {
            // Space units get key 1 and all others key 0, so a non-space unit sorts before every
            // space unit. Within each group units sort by ascending Units. The model must return
            // params for every id.
            return units
                .OrderBy(u => _model.GetUnitParams(u.Id).Category == UnitParams.CategoryType.Space ? 1 : 0)
                .ThenBy(u => _model.GetUnitParams(u.Id).Units)
                .ToList();
        }

        private void OnDisable()
        {
            // Drops a pending centering callback so it cannot fire while the list is disabled.
            _scrollView.OnCenteringFinished -= ShowHighlightFx;
        }

        private void LateUpdate()
        {
            if (_repositionNow)
            {
                _repositionNow = false;
                // Layout comes before the selection, so ScrollToClosestItem measures item
                // positions that are already final.
                _table.Reposition();

                _scrollView.OnContentRefreshed();

                SelectUnit(_selectedUnitParams, instant: true);
            }
        }
    }
}
