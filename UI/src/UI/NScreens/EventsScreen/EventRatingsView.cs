/*
 * Shows a scrolling ratings list through a wrap content that asks ItemInitializing for each row as
 * it comes into view. It also runs a find-my-position widget and a button for loading the top
 * ratings. Its button presses only publish OnMyRatingsRequested or OnTopRatingsRequested; the
 * parent view does the reload. OnHidden is published when the hide animation finishes, and the
 * parent uses it to move on to the next content.
 */
using Assets.Scripts.QUATELOR.Common.ViewComponents;
using QUATELOR.Widgets;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.EventsScreen
{
    public class EventRatingsView : ViewBase<EventRatingsViewModel, EventRatingsViewParams>,
        IScrollViewMultipleShowHideViewComponentMaster, NWrapContentBridge.IListItemParent
    {
        [SerializeField]
        private UILabel _headerLabel;

        [SerializeField]
        private NWrapContent _wrapContent;

        [SerializeField]
        private NFindMyPositionWidget _findMyPositionWidget;

        [SerializeField]
        private UIButton _loadTopButton;

        [SerializeField]
        private Color _itemInfoTopLabelColor;
        [SerializeField]
        private Color _itemInfoBotLabelColor;

        [SerializeField]
        private Color _itemInfoTopLabelColorMine;
        [SerializeField]
        private Color _itemInfoBotLabelColorMine;

        public EventTrigger OnMyRatingsRequested = new EventTrigger();
        public EventTrigger OnTopRatingsRequested = new EventTrigger();
        public EventTrigger OnHidden = new EventTrigger();

        protected override void OnActivated(bool instantly)
        {
            var key = (ViewModel.IsCorporate ? "events_top_corporations" : "events_top_users");
            _headerLabel.text = NLocaleSystem.GetString(key);

            // MaxIndex is the last valid row index, so an empty list gives -1.
            _wrapContent.MaxIndex = ViewModel.RatingListData.Count - 1;
        }

        protected override void OnDeactivated(bool instantly)
        {
            _loadTopButton.gameObject.SetActive(false);
            _findMyPositionWidget.Deactivate(false);
        }

        protected override void Subscribe()
        {
            _wrapContent.onInitializeItem += ItemInitializing;
            _wrapContent.OnClipMove.Subscribe(ClipMoved);
            _findMyPositionWidget.Button.onClick.AddIfNotPresent(FindMyPositionClicked);
            _loadTopButton.onClick.AddIfNotPresent(LoadTopButtonClicked);
        }

        protected override void Unsubscribe()
        {
            _wrapContent.onInitializeItem -= ItemInitializing;
            _wrapContent.OnClipMove.Del(ClipMoved);
            _findMyPositionWidget.Button.onClick.RemoveIfPresent(FindMyPositionClicked);
            _loadTopButton.onClick.RemoveIfPresent(LoadTopButtonClicked);
        }

        private void LoadTopButtonClicked()
        {
            OnTopRatingsRequested.Publish();
        }

        private void FindMyPositionClicked()
        {
            // If the player's row is in the loaded list, the list scrolls to centre it. Otherwise
            // the player's ratings are requested, which replaces the list through the parent.
            var indexMine = ViewModel.IndexMine;

            if(indexMine >= 0)
            {
                _wrapContent.CenterOn(indexMine, false, 0);
            }
            else
            {
                OnMyRatingsRequested.Publish();
            }
        }

        /// <summary>
        /// When the player's row is loaded, the widget hides if IsItemVisible returns 0. For any
        /// other result it shows, passing whether the result was -1. When the row is not loaded,
        /// the widget shows only if the player has event points.
        /// </summary>
        private void RefreshFindMyPositionWidget()
        {
            var indexMine = ViewModel.IndexMine;

            if(indexMine >= 0)
            {
                var itemVisibility = _wrapContent.IsItemVisible(indexMine, true);

                if(itemVisibility == 0)
                {
                    _findMyPositionWidget.Hide(false);
                }
                else
                {
                    _findMyPositionWidget.Show(itemVisibility == -1, false);
                }
            }
            else if(!ViewModel.HasEventPoints)
            {
                _findMyPositionWidget.Hide(true); // It does not have any points.
            }
            else // If it has point, but it outside, show the arrow.
            {
                _findMyPositionWidget.Show(true, false);
            }
        }

        private void ClipMoved()
        {
            // With no event points the widget was hidden for good, so scrolling does not need to
            // refresh it.
            if(!ViewModel.HasEventPoints)
            {
                return;
            }

            RefreshFindMyPositionWidget();
        }

        /// <summary>
        /// A null entry marks a range row instead of a player. Its label spans from the following
        /// row's rating plus one up to that value plus SeparateNumberOfEntries, capped at
        /// RatingLastPosition. For example, with a following rating of 10, a separation of 50 and a
        /// last position of 200, it shows 11 to 61. A null entry therefore needs a non-null entry
        /// after it.
        /// </summary>
        private void ItemInitializing(GameObject go, int wrapIndex, int realIndex)
        {
            var widget = go.GetComponent<WidgetRatingListItem>();

            var dataIndex = ViewModel.RatingListData[realIndex];

            if(dataIndex == null) // First Top page item
            {
                var nextDataIndex = ViewModel.RatingListData[realIndex + 1];
                var fromRating = nextDataIndex.Rating + 1;
                var toRating = Mathf.Min(fromRating + ViewModel.SeparateNumberOfEntries, ViewModel.RatingLastPosition);
                widget.Activate(ValueFormatHelper.ApplyFormatInt(fromRating, NFormatHelperEnums.ValueFormatLong.Full),
                                ValueFormatHelper.ApplyFormatInt(toRating, NFormatHelperEnums.ValueFormatLong.Full));
            }
            else // Normal page item
            {
                widget.Activate(dataIndex, this);
                // The player's own row gets the Mine colours for its top and bottom info labels.
                widget.SetInfoLabelColors(dataIndex.IsCurrentEntity ? _itemInfoTopLabelColorMine : _itemInfoTopLabelColor,
                                          dataIndex.IsCurrentEntity ? _itemInfoBotLabelColorMine : _itemInfoBotLabelColor);
            }
        }

        /// <summary>
        /// The load-top button is shown only when the loaded list does not already include the top
        /// position.
        /// </summary>
        public void OnShowStarting()
        {
            ViewModel.ActivateFindMyPositionWidget(_findMyPositionWidget);
            RefreshFindMyPositionWidget();
            _loadTopButton.gameObject.SetActive(!ViewModel.ContainsTopPosition);
        }

        public void OnShowFinished()
        {
        }

        public void OnHideFinished()
        {
            // OnHidden is published first so the parent can start its next transition. The finder
            // widget is torn down only if this view is really inactive rather than just hidden.
            OnHidden.Publish();

            if(!IsActive)
            {
                _findMyPositionWidget.Deactivate(true);
            }
        }

        /// <summary>
        /// When the scroll position is set, the list snaps instantly to the player's row, if there
        /// is one.
        /// </summary>
        public void OnSetScrollViewPosition()
        {
            var indexMine = ViewModel.IndexMine;

            if(indexMine >= 0)
            {
                _wrapContent.CenterOn(indexMine, true, 0);
            }
        }
    }
}
