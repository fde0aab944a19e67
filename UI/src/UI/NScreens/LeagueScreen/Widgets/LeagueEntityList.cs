/*
 * Shows a league's ranking in a recycled scroll list, with the first three entries of a top league
 * moved into a separate widget above it. Data flows from the view model: a load request ends in
 * EntityListUpdated. UpdateContent then sizes the wrap content, toggles the top widget and status
 * objects, centers on the chosen index and fades the list in. Updates requested while the object
 * is inactive are deferred through _needUpdateContent and run in Show. LateUpdate feeds the
 * current scroll position to the top widget every frame.
 */
using System;
using DG.Tweening;
using QUATELOR.Widgets.WrapContent;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;
using QUATELOR.Widgets;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueEntityList : ViewBase<LeagueEntityListViewModel, LeagueEntityListParams>
    {
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private NWrapContent _wrapContent;
        [SerializeField] private GameObject _emptyLeagueContent;
        [SerializeField] private GameObject _loadingContent;

        [SerializeField] private UIWidget _topEntitiesContainer;
        [SerializeField] private LeagueTopEntitiesWidget _topEntitiesWidget;

        private UIWidget _wrapWidget;
        private Transform _widgetTransform;

        /// <summary>
        /// Height of one list row, taken from the wrap item prototype at first Setup.
        /// </summary>
        private float _itemHeight;

        /// <summary>
        /// Held so a new fade can complete and kill the previous one.
        /// </summary>
        private Tweener _alphaTweener;

        /// <summary>
        /// Set when an update arrives while hidden or on deactivation; consumed by Show.
        /// </summary>
        private bool _needUpdateContent;

        /// <summary>
        /// True when ratings exist but the list doesn't start at the top, or when the user has
        /// scrolled more than one row down.
        /// </summary>
        public bool ShowTopButton => (ViewModel.HasRatings && !ViewModel.TopRatingsLoaded) || ScrolledByUser;

        /// <summary>
        /// MaxIndex below zero means an empty list, which never counts as scrolled.
        /// </summary>
        private bool ScrolledByUser => _wrapContent.MaxIndex >= 0 && GetTopOffset() > _itemHeight;

        public void Setup(LeagueEntityListParams parameters)
        {
            // One-time wiring: caching, row height and the item callback must not be repeated or
            // the callback would be added twice.
            if (!IsInitialized)
            {
                Initialize();
                _wrapWidget = _wrapContent.GetComponent<UIWidget>();
                _widgetTransform = _wrapWidget.transform;

                _itemHeight = _wrapContent.WrapItemPrototype.GetComponent<UIWidget>().height;

                _wrapContent.Init(null);
                _wrapContent.onInitializeItem += OnItemInitialize;
            }

            // Re-setup deactivates first, so OnDeactivated disposes the top widget before
            // OnActivated reloads.
            if (IsActive)
            {
                Deactivate(false);
            }

            Activate(parameters, false);
        }

        public void ShowMyPosition()
        {
            if (ViewModel.MyEntityLoaded)
            {
                // Already loaded: centering happens at once. Otherwise LoadMyPosition triggers a
                // reload whose completion centers through UpdateContent and CenteringIndex.
                _wrapContent.CenterOn(ViewModel.MyEntityRealIndex, false, GetCenterOffset(ViewModel.MyEntityRealIndex));
            }
            else
            {
                ViewModel.LoadMyPosition();
            }
        }

        public void ShowTop(bool instant = false)
        {
            if (ViewModel.TopRatingsLoaded)
            {
                // The offset keeps entries 0 to 2 clear of the top container; see GetCenterOffset.
                _wrapContent.CenterOn(0, instant, GetCenterOffset(0));
            }
            else
            {
                ViewModel.LoadTop();
            }
        }

        public void Show()
        {
            if (_wrapWidget != null)
            {
                _wrapWidget.alpha = 1f;
            }

            // An empty list is re-wrapped when shown.
            if (IsActive && ViewModel.MaxContentIndex < 0)
            {
                _wrapContent.WrapContentAfterReposition();
            }

            if (_needUpdateContent)
            {
                _needUpdateContent = false;
                UpdateContent();
            }

            _topEntitiesWidget.Show();
        }

        public void Hide()
        {
            _scrollView.DisableSpring();
            _topEntitiesWidget.Hide();
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            // Activation shows whatever is loaded now, then requests a load around the user's own
            // entry; the result arrives via OnEntityListUpdated.
            UpdateContentOnEnabled();
            ViewModel.LoadMyPosition();
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);
            _topEntitiesWidget.Dispose();
            _needUpdateContent = true;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.EntityListUpdated += OnEntityListUpdated;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            ViewModel.EntityListUpdated -= OnEntityListUpdated;
        }

        private void OnEntityListUpdated()
        {
            UpdateContentOnEnabled();
        }

        private void UpdateContentOnEnabled()
        {
            // The update needs an active hierarchy; StartUpdateTween also refuses to run
            // otherwise, so it is postponed.
            if (gameObject.activeInHierarchy)
            {
                UpdateContent();
            }
            else
            {
                _needUpdateContent = true;
            }
        }

        private void UpdateContent()
        {
            // Spring movement is stopped before the content is resized and recentered.
            _scrollView.DisableSpring();

            UpdateWrapContent();
            UpdateStatusWidgets();

            // With three or fewer entries no centering happens; a top league can show all of them
            // in the top widget.
            if (ViewModel.HasListItems)
            {
                _wrapContent.CenterOn(ViewModel.CenteringIndex, true, GetCenterOffset(ViewModel.CenteringIndex));
            }

            StartUpdateTween();
        }

        private void StartUpdateTween()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // Kill(true) completes the running fade first, so alpha never stays stuck mid-way.
            _alphaTweener?.Kill(true);
            _wrapWidget.alpha = 0;
            // Fades the list from 0 to 1 over one second after every content change.
            _alphaTweener = DOTween.To(() => _wrapWidget.alpha, a =>
            {
                _wrapWidget.alpha = a;
            }, 1f, 1f)
            .SetAutoKill();
        }

        private void OnItemInitialize(GameObject go, int wrapindex, int realindex)
        {
            // The wrap content can request rows outside the data range; those rows keep their old
            // contents.
            if (realindex < 0 || realindex > ViewModel.MaxContentIndex)
            {
                return;
            }

            // realindex is a list position; the view model adds DisplayOffset to reach the entity
            // index.
            var info = ViewModel.GetEntityInfo(realindex);
            var item = go.GetComponent<LeagueEntityItem>();
            item.Setup(info);
        }

        private void UpdateWrapContent()
        {
            // Top entries get their own widget only in a top league whose loaded data starts at
            // rank zero.
            var needTopToggle = ViewModel.IsTopLeague && ViewModel.TopRatingsLoaded;

            if (needTopToggle)
            {
                // Top padding equal to the container height starts the list rows just below the
                // top widget.
                _wrapContent.PaddingTopOrLeft = _topEntitiesContainer.height;
            }
            else
            {
                _wrapContent.PaddingTopOrLeft = 0;
            }

            // MaxContentIndex already excludes the three top entries when they are shown
            // separately.
            _wrapContent.MaxIndex = ViewModel.MaxContentIndex;

            _scrollView.OnContentRefreshed(null);

            _topEntitiesContainer.gameObject.SetActive(needTopToggle);
            _topEntitiesWidget.gameObject.SetActive(needTopToggle);

            if (needTopToggle)
            {
                _topEntitiesWidget.Setup(ViewModel.TopEntities);
                // Aligning with the wrap content makes the container scroll from the same origin
                // as the rows.
                _topEntitiesContainer.transform.localPosition = _wrapContent.transform.localPosition;
            }
        }

        private void UpdateStatusWidgets()
        {
            _loadingContent.SetActive(false);
            // The empty message appears only after a load finished with zero ratings, never while
            // loading.
            _emptyLeagueContent.SetActive(ViewModel.LoadCompleted && !ViewModel.HasRatings);
        }

        private int GetCenterOffset(int realIndex)
        {
            // Entries 0 to 2 sit under the top container, so centering on them moves up by its
            // height.
            if (ViewModel.IsTopLeague && ViewModel.TopRatingsLoaded && realIndex < 3)
            {
                return -_topEntitiesContainer.height;
            }

            return 0;
        }

        private float GetTopOffset()
        {
            var panel = _scrollView.panel;
            // Content no bigger than the panel cannot scroll, so the offset is zero.
            var bounds = _wrapWidget.height <= panel.height;

            if (bounds)
            {
                return 0f;
            }

            // Distance from the content top to the first row's center.
            var firstItemOffset = _wrapContent.PaddingTopOrLeft + _wrapContent.PaddingItemTopOrLeft + _wrapContent.itemSize / 2f;
            // endpoints should be clamped as first and last item centers
            var min = panel.height / 2;
            var max = _wrapWidget.height - panel.height / 2;
            // Example: panel 600 and content 2000 clamp the value into [300, 1700], so the point
            // stays centerable.
            firstItemOffset = Mathf.Clamp(firstItemOffset, min, max);
            var point = new Vector3(0, -firstItemOffset);
            var parentPanelPos = _widgetTransform.TransformPoint(point);
            var localParentClipFirstOffset = panel.cachedTransform.InverseTransformPoint(parentPanelPos);
            var corners = panel.localCorners;
            var localClipCenterPoint = (corners[2] + corners[0]) * 0.5f;
            // The y difference between that first-row point and the panel's clip center, both in
            // panel space, shows how far the list has been scrolled.
            var diff = localParentClipFirstOffset - localClipCenterPoint;
            return diff.y;
        }

        private float GetScrollValue()
        {
            // Panel center in the scroll view's parent space, built from its position, clip offset
            // and base clip region.
            var scrollViewPos = (Vector2)_scrollView.transform.localPosition + _scrollView.panel.clipOffset + new Vector2(_scrollView.panel.baseClipRegion.x, _scrollView.panel.baseClipRegion.y);
            var scrollViewCenter = scrollViewPos + new Vector2(_scrollView.panel.baseClipRegion.z / 2.0f, _scrollView.panel.baseClipRegion.w / 2.0f);

            var contentTop = _scrollView.bounds.center.y + _scrollView.bounds.extents.y + _scrollView.transform.localPosition.y;
            var panelItemCenterDistance = contentTop - scrollViewCenter.y;

            // Normalized by the top padding: content top 100 units above center with padding 200
            // gives 0.5.
            var scrollDist = panelItemCenterDistance / _wrapContent.PaddingTopOrLeft;

            return scrollDist;
        }

        private void LateUpdate()
        {
            if (_topEntitiesWidget == null)
            {
                return;
            }

            var scrollValue = GetScrollValue();
            // Runs every frame so the top widget follows the scroll position.
            _topEntitiesWidget.SetVerticalOffset(scrollValue);
        }
    }
}
