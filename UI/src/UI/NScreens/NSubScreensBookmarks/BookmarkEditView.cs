/*
 * Edit form for one bookmark. Refresh loads a BookmarkData into the view model and fills the
 * labels, comment box and type toggles, and the toggles and comment box then write user changes
 * straight back into that same object. Saving sends a change command built from the comment,
 * planet, type and id, then publishes OnBookmarkEdited when the command's callback runs. Refresh
 * must be called before any toggle, input or save handler, since they all read
 * ViewModel.BookmarkData.
 */
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.SharedLogic.Commands;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using UnityEngine;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkEditView : ScreenViewBase<BookmarkEditViewModel, BookmarkEditViewParams>
    {
        [SerializeField] private UIButton _buttonSave = default;
        [SerializeField] private NInput _nInputComment = default;

        [SerializeField] private UILabel _labelName = default;
        [SerializeField] private UILabel _labelCoordX = default;
        [SerializeField] private UILabel _labelCoordY = default;
        
        [SerializeField] private UIToggle _toggleEnemy = default;
        [SerializeField] private UIToggle _toggleFriend = default;
        [SerializeField] private UIToggle _toggleFarm = default;
        [SerializeField] private UIToggle _toggleOther = default;


        protected override void OnInitialized()
        {
            Debug.Log("DO SOMETHING");
            // Handlers are attached once at initialization, and AddIfNotPresent keeps repeated
            // calls from stacking duplicates. Each toggle change re-reads all four toggles rather
            // than only the one that fired.
            _toggleEnemy.onChange.AddIfNotPresent(ChangeState);
            _toggleFriend.onChange.AddIfNotPresent(ChangeState);
            _toggleFarm.onChange.AddIfNotPresent(ChangeState);
            _toggleOther.onChange.AddIfNotPresent(ChangeState);
            _buttonSave.onClick.AddIfNotPresent(OnBtnSaveClick);
            _nInputComment.onSubmit.AddIfNotPresent(OnInputSubmit);
            // The comment is copied on every edit as well as on submit, so saving picks up typed
            // text even if the user never submits.
            _nInputComment.onChange.AddIfNotPresent(OnInputSubmit);
            
            base.OnInitialized();
        }

        /// <summary>
        /// Replaces the view model's data by reference, so later edits also land on the caller's
        /// object.
        /// </summary>
        public void Refresh(UI.NWidgets.V2.WidgetBookmarkListItemData.BookmarkData data)
        {
            ViewModel.BookmarkData = data;
            // If setting the toggles fires their change handlers, ChangeState only writes back the
            // type just read.
            UpdateToggles();
            // A null or empty name shows the localized empty-planet text instead.
            if (ViewModel.BookmarkData.Name == null || ViewModel.BookmarkData.Name == string.Empty)
            {
                _labelName.text = QUATELOR.Localization.NLocaleSystem.GetString("bookmarks_empty_planet");
            }
            else
            {
                _labelName.text = ViewModel.BookmarkData.Name;
            }
            _nInputComment.value = ViewModel.BookmarkData.Commentary;
            // Each coordinate label gets a trailing semicolon, so CoordX 120 shows as 120;.
            _labelCoordX.text = ViewModel.BookmarkData.CoordX+";";
            _labelCoordY.text = ViewModel.BookmarkData.CoordY+";";
        }

        public void UpdateToggles()
        {
            // Exactly one toggle is turned on for each of the four known types, and any other
            // value leaves the toggles as they were.
            switch (ViewModel.BookmarkData.Type)
            {
                case BookmarkTypeShared.Enemy:
                    _toggleEnemy.value = true;
                    _toggleFriend.value = false;
                    _toggleFarm.value = false;
                    _toggleOther.value = false;
                    break;
                case BookmarkTypeShared.Friend:
                    _toggleEnemy.value = false;
                    _toggleFriend.value = true;
                    _toggleFarm.value = false;
                    _toggleOther.value = false;
                    break;
                case BookmarkTypeShared.Farm:
                    _toggleEnemy.value = false;
                    _toggleFriend.value = false;
                    _toggleFarm.value = true;
                    _toggleOther.value = false;
                    break;
                case BookmarkTypeShared.Other:
                    _toggleEnemy.value = false;
                    _toggleFriend.value = false;
                    _toggleFarm.value = false;
                    _toggleOther.value = true;
                    break;
            }
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
        }
        
        private void OnInputSubmit()
        {
            ViewModel.BookmarkData.Commentary = _nInputComment.value;
        }
        
        private void OnBtnSaveClick()
        {
            // Only the comment, planet id, type (as its int value) and id go to the server; the
            // name and coordinates are not sent.
            var command = new ChangeBookmarkSlotCmd();
            command.Slot = new SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo();
            command.Slot.Comment = ViewModel.BookmarkData.Commentary;
            command.Slot.PlanetId = ViewModel.BookmarkData.PlanetID;
            command.Slot.Type = (int) ViewModel.BookmarkData.Type;
            command.Slot.Id = ViewModel.BookmarkData.Id;
            // The callback ignores the result and publishes the edited event whenever it runs.
            GameClient.Instance.Commander.EnqueueCommand(command, result =>
            {
                BookmarkEvents.OnBookmarkEdited.Publish();
            });
        }

        private void ChangeState()
        {
            // The first checked toggle in the order enemy, friend, farm, other decides the type,
            // and with none checked the type is left unchanged.
            if (_toggleEnemy.value)
            {
                ViewModel.BookmarkData.Type = BookmarkTypeShared.Enemy;
            }
            else if (_toggleFriend.value)
            {
                ViewModel.BookmarkData.Type = BookmarkTypeShared.Friend;
            }
            else if (_toggleFarm.value)
            {
                ViewModel.BookmarkData.Type = BookmarkTypeShared.Farm;
            }
            else if (_toggleOther.value)
            {
                ViewModel.BookmarkData.Type = BookmarkTypeShared.Other;
            }
        }
        protected override void Subscribe()
        {
            base.Subscribe();
        }

        private void ClipMoved()
        {
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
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
