/*
 * Lists a unit's rapid-fire entries as DamageBonusItem rows in a scrollable table, with the data
 * coming from DamageStatsViewModel. Setup initializes the view once, then deactivates and
 * reactivates it with the unit id. Each Refresh from the view model rebuilds the rows through
 * SetupItems. Rows are pooled: they are created when needed, never destroyed, and surplus rows are
 * hidden. Table repositioning is deferred to LateUpdate and repeated over several frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.Helpers;
using Client.Helpers;
using Core.Utilities.GameObject;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.ShipyardScreen.States;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;


namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class DamageStatsView : ViewBase<DamageStatsViewModel, ViewParams<string>>
    {
        #region Private members

        [SerializeField]
        private GameObject _itemPrefab = null;

        [SerializeField]
        private UITable _itemsTable = null;

        [SerializeField]
        private UIScrollView _itemsScrollView = null;

        /// <summary>
        /// Pool of rows, which grows to the largest entry count seen so far.
        /// </summary>
        private readonly List<DamageBonusItem> _items = new List<DamageBonusItem>();

        [SerializeField] private GameObject _tooltipContentPrefab;

        #endregion

        #region ViewBase members

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.Refresh += RefreshWidget;
        }


        protected override void Unsubscribe()
        {
            ViewModel.Refresh -= RefreshWidget;
            base.Unsubscribe();
        }

        protected override void OnSetup(bool immediateSetup)
        {
            RefreshWidget();
        }


        #endregion


        #region Unity

        private void OnEnable()
        {
            StartCoroutine(SetupCoroutine());
        }

        /// <summary>
        /// Waits until the end of the frame after enabling, then marks each row's parent as changed
        /// and refreshes the scroll panel, so the rows are rebuilt after the layout has settled.
        /// </summary>
        private System.Collections.IEnumerator SetupCoroutine()
        {
            yield return new WaitForEndOfFrame();

            _items.ForEach(i =>
            {
                NGUITools.MarkParentAsChanged(i.gameObject);
            });
            _items.ForEach(i =>
            {
                GetComponent<UIWidget>().Invalidate(true);
            });
            _itemsScrollView.panel.Refresh();
        }

        /// <summary>
        /// Each read decrements the counter, and setting it to true stores 3. LateUpdate reads it
        /// once per frame, seeing 2, 1 and 0 (true) and then -1 (false), so the table repositions
        /// on three frames in a row.
        /// </summary>
        private bool _needReposition
        {
            get { return (_needRepositionCount -= 1) >= 0; }
            set { _needRepositionCount = value ? 3 : 0; }
        }

        private int _needRepositionCount;

        private void LateUpdate()
        {

            if (_needReposition)
            {
                _itemsTable.Reposition();
                _itemsScrollView.ResetPosition();

            }
        }

        #endregion

        #region Public methods

        public void Invalidate()
        {
            // Both assignments go through the setter with true, and the getter is never read, so
            // the counter simply ends at 3.
            _needReposition = _needReposition = true;
        }


        #endregion


        /// <summary>
        /// ShowBonus is set before Activate because activation makes the view model pick its stats
        /// list from it. Deactivating first makes Activate run again with the new unit id even when
        /// the view is already active.
        /// </summary>
        public void Setup(string unitId, bool showBonus)
        {
            if (IsInitialized == false)
            {
                Initialize();
            }

            if (IsActive)
            {
                Deactivate(false);
            }

            ViewModel.ShowBonus = showBonus;
            Activate(new ViewParams<string>(unitId), false);
        }

        /// <summary>
        /// Example: with 5 pooled rows and 3 entries, rows 0 to 2 are shown and initialized, and
        /// rows 3 and 4 are hidden but kept for later.
        /// </summary>
        private void SetupItems(List<UnitParams.RapidFire> rapidFires)
        {
            CreateItems(rapidFires.Count);

            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                bool isActive = i < rapidFires.Count;
                item.gameObject.SetActive(isActive);

                if (isActive)
                    item.Init(rapidFires[i], ViewModel.ShowBonus);
            }

            _needReposition = true;
        }

        /// <summary>
        /// Creates only the missing rows. For example, a pool of 2 with 5 entries adds 3 rows, and
        /// 5 entries against a pool of 7 adds none. Each row's tooltip events are subscribed once,
        /// at creation.
        /// </summary>
        private void CreateItems(int rapidFiresCount)
        {
            // Create as many items as possible
            var itemsShortage = Mathf.Max(0, rapidFiresCount - _items.Count);
            for (int i = 0; i < itemsShortage; i++)
            {
                var item = Instantiate(_itemPrefab, _itemsTable.transform).GetComponent<DamageBonusItem>();
                item.ShowTooltip += ShowTooltipHandler;
                item.HideTooltip += HideTooltipHandler;
                _items.Add(item);
            }
        }

        /// <summary>
        /// A new content instance is created on every show, filled with the localized header and
        /// description, and placed to the left of the hovered row.
        /// </summary>
        private void ShowTooltipHandler(UIWidget target, UnitParams.RapidFire stats)
        {
            string header = ViewModel.GetPopupHeader(stats);
            string description = ViewModel.GetPopupDescription(stats);
            GameObject content = GameObjectUtilities.Instantiate(_tooltipContentPrefab);
            var contentScript = content.GetComponent<TooltipTextContent>();
            contentScript.Setup(header, description);
            StandaloneWidgetHelper.ShowTooltip(content, target.gameObject, TooltipContainer.TooltipPosition.Left, true);
        }
        private void HideTooltipHandler()
        {
            StandaloneWidgetHelper.HideTooltip();
        }

        private void RefreshWidget()
        {
            SetupItems(ViewModel.Stats);
        }

    }
}
