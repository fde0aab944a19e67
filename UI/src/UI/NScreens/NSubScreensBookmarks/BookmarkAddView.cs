/*
 * Screen for creating a bookmark from the view model's BookmarkData. On initialization it wires
 * the four type toggles, the comment input and the save button, then fills the labels. Edits go
 * straight into BookmarkData (comment text and type), so the view model holds the pending bookmark
 * until save. Saving copies BookmarkData into a ChangeBookmarkSlotCmd with a fresh slot id and
 * enqueues it. When the command's result arrives, a bookmark-added event is published and the
 * screen navigates back. The remaining overrides only forward to the base class.
 */
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using SA;
using SA.Shared.Logic;
using SA.Shared.Logic.SharedLogic.Commands;
using System;
using UI.NScreens.NSubScreensBookmarks.BookmarkContextMenuOption;
using UnityEngine;


namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkAddView : ScreenViewBase<BookmarkAddViewModel, BookmarkAddViewParams>
    {
        [SerializeField] private UIButton _buttonSave;
        [SerializeField] private NInput _nInputComment;
        [SerializeField] private UILabel _labelName;
        [SerializeField] private UILabel _labelCoordX;
        [SerializeField] private UILabel _labelCoordY;
        [SerializeField] private UIToggle _toggleEnemy;
        [SerializeField] private UIToggle _toggleFriend;
        [SerializeField] private UIToggle _toggleFarm;
        [SerializeField] private UIToggle _toggleOther;

        /// <summary>
        /// Refresh runs before base.OnInitialized, so ViewModel and its BookmarkData must already
        /// be assigned when this is called.
        /// </summary>
        protected override void OnInitialized()
        {
            Debug.Log("DO SOMETHING");
            _toggleEnemy.onChange.AddIfNotPresent(ChangeState);
            _toggleFriend.onChange.AddIfNotPresent(ChangeState);
            _toggleFarm.onChange.AddIfNotPresent(ChangeState);
            _toggleOther.onChange.AddIfNotPresent(ChangeState);
            _buttonSave.onClick.AddIfNotPresent(OnBtnSaveClick);
            _nInputComment.onSubmit.AddIfNotPresent(OnInputSubmit);
            // The same handler is bound to onChange as well as onSubmit, so every edit is copied
            // into BookmarkData and the comment is kept even if the user saves without submitting.
            _nInputComment.onChange.AddIfNotPresent(OnInputSubmit);
            Refresh();

            base.OnInitialized();
        }


        private void Refresh()
        {
            _labelName.text = ViewModel.BookmarkData.Name;
            _nInputComment.value = ViewModel.BookmarkData.Commentary;
            // Each coordinate gets a trailing semicolon; for example, CoordX 12 shows as "12;".
            _labelCoordX.text = ViewModel.BookmarkData.CoordX.ToString() + ";";
            _labelCoordY.text = ViewModel.BookmarkData.CoordY.ToString() + ";";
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
            var cmd = new ChangeBookmarkSlotCmd();
            cmd.Slot = new SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo();
            cmd.Slot.Comment = ViewModel.BookmarkData.Commentary;
            cmd.Slot.PlanetId = ViewModel.BookmarkData.PlanetID;
            cmd.Slot.Type = (int)ViewModel.BookmarkData.Type;
            // The slot id is taken from the user's bookmark collection through the out parameter
            // at the moment of saving, not when the screen opens.
            int id;
            GameClient.Instance.User.Bookmarks.GetAvaibleId(out id);
            cmd.Slot.Id = id;
            // The callback does not inspect result: it publishes OnBookmarkAdded and then leaves
            // the screen through Back.
            GameClient.Instance.Commander.EnqueueCommand(cmd,
                    SA.Shared.Client.Commands.CommandFailBehaviour.LockAndWarning,
                    result => { BookmarkEvents.OnBookmarkAdded.Publish();
                        QUATELORSystem.Instance.Back();
                    });
        }

        private void ChangeState()
        {
            // Toggles are checked in the fixed order Enemy, Friend, Farm, Other, so the first one
            // that is on wins; if none is on, Type keeps its previous value.
            if (_toggleEnemy.value == true)
            {
                ViewModel.BookmarkData.Type = SA.Shared.Logic.Modules.UserLogic.Bookmarks.BookmarkTypeShared.Enemy;
            }
            else if (_toggleFriend.value == true)
            {
                ViewModel.BookmarkData.Type = SA.Shared.Logic.Modules.UserLogic.Bookmarks.BookmarkTypeShared.Friend;
            }
            else if (_toggleFarm.value == true)
            {
                ViewModel.BookmarkData.Type = SA.Shared.Logic.Modules.UserLogic.Bookmarks.BookmarkTypeShared.Farm;
            }
            else if (_toggleOther.value == true)
            {
                ViewModel.BookmarkData.Type = SA.Shared.Logic.Modules.UserLogic.Bookmarks.BookmarkTypeShared.Other;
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
