/*
 * Bookmark list screen with four type tabs and a jump-to-coordinates box. Refresh requests planet
 * info for every bookmark slot and, in the callback for the last slot (or at once when there are
 * none), rebuilds and sorts the view model's lists and then calls BookmarksLoaded. BookmarksLoaded
 * points the current list at the selected type's list and sizes the wrap content to those
 * bookmarks plus trailing empty or additional rows, and ItemInitializing fills each row using that
 * same count. Tab toggles only switch the current list and re-size it, without reloading.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using Core.Utilities.Extensions;
using UI.NWidgets.V2;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Logic.Storable.UserLogic;
using QUATELOR.Widgets;
using UI.NWidgets.V2.WidgetBookmarkListItemData;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using UnityEngine;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkSlotsView : ScreenViewBase<BookmarkSlotsViewModel, BookmarkSlotsViewParams>, NWrapContentBridge.IListItemParent
    {
        [SerializeField] private UIButton _goButton;
        [SerializeField] private UIInput _inputXCoord;
        [SerializeField] private UIInput _inputYCoord;
        
        [SerializeField] private UIToggle _toggleEnemy = default;
        [SerializeField] private UIToggle _toggleFriend = default;
        [SerializeField] private UIToggle _toggleFarm = default;
        [SerializeField] private UIToggle _toggleOther = default;
        [SerializeField] private NWrapContent _wrapContent = default;
        [SerializeField] private NScrollView _scrollView = default;
        [SerializeField] private AlphaShowHideAnimationWidget _loaderAnimationWidget = default;
        [SerializeField] private AlphaShowHideAnimationWidget _wrapContentAnimationWidget = default;


        /// <summary>
        /// Picks the visible list from the tab state; an unknown state keeps whatever list was
        /// current before.
        /// </summary>
        private void BookmarksLoaded()
        {
            switch (ViewParams.CurrentState)
            {
                case BookmarkTypeState.Enemy:
                    ViewModel.BookmarkCurrentListData = ViewModel.BookmarkEnemiesListData;
                    break;
                case BookmarkTypeState.Friend:
                    ViewModel.BookmarkCurrentListData = ViewModel.BookmarkFriendsListData;
                    break;
                case BookmarkTypeState.Farm:
                    ViewModel.BookmarkCurrentListData = ViewModel.BookmarkFarmListData;
                    break;
                case BookmarkTypeState.Other:
                    ViewModel.BookmarkCurrentListData = ViewModel.BookmarkOtherListData;
                    break;
            }
            
            // MaxIndex is the last row index: the bookmarks plus the empty slots, or plus one
            // additional row when no slot is free. For example, 3 bookmarks and 2 empty slots give
            // 2 + 2 = 4, so rows 0 to 4. With 3 bookmarks and 0 empty slots the result is 2 + 1 =
            // 3, and row 3 is the additional item.
            _wrapContent.MaxIndex = ViewModel.BookmarkCurrentListData.Count - 1;
            if (ViewModel.EmptySlotsCount == 0)
            {
                _wrapContent.MaxIndex++;
            }
            else
            {
                _wrapContent.MaxIndex += ViewModel.EmptySlotsCount;
            }
            // Rows are rebuilt before the scroll view is re-centered and told the content changed,
            // and then the list fades in.
            _wrapContent.UpdateWrappedContent();
            _scrollView.OnScrollBackToContentAfterContentChange();
            _scrollView.RefreshCenteringScript();
            _scrollView.OnContentRefreshed(null);
            _wrapContentAnimationWidget.Show();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            // Toggle handlers are attached on every activation, and AddIfNotPresent keeps them
            // from stacking.
            _toggleEnemy.onChange.AddIfNotPresent(ChangeState);
            _toggleFriend.onChange.AddIfNotPresent(ChangeState);
            _toggleFarm.onChange.AddIfNotPresent(ChangeState);
            _toggleOther.onChange.AddIfNotPresent(ChangeState);
            Refresh();
        }

        public void Refresh()
        {
            // The list stays hidden, with the loader shown, until the data rebuild runs.
            _wrapContent.gameObject.SetActive(false);
            _loaderAnimationWidget.Show();
            _loaderAnimationWidget.FinishAnimation(true);
            ViewModel.EmptySlotsCount = GameClient.Instance.User.Bookmarks.EmptySlots;
            for (var i = 0; i < GameClient.Instance.User.Bookmarks.Slots.Count; i++)
            {
                // Only the last slot's request triggers the rebuild; the other requests pass empty
                // callbacks.
                if (i == GameClient.Instance.User.Bookmarks.Slots.Count-1)
                {
                    GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(GameClient.Instance.User.Bookmarks.Slots[i].PlanetId,
                        entity =>
                        {
                            // The callback can run after the view is gone, and Unity's null check
                            // on the destroyed wrap content then skips the rebuild.
                            if (_wrapContent != null)
                            {
                                ViewModel.BookmarkFullListData.Clear();
                                ViewModel.FillBookmarksListData();
                                ViewModel.SortBookmarks();
                                _loaderAnimationWidget.Hide();
                                _wrapContent.gameObject.SetActive(true);
                                BookmarksLoaded();
                            }
                            else
                            {
                                return;
                            }
                        });
                }
                else
                {
                    GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(GameClient.Instance.User.Bookmarks.Slots[i].PlanetId,entity => { });
                }
            }

            // With no slots no request is made, so the rebuild runs right away and shows only
            // empty or additional rows.
            if (GameClient.Instance.User.Bookmarks.Slots.Count == 0)
            {
                if (_wrapContent != null)
                {
                    ViewModel.BookmarkFullListData.Clear();
                    ViewModel.FillBookmarksListData();
                    ViewModel.SortBookmarks();
                    _loaderAnimationWidget.Hide();
                    _wrapContent.gameObject.SetActive(true);
                    BookmarksLoaded();
                }
                else
                {
                    return;
                }
            }
        }
        
        private void ChangeState()
        {
            // The first checked toggle in the order enemy, friend, farm, other sets the tab. If
            // none is checked the tab stays the same, but the list is still re-sized.
            if (_toggleEnemy.value)
            {
                ViewParams.CurrentState = BookmarkTypeState.Enemy;
            }
            else if (_toggleFriend.value)
            {
                ViewParams.CurrentState = BookmarkTypeState.Friend;
            }
            else if (_toggleFarm.value)
            {
                ViewParams.CurrentState = BookmarkTypeState.Farm;
            }
            else if (_toggleOther.value)
            {
                ViewParams.CurrentState = BookmarkTypeState.Other;
            }
            BookmarksLoaded();
        }
        

        protected override void Subscribe()
        {
            // These two handlers are removed again in Unsubscribe, while the go button relies on
            // AddIfNotPresent to avoid duplicates.
            _wrapContent.onInitializeItem += ItemInitializing;
            _wrapContent.OnClipMove.Subscribe(ClipMoved);
            _goButton.onClick.AddIfNotPresent(OnGoButton);
            base.Subscribe();
        }

        private void OnGoButton()
        {
            short coordX = 0;
            short coordY = 0;
            // Both fields must parse as short, or a popup reports missing coordinates; for
            // example, 40000 fails to parse and lands here. Parsing stops at X if X fails.
            if ((!short.TryParse(_inputXCoord.value, out coordX)) || (!short.TryParse(_inputYCoord.value, out coordY)))
            {
                Core.MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(QUATELOR.Localization.NLocaleSystem.GetString("bookmarks_coordinates_was_not_entered"));
                return;
            }
            // Accepted values run from -1999 through 1999 on each axis, so 2000 or -2000 shows the
            // incorrect-coordinates popup.
            if (Mathf.Abs(coordX) >= 2000 || Mathf.Abs(coordY) >= 2000)
            {
                Core.MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(QUATELOR.Localization.NLocaleSystem.GetString("bookmarks_coordinates_was_not_correct"));
            }
            else
            {
                var planetId = new PlanetId();
                planetId.X = coordX;
                planetId.Y = coordY;
                // The screen is closed before the entered coordinates are shown on the global map.
                QUATELOR.QUATELORSystem.Instance.Back();
                Game.GlobalMode.Helpers.GlobalMapModeHelper.ShowObjectOnMap(planetId);
            }
            
        }

        private void ItemInitializing(GameObject go, int wrapIndex, int realIndex)
        {
            var item = go.GetComponent<BookmarkSearchItemView>();
            // Rows inside the current list show a bookmark, skipped if its entry is null. Rows
            // past the list are empty slots, or the additional row when no slot is free.
            if (realIndex < ViewModel.BookmarkCurrentListData.Count)
            {
                var data = ViewModel.BookmarkCurrentListData[realIndex];
                if (data != null) item.Activate(data, this);
            }
            else 
            {
                if (ViewModel.EmptySlotsCount == 0)
                {
                    item.Activate(BookmarkListSlotType.additional);
                } 
                else
                {
                    item.Activate(BookmarkListSlotType.empty);
                }
            }
        }
        
        private void ClipMoved()
        {

        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _wrapContent.onInitializeItem -= ItemInitializing;
            _wrapContent.OnClipMove.Del(ClipMoved);
        }

        private void OnEditAvatarButtonClick()
        {
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);
        }
    }
}
