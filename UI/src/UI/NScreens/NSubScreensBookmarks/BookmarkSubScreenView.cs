/*
 * Hosts the bookmark sub-screen and swaps between its slot list, add panel and edit panel by mode.
 * Activation starts in Slots mode. Add and edit events first initialize their panel and then
 * switch mode, and edit or delete completions return to Slots and refresh the list. Every mode
 * change goes through the view model, whose ScreenModeChanged event updates the header, the back
 * button and the state controller that shows one panel. Subscribe and Unsubscribe must stay paired
 * so the handlers on the static BookmarkEvents do not outlive the view.
 */
using Core;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Screens;
using UI.NScreens.NSubScreensBookmarks;
using UI.NWidgets.V2;
using UI.NWidgets.V2.WidgetBookmarkListItemData;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using TimeSpan = System.TimeSpan;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkSubScreenView : ScreenViewBase<BookmarkSubScreenViewModel, SubwindowScreenParameters>,
        NWrapContentBridge.IListItemParent
    {
        [SerializeField] private QUATELORLabelLocale _headerLocale;
        [SerializeField] private UIButton _buttonBack;
        [SerializeField] private BookmarkSlotsView _bookmarkSlotsView;
        [SerializeField] private BookmarkAddView _bookmarkAddView;
        [SerializeField] private BookmarkEditView _bookmarkEditView;

        [SerializeField] private BookmarkSubScreenViewStateController _viewStateController;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Only the slots panel gets its view model here. The add and edit panels are given a
            // new view model each time their event fires.
            _bookmarkSlotsView.Initialize(new BookmarkSlotsViewModel());
            _buttonBack.onClick.AddIfNotPresent(OnBackButtonClick);
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            _bookmarkSlotsView.Activate(new BookmarkSlotsViewParams(), instantly: false);
            // Through ScreenModeChanged, this also sets the header key, the back button and the
            // visible panel.
            ViewModel.SwitchMode(BookmarkMode.Slots);
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            BookmarkEvents.AddBookmarkWindowOpen.Subscribe(OnAddBookmarkEvent);
            BookmarkEvents.EditBookmarkWindowOpen.Subscribe(OnEditBookmarkEvent);

            // Edit and delete completions share RefreshSlots, which returns to Slots mode before
            // reloading the list.
            BookmarkEvents.OnBookmarkEdited.Subscribe(RefreshSlots);
            BookmarkEvents.OnBookmarkDeleted.Subscribe(RefreshSlots);


            ViewModel.ScreenModeChanged += OnScreenModeChanged;
        }


        private void RefreshSlots()
        {
            // Guards against a bookmark event arriving while no view model is bound.
            if (ViewModel != null)
            {
                ViewModel.SwitchMode(BookmarkMode.Slots);
                _bookmarkSlotsView.Refresh();
            }
        }

        /// <summary>
        /// List-item callback that binds the row GameObject to the RatingListData entry at
        /// realIndex. A null entry leaves the row unactivated, and an index past the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        void ItemInitializing(GameObject go, int wrapIndex, int realIndex)
        {
            BookmarkSearchItemView widgetBookmarkListItem = go.GetComponent<BookmarkSearchItemView>();
            var cachedItem = ViewModel.RatingListData[realIndex];
            if (cachedItem == null)
            {
                var mailData = ViewModel.RatingListData[realIndex + 1];
            }
            else
            {
                widgetBookmarkListItem.Activate(cachedItem, this);
            }
        }

        void ClipMoved()
        {
        }

        private void OnAddBookmarkEvent(SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyEntity galaxyEntity,
            SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId planetId)
        {
            // A new BookmarkAddViewModel is built for each event, so the add panel reflects the
            // entity and planet id that raised it.
            _bookmarkAddView.Initialize(new BookmarkAddViewModel(galaxyEntity, planetId));
            _bookmarkAddView.Activate(new BookmarkAddViewParams(), instantly: false);
            SwitchMode(BookmarkMode.Add);
        }
        
        private void OnEditBookmarkEvent(BookmarkData bookmarkData)
        {
            // Each edit request gets a fresh BookmarkEditViewModel. The bookmark data is applied
            // only through Refresh after the mode switch, followed by UpdateToggles.
            _bookmarkEditView.Initialize(new BookmarkEditViewModel());
            _bookmarkEditView.Activate(new BookmarkEditViewParams(), instantly: false);
            SwitchMode(BookmarkMode.Edit);
            _bookmarkEditView.Refresh(bookmarkData);
            _bookmarkEditView.UpdateToggles();
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            // Each Del undoes one Subscribe registration; a handler left on a static event would
            // keep this view reachable.
            BookmarkEvents.AddBookmarkWindowOpen.Del(OnAddBookmarkEvent);
            BookmarkEvents.EditBookmarkWindowOpen.Del(OnEditBookmarkEvent);
            BookmarkEvents.OnBookmarkEdited.Del(RefreshSlots);
            BookmarkEvents.OnBookmarkDeleted.Del(RefreshSlots);


            ViewModel.ScreenModeChanged -= OnScreenModeChanged;
        }

        private void SwitchMode(BookmarkMode newMode) => ViewModel.SwitchMode(newMode);

        private void OnScreenModeChanged()
        {
            // Header and back button are read from the view model after CurrentMode has already
            // changed.
            _headerLocale.Id = ViewModel.HeaderKey;
            _buttonBack.gameObject.SetActive(ViewModel.ShowBackButton);

            // The state controller picks the panel whose list index equals the mode's integer
            // value.
            _viewStateController.SwitchMode(ViewModel.CurrentMode);
        }

        private void ShowSupport()
        {
            MainApplication.Instance.MainHelpShift.ShowFaq();
        }

        private void OnBackButtonClick()
        {
            // Back first steps from Add or Edit to Slots; only from Slots does it leave the
            // screen.
            if (ViewModel.CurrentMode != BookmarkMode.Slots) { ViewModel.SwitchMode(BookmarkMode.Slots); }
            else { QUATELORSystem.Instance.Back(); }
        }

        private void OnEditAvatarButtonClick()
        {
            ViewModel.SwitchMode(BookmarkMode.Edit);
        }

        protected override void OnDeactivated(bool instantly) => base.OnDeactivated(instantly);
    }
}
