/*
 * Renders one row of the messenger contact list in one of three layouts: a search-for-friends
 * prompt when no model is bound, an existing-friend row, or a pending-request row. Activate binds
 * a model and listens to its change event, so the row redraws itself whenever the model changes. A
 * tap anywhere on the row runs the action of whichever layout object is active: open the private
 * chat, open friend search, or approve the request.
 */
using System;
using Client;
using Client.Helpers;
using Comfort.Common;
using Core;
using Core.Utilities.Extensions;
using UI.NDialogs.DialogMessage;
using QUATELOR.Common.Helpers.BBCode;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.ExtensionMethods;
using SA.Messenger.Models;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
	public class NMessengerContactListItem : MonoBehaviour, IListItem<MessengerScreenChatContactModel, NMessengerScreenContactsTab>
	{
		[SerializeField] private NWidgetSocialAvatar _friendIcon;

		[SerializeField] private GameObject _searchObject;
		[SerializeField] private UIButton _searchBtn;
		
		[SerializeField] private GameObject _existingObject;
		[SerializeField] private UILabel _existingTitle;
		[SerializeField] private UILabel _existingSubtitle;
		[SerializeField] private UILabel _existingTime;
		[SerializeField] private QUATELORNotificationCounter _existingNotificationCounter;
		[SerializeField] private UIButton _existingChatBtn;
		
		[SerializeField] private GameObject _requestingObject;
		[SerializeField] private UILabel _requestingTitle;
		[SerializeField] private UILabel _requestingSubtitle;
		[SerializeField] private UIButton _requestingApproveBtn;
		[SerializeField] private UIButton _requestingChatBtn;

		private MessengerScreenChatContactModel _model;
		private UIButton _itemButton;

		private NMessengerScreen _superView;

		protected NMessengerScreen SuperView
		{
			get
			{
				if (_superView == null)
				{
					// Looked up lazily and cached; a null result is looked up again on the next
					// access.
					_superView = this.GetComponentInParent<NMessengerScreen>(true);
				}
				return _superView;
			}
		}

		/// <summary>
		/// Read on every access, so it always follows the messenger the game client currently
		/// holds.
		/// </summary>
		private ClientMessenger _messenger
		{
			get { return GameClient.Instance.ClientMessenger; }
		}

		public void Activate(MessengerScreenChatContactModel source, NMessengerScreenContactsTab parent)
		{
			// Runs before _model is replaced, so a recycled row stops reacting to its previous
			// model's changes.
			Unsubscribe();
			_model = source;
			Subscribe();
			Refresh();
		}

		public void Refresh()
		{
			// With no model bound, the row becomes the search entry.
			if (_model == null)
			{
				SetupAsSearchForFriends();
				return;
			}
			// Refresh always passes isFriend true, so the requesting layout appears only when
			// Setup is called directly with false.
			Setup(_model.Contact, _model.LastMessage, _model.UnreadCount, true);
		}

		public void Setup(Contact contact, Message lastMessage, int unreadCnt, bool isFriend)
		{
			_searchObject.SetActive(false);
			_friendIcon.gameObject.SetActive(true);
			// Exactly one of the two layouts is shown, but both labels are filled below so either
			// one is ready.
			_existingObject.SetActive(isFriend);
			_requestingObject.SetActive(!isFriend);

			if (isFriend)
			{
				_existingNotificationCounter.Set(unreadCnt, 0f);
			}

			_requestingTitle.text = _existingTitle.text = contact.GetFullName();
			// The preview reads _model.SelfContactId, so _model must be bound whenever lastMessage
			// is non-null, even when Setup is called directly.
			_requestingSubtitle.text = _existingSubtitle.text = lastMessage != null
				? ChatHelper.TransformMessageTextForPreview(lastMessage, _model.SelfContactId, true, new IBBCodeTag[] { new BBCodeTag(BBCode.Bold) }, null, -1, false, true)
				: string.Empty;
			string time = lastMessage != null ? NLocaleSystem.GetTimeSpanApproximationString(DateTime.UtcNow - lastMessage.DateTime) : null;
			// No message gives an empty label, an empty span string gives the localized
			// "recently", and any other span gets a space and the localized "ago" appended.
			_existingTime.text = time == null ? string.Empty : time != string.Empty ? time + " " + NLocaleSystem.GetString("ago") : NLocaleSystem.GetString("recently");

			// The user's own row ranks by the user's power; other contacts use their league name,
			// or "Blue" when no league is found.
			if (GameClient.Instance.User.ContactId == contact.ContactId)
			{
				_friendIcon.SetRank(SocialNetworksHelper.GetRank(GameClient.Instance.User.Power));
			}
			else
			{
				LeagueParam league = LeagueHelper.GetUserLeague(contact.League);
				_friendIcon.SetRank(league != null ? league.LeagueName : "Blue");
			}

			_friendIcon.SetTexture(contact.AvatarUrl, 50, 50, false);
		}

		public void SetupAsSearchForFriends()
		{
			_searchObject.SetActive(true);
			_existingObject.SetActive(false);
			_requestingObject.SetActive(false);
			_friendIcon.gameObject.SetActive(false);
		}

		#region Button events
		private void OnChatBtnPressed()
		{
			// The view switches to the private chat first; then this contact's messages are marked
			// read.
			SuperView.ChangeView(NMessengerScreenParameters.View.PrivateChat, _model.Id);
			_messenger.Store.ReadContactMessages(_model.Id, false);
		}

		private void OnSearchBtnPressed()
		{
			// When the messenger is unavailable, an error dialog is shown instead of opening the
			// search.
			if (!_messenger.Available)
			{
				MainApplication.Instance.DialogManager.Show(
					QUATELORDialogType.Message,
					new MessageDialogParameters(string.Empty, NLocaleSystem.GetString("Messenger_MessengerServerError"), NLocaleSystem.GetString("Common_OkBtn")),
					null, null);
				return;
			}
			SuperView.ChangeView(NMessengerScreenParameters.View.SearchForFriends, true);
		}

		private void OnApproveBtnPressed()
		{
			if (!_messenger.Available)
			{
				// Unlike search, approval is silently ignored while the messenger is unavailable.
				return;
			}
			_messenger.Transport.AddFriend(_model.Id, OnFriendApproved);
		}

		private void OnFriendApproved(Result<Contact> contactResult)
		{
			// The callback can arrive after the row was hidden; the layout is then left untouched.
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			_existingObject.SetActive(true);
			_requestingObject.SetActive(false);
			_existingNotificationCounter.Set(_model.UnreadCount, 1f);
		}
		#endregion

		#region Unity events
		private void Awake()
		{
			// Cached here for OnEnable and OnDisable, so the row needs a UIButton on the same
			// object.
			_itemButton = GetComponent<UIButton>();
		}

		private void ItemClickHandler()
		{
			// The checks are independent, but every layout change in this class leaves exactly one
			// of the three objects active, so one action runs per tap.
			if (_searchObject.activeSelf)
			{
				OnSearchBtnPressed();
			}

			if (_existingObject.activeSelf)
			{
				OnChatBtnPressed();
			}

			if (_requestingObject.activeSelf)
			{
				OnApproveBtnPressed();
			}
		}

		private void OnEnable()
		{
			// AddIfNotPresent keeps repeated enables from adding the handler twice.
			_itemButton.onClick.AddIfNotPresent(ItemClickHandler);
		}

		private void OnDisable()
		{
			_itemButton.onClick.RemoveIfPresent(ItemClickHandler);
			// Re-enabling does not subscribe again; the next Activate does.
			Unsubscribe();
		}
		#endregion

		#region Subscribing
		private void Subscribe()
		{
			if (_model == null) return;
			_model.DataHasChangedEvent += OnDataHasChanged;
		}

		private void Unsubscribe()
		{
			if (_model == null) return;
			_model.DataHasChangedEvent -= OnDataHasChanged;
		}
		#endregion

		#region Widget Events
		/// <summary>
		/// Any change to the bound model redraws the whole row.
		/// </summary>
		private void OnDataHasChanged(MessengerBaseChatModel obj)
		{
			Refresh();
		}
		#endregion
	}
}
