/*
 * Runs the add-friend search view. It takes the nickname typed into the input, asks the search
 * model for matching contacts, lists them through a wrap content bridge, and sends friend requests
 * when a row's Add button is pressed. Model events drive the loader and the input lock, show an
 * error dialog when adding fails, and move the parent messenger screen back or into a private
 * chat. Setup must run each time the view opens, because it resets the input, re-subscribes to the
 * model and reactivates the list. OnDisable undoes the subscriptions and the avatar owner.
 */
using System.Collections.Generic;
using Core.Resources.Dynamic;
using Core.Utilities.Extensions;
using JetBrains.Annotations;
using QUATELOR.Widgets.WrapContent;
using SA.ExtensionMethods;
using SA.Messenger.Models;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;
using static QUATELOR.Localization.NLocaleSystem;
using Core;
using QUATELOR.Deprecated.Dialogs;

namespace UI.NScreens.NMessengerScreen.MessengerFriends
{
    public class NMessengerFriendsSearchView : MonoBehaviour, IUserAvatarsOwner, QUATELOR.Widgets.WrapContent.NWrapContentBridge.IListItemParent
    {
        #region Inspector variables

        [SerializeField]
        private UISprite _searchIcon;
        [SerializeField]
        private UIButton _clearBtn;
        [SerializeField]
        private UIInput _searchInput;
        [SerializeField]
        private NWrapContentContext _wrapContext;
        [SerializeField]
        private GameObject _loaderSprite;

        #endregion

        #region Constants

        /// <summary>
        /// A query must have at least this many characters, so only an empty input is rejected.
        /// </summary>
        private const int MinimumSearchSymbols = 1;

        #endregion

        #region Private variables

        /// <summary>
        /// Created on the first Setup and reused afterwards; each Setup reactivates it with the
        /// model's contact list.
        /// </summary>
        private QUATELOR.Widgets.WrapContent.NWrapContentBridge.NWrapContentBridge<NMessengerFriendsSearchListItem, Contact, NMessengerFriendsSearchView> _wrapContentBridge;
        private NMessengerScreen _superView;

        private readonly MessengerScreenSearchViewModel _model = new MessengerScreenSearchViewModel();


        #endregion

        #region IUserAvatarOwner implementation

        public Dictionary<string, Texture> TexturesByPaths { get; set; }
        public Dictionary<long, string> TexturePathsByIds { get; set; }

        public Texture DefaultIcon => ResourcesIconHelper.DefaultUserAvatarIcon;

        #endregion

        #region Private properties

        /// <summary>
        /// Looked up once and cached. Passing true to GetComponentInParent also finds an inactive
        /// messenger screen.
        /// </summary>
        protected NMessengerScreen SuperView
        {
            get
            {
                if (_superView == null)
                {
                    _superView = this.GetComponentInParent<NMessengerScreen>(true);
                }

                return _superView;
            }
        }
        #endregion

        #region Public methods

        public void Setup()
        {
            // Prepares the avatar texture caches defined by IUserAvatarsOwner; OnDisable clears
            // them.
            this.InitializeIconOwner();

            _loaderSprite.SetActive(false);

            _searchInput.enabled = true;
            _searchInput.value = string.Empty;
            _searchInput.defaultText = GetString("Messenger_PlayerName");
            // Called directly so the clear button and search icon match the empty input before any
            // typing.
            OnChange();


            // Subscribe unsubscribes first, so calling Setup again does not add the handlers twice
            // and re-initializes the model.
            Subscribe();

            if (_wrapContentBridge == null)
            {
                _wrapContentBridge =
                    new QUATELOR.Widgets.WrapContent.NWrapContentBridge.NWrapContentBridge<NMessengerFriendsSearchListItem, Contact,
                        NMessengerFriendsSearchView>(_wrapContext, this);
            }

            _wrapContentBridge.Activate(_model.Contacts);
        }

        #endregion

        #region Private methods

        private void OnEnable()
        {
            _searchInput.onSubmit.AddIfNotPresent(OnSubmit);
            _searchInput.onChange.AddIfNotPresent(OnChange);
            _clearBtn.onClick.AddIfNotPresent(OnClear);
        }

        private void OnDisable()
        {
            _searchInput.onSubmit.RemoveIfPresent(OnSubmit);
            _searchInput.onChange.RemoveIfPresent(OnChange);
            _clearBtn.onClick.RemoveIfPresent(OnClear);

            Unsubscribe();
            this.ClearIconOwner();
        }

        #endregion

        #region Actions from UIButtons

        private void OnSubmit()
        {
            string searchNickname = _searchInput.value;

            // An empty query shows a message dialog and sends no search.
            if (searchNickname.Length < MinimumSearchSymbols)
            {
                const string OkButtonText = "Common_OkBtn";
                const string NotEnoughCharactersText = "Messenger_SearchNotEnoughCharactersError";

                UI.NDialogs.DialogMessage.MessageDialogParameters messageDialogParameters =
                    new UI.NDialogs.DialogMessage.MessageDialogParameters(string.Empty, GetString(NotEnoughCharactersText),
                        GetString(OkButtonText));

                Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, messageDialogParameters, null,
                    null);

                return;
            }

            _model.SearchForNewContacts(searchNickname);
            // The loader stays visible until a search success or failure event arrives.
            _loaderSprite.SetActive(true);
        }

        private void OnChange()
        {
            bool isInputEmpty = string.IsNullOrEmpty(_searchInput.value);

            _clearBtn.gameObject.SetActive(!isInputEmpty);
            _searchIcon.gameObject.SetActive(isInputEmpty);
        }

        private void OnClear()
        {
            _searchInput.value = string.Empty;
        }

        #endregion

        #region Private handlers

        /// <summary>
        /// The input is locked while the request is pending. Both the fail and the success handler
        /// enable it again.
        /// </summary>
        private void OnFriendIsBeingAdded()
        {
            _loaderSprite.SetActive(true);
            _searchInput.enabled = false;
        }

        private void OnAddFriendFail()
        {
            const string OkButtonText = "Common_OkBtn";
            const string FriendAddingErrorText = "Messenger_FriendAddingError";

            _loaderSprite.SetActive(false);
            _searchInput.enabled = true;

            UI.NDialogs.DialogMessage.MessageDialogParameters parameters =
                new UI.NDialogs.DialogMessage.MessageDialogParameters(string.Empty, GetString(FriendAddingErrorText),
                    GetString(OkButtonText));

            Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, parameters, null, null);
        }

        /// <summary>
        /// Goes back first and then opens the private chat with the newly added contact's id.
        /// </summary>
        private void OnAddFriendSuccess(Contact contact)
        {
            SuperView.Back();
            SuperView.ChangeView(NMessengerScreenParameters.View.PrivateChat, contact.ContactId);
            _searchInput.enabled = true;
        }

        /// <summary>
        /// A failed search leaves this view through the messenger screen's Back.
        /// </summary>
        private void OnContactSearchFail()
        {
            SuperView.Back();
        }

        private void OnContactSearchSuccess()
        {
            _loaderSprite.SetActive(false);
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// Called by a list row's Add button; the result comes back through the model's add-friend
        /// events.
        /// </summary>
        public void AddFriend(Contact contact)
        {
            OnFriendIsBeingAdded();
            _model.AddFriend(contact);
        }
        #endregion

        #region Subscription

        private void Subscribe()
        {
            // Clears any earlier subscription and stops the model before attaching the handlers
            // again and calling Init.
            Unsubscribe();

            _model.AddFriendAttemptFailEvent += OnAddFriendFail;
            _model.AddFriendAttemptSuccessEvent += OnAddFriendSuccess;

            _model.ContactsSearchFailEvent += OnContactSearchFail;
            _model.ContactsSearchSuccessEvent += OnContactSearchSuccess;
            _model.Init();
        }

        private void Unsubscribe()
        {
            if (_model != null)
            {
                _model.AddFriendAttemptFailEvent -= OnAddFriendFail;
                _model.AddFriendAttemptSuccessEvent -= OnAddFriendSuccess;

                _model.ContactsSearchFailEvent -= OnContactSearchFail;
                _model.ContactsSearchSuccessEvent -= OnContactSearchSuccess;
                // Stops the model started by Init in Subscribe.
                _model.Uninit();
            }
        }

        #endregion
    }
}
