/*
 * Shows one contact found by friend search, with the full name, league rank and avatar. The
 * alliance and BP objects are always hidden. Activate records the parent view that the Add button
 * reports back to, then fills the row. Button handlers are attached only while the row is enabled.
 */
using Client.Helpers;
using Core.Utilities.Extensions;
using QUATELOR.Widgets.WrapContent;
using SA.Messenger.Models;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen.MessengerFriends
{
    public class NMessengerFriendsSearchListItem :
        MonoBehaviour, QUATELOR.Widgets.WrapContent.NWrapContentBridge.IListItem<Contact, NMessengerFriendsSearchView>
    {
        [SerializeField]
        private UILabel _contactName;

        [SerializeField]
        private GameObject _contactAliianceObject;

        [SerializeField]
        private GameObject _contactBPObject;

        [SerializeField]
        private UIButton _addBtn;

        [SerializeField]
        private UIButton _profileBtn;

        [SerializeField]
        private NWidgetSocialAvatar _widgetUserAvatar;

        private Contact _cachedContact;

        private NMessengerFriendsSearchView _listParent;

        /// <summary>
        /// The parent must be stored before a click, because OnAddBtnPressed calls it directly.
        /// </summary>
        public void Activate(Contact contact, NMessengerFriendsSearchView parent)
        {
            _listParent = parent;
            Setup(contact);
        }

        public void Setup(Contact contact)
        {
            // Cached so the Add button sends the contact currently shown after the row is reused.
            _cachedContact = contact;
            _contactName.text = contact.GetFullName();
            _contactAliianceObject.SetActive(false);
            _contactBPObject.SetActive(false);

            var league = LeagueHelper.GetUserLeague(contact.League);
            // "Blue" is used when the contact's league is not found.
            _widgetUserAvatar.SetRank(league?.LeagueName ?? "Blue");
            _widgetUserAvatar.SetTexture(contact.AvatarUrl, 50, 50);
        }

        private void OnAddBtnPressed()
        {
            // The parent shows the loader and locks the input before the model sends the request.
            _listParent.AddFriend(_cachedContact);
        }

        private void OnProfileBtnPressed()
        {
        }

        private void OnEnable()
        {
            // AddIfNotPresent keeps repeated enables from adding the same handler twice.
            _addBtn.onClick.AddIfNotPresent(OnAddBtnPressed);
            _profileBtn.onClick.AddIfNotPresent(OnProfileBtnPressed);
        }

        private void OnDisable()
        {
            _addBtn.onClick.RemoveIfPresent(OnAddBtnPressed);
            _profileBtn.onClick.RemoveIfPresent(OnProfileBtnPressed);
        }
    }
}
