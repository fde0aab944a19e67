/*
 * Builds a horizontal row of five league items inside a scroll view once, then rebinds them on
 * each Setup to a league type, marking the player's own level and re-raising each item's selection
 * as LeagueSelected. Setup only raises a flag; the next LateUpdate does the layout refresh, so the
 * order of work is Setup, then one refresh pass. Every LateUpdate then measures how far the
 * content's left edge lies from the clip region's left edge and gives each item its offset in clip
 * widths. GetScrollValue turns that same distance into a fraction of the scrollable width.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using UI.NScreens.LeaguesSystemScreen;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeaguesSystemScreen;
using Object = UnityEngine.Object;

namespace UI.NScreens.LeagueSystemScreen
{
    public class LeagueSystemList : MonoBehaviour
    {
        #region Events

        /// <summary>
        /// Starts with an empty handler, so Invoke in OnLeagueSelected works even when nothing has
        /// subscribed.
        /// </summary>
        public event Action<LeagueType, LeagueLevel> LeagueSelected = (type, level) => {};
        
        #endregion

        #region Serialized Fields

        [SerializeField]
        private LeagueSystemInfoWidget _infoWidget;
        [SerializeField]
        private NScrollView _scrollView;
        [SerializeField]
        private NTable _table;
        [SerializeField]
        private GameObject _leagueItemPrefab;

        #endregion

        #region Variables

        /// <summary>
        /// Holds the items in creation order; index i stands for LeagueLevel i + 1.
        /// </summary>
        private readonly List<LeagueSystemItem> _leagueItems = new List<LeagueSystemItem>();

        private LeagueRenderObjectsPool _renderPool;
        /// <summary>
        /// Set by Setup and cleared by the next LateUpdate, so the layout refresh runs once after
        /// each rebinding.
        /// </summary>
        private bool _needReposition;
        private bool _initialized;

        #endregion

        #region Public interface

        public void Setup(LeagueType leagueType, LeagueLevel? myLeagueLevel, LeagueRenderObjectsPool renderPool)
        {
            _renderPool = renderPool;

            // Items are created only on the first Setup; later calls rebind the same five items.
            if (!_initialized)
            {
                CreateLeagueItems();
                _initialized = true;
            }

            for (int i = 0; i < _leagueItems.Count; i++)
            {
                LeagueSystemItem item = _leagueItems[i];
                // The level comes from the position, so index 0 is level 1 and index 4 is level 5.
                LeagueLevel itemLevel = (LeagueLevel) (i + 1);

                item.Setup(new LeagueSystemItemParams(leagueType, itemLevel, _renderPool));
                // A null myLeagueLevel matches no item, so no item is marked as the player's
                // league.
                item.SetMyLeague(itemLevel == myLeagueLevel);
                // Removing the handler before adding it keeps repeated Setup calls from
                // subscribing twice to the same item.
                item.LeagueSelected -= OnLeagueSelected;
                item.LeagueSelected += OnLeagueSelected;
            }
            _infoWidget.Setup(leagueType, myLeagueLevel, true);
            _needReposition = true;
        }
        
        public void Show()
        {
            _leagueItems.ForEach(i => i.Show());
        }

        public void StopSpring()
        {
            _scrollView.DisableSpring();
        }

        public void Dispose()
        {
            _leagueItems.ForEach(i => i.Dispose());
        }

        /// <summary>
        /// Returns the pull distance, negated, over the amount by which the content is wider than
        /// the clip. Example: content 1500 wide, clip 500, pull distance -500 gives 500 / 1000 =
        /// 0.5.
        /// </summary>
        public float GetScrollValue()
        {
            float pullDistance = GetPullDistance();
            float listWidth = _scrollView.bounds.size.x - _scrollView.panel.baseClipRegion.z;

            float parameter = -pullDistance / listWidth;

            return parameter;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Items are anchored top and bottom to the scroll view, so they span its height. Their
        /// names get a 1 to 5 prefix.
        /// </summary>
        private void CreateLeagueItems()
        {
            Transform scrollTransform = _scrollView.transform;
            Transform tableTransform = _table.transform;
            _leagueItems.Clear();

            for (int i = 0; i < 5; i++)
            {
                GameObject item = Instantiate(_leagueItemPrefab, tableTransform);

                LeagueSystemItem leagueItem = item.GetComponent<LeagueSystemItem>();
                UIWidget widget = item.GetComponent<UIWidget>();

                item.name = $"{i + 1}_{item.name}";

                widget.topAnchor.target = scrollTransform;
                widget.topAnchor.relative = 1f;
                widget.topAnchor.absolute = 0;

                widget.bottomAnchor.target = scrollTransform;
                widget.bottomAnchor.relative = 0f;
                widget.bottomAnchor.absolute = 0;

                // With OnDemand, the anchors stay as set until LateUpdate calls
                // ResetAndUpdateAnchors after the table is repositioned.
                widget.updateAnchors = UIRect.AnchorUpdate.OnDemand;

                _leagueItems.Add(leagueItem);
            }
        }

        /// <summary>
        /// Despite the names, screenCenter.x is the clip region's left edge (its centre minus half
        /// its width) and listCenter is the content bounds' left edge, both shifted by the scroll
        /// view's local position. The result is content left minus clip left, which is 0 at the
        /// start and turns negative as the content is dragged left.
        /// </summary>
        private float GetPullDistance()
        {
            Vector2 screenSize = (Vector2) _scrollView.transform.localPosition + _scrollView.panel.clipOffset +
                                 new Vector2(_scrollView.panel.baseClipRegion.x, _scrollView.panel.baseClipRegion.y);
            Vector2 screenCenter = screenSize + new Vector2(-_scrollView.panel.baseClipRegion.z / 2,
                                                            _scrollView.panel.baseClipRegion.w / 2);

            float listCenter = _scrollView.bounds.center.x - _scrollView.bounds.extents.x +
                               _scrollView.transform.localPosition.x;

            float diff = listCenter - screenCenter.x;

            return diff;
        }

        private void OnLeagueSelected(LeagueType leagueType, LeagueLevel leagueLevel)
        {
            LeagueSelected.Invoke(leagueType, leagueLevel);
        }
        #endregion

        void LateUpdate()
        {
            // The refresh order runs from the info widget width to the table positions, then the
            // item anchors, and last the scroll view, so each step works from what the previous
            // step set.
            if (_needReposition)
            {
                _needReposition = false;
                _infoWidget.SetWidthByContents();
                _table.Reposition();
                _leagueItems.ForEach(i => i.GetComponent<UIWidget>().ResetAndUpdateAnchors());
                _scrollView.OnContentRefreshed(null);
            }

            float pullDistance = GetPullDistance();

            foreach (LeagueSystemItem item in _leagueItems)
            {
                Vector3 itemLocalPos = item.transform.localPosition;
                // Example: an item at x 1000 with a pull distance of -500 and a clip width of 500
                // gets a scroll offset of 1.0.
                float relativeX = itemLocalPos.x + pullDistance;
                float scrollOffset = relativeX / _scrollView.panel.baseClipRegion.z;
                item.SetScrollOffset(scrollOffset);
            }
        }
    }
}
