using System;
using Client.Helpers;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common.Helpers.BBCode;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.ExtensionMethods;
using SA.Messenger.Models;
using UI.Helpers;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
	/// <summary>
	/// List row for one group chat. It follows the model's DataHasChangedEvent only while it is
	/// bound to that model.
	/// </summary>
	public class NMessengerChannelListItem : MonoBehaviour, IListItem<MessengerScreenChatChannelModel, NMessengerScreenChannelsTab>
	{
		[SerializeField] private UILabel _title;
		[SerializeField] private UILabel _subtitle;
		[SerializeField] private UISprite _icon;
		[SerializeField] private UISprite _adminIcon;
		[SerializeField] private UISprite _muteIcon;
		[SerializeField] private UITable _iconsTable;
		[SerializeField] private UILabel _time;
		[SerializeField] private QUATELORNotificationCounter _notificationCounter;
		[SerializeField] private UIButton _channelBtn;

		private MessengerScreenChatChannelModel _model;

		#region subviews
		private NMessengerScreen _superView;
		protected NMessengerScreen SuperView
		{
			get { return _superView ?? (_superView = this.GetComponentInParent<NMessengerScreen>(true)); }
		}
		#endregion

		public void Activate(MessengerScreenChatChannelModel source, NMessengerScreenChannelsTab parent)
		{
			// Unsubscribe from the old model before replacing it, or the old model keeps calling
			// Refresh on a row that now shows a different chat.
			Unsubscribe();
			_model = source;
			Subscribe();
			Refresh();
		}

		public void Refresh()
		{
			// Needs a bound model, because _model is read here without a null check.
			Setup(_model.Channel, _model.LastMessage, _model.UnreadCount);
		}

		public void Setup(ContactGroup channelGroup, Message lastMessage, int unreadCnt)
		{
			SetupIcons();

			string id = channelGroup.UniqueId;
			_title.text = _model.ChatTitle;
			_icon.spriteName = GetChannelIconSprite(id);
            
			// The counter takes the unread count and a second argument of 1 here. The contact row
			// passes 0 instead.
			_notificationCounter.Set(unreadCnt, 1f);

			if (lastMessage == null)
			{
				// With no last message, both the time and the preview are cleared, so nothing is
				// left from the chat this row showed before.
				_time.text = _subtitle.text = string.Empty;
				return;
			}

			DateTime now = DateTime.UtcNow;
			TimeSpan elapsed = now - lastMessage.DateTime;

			string timeSpanApproximationString = NLocaleSystem.GetTimeSpanApproximationString(elapsed);
			// A null approximation leaves the time blank. An empty one shows "recently". Any other
			// value gets " ago" appended.
			_time.text = timeSpanApproximationString == null ? string.Empty :
											timeSpanApproximationString != string.Empty ? timeSpanApproximationString + " " + NLocaleSystem.GetString("ago")
                                                          : NLocaleSystem.GetString("recently");

			_subtitle.text = ChatHelper.TransformMessageTextForPreview(
				lastMessage, _model.SelfContactId, true, new IBBCodeTag[] { new BBCodeTag(BBCode.Bold) }, null, -1, false, true);
		}

		private void SetupIcons()
		{
			// OnEnable can run before Activate, so the model may not be bound yet. In that case
			// only the mute icon is hidden.
			if (_model == null || _model.Channel == null)
			{
				_muteIcon.gameObject.SetActive(false);
                _iconsTable.Reposition();
				return;
			}

			bool isMuted = MainApplication.Instance.Preferences.IsGroupMuted(_model.Channel.GroupId);
			_muteIcon.gameObject.SetActive(isMuted);

            _adminIcon.gameObject.SetActive(false);

            // The table must be repositioned after the icons change visibility, so the remaining
            // icons close the gaps.
            _iconsTable.Reposition();
		}

		private string GetChannelIconSprite(string id)
		{
			return "baseScreen_alliance"; 
		}

		private void OnBtnPressed()
		{
			// Saves the time this chat was opened, in Unix seconds, under a key for each chat id.
			PlayerPrefs.SetInt("LastCheckedGroupChat_" + _model.Id, CommonUIHelpers.DateTimeToUnix(DateTime.UtcNow));
            SuperView.ChangeView(NMessengerScreenParameters.View.GroupChat, _model.Id);
		}

		#region Unity events
		private void OnEnable()
		{
			_channelBtn.onClick.AddIfNotPresent(OnBtnPressed);

			SetupIcons();
		}

		private void OnDisable()
		{
			_channelBtn.onClick.RemoveIfPresent(OnBtnPressed);
			// Unsubscribing when the row is disabled keeps hidden rows from refreshing. Activate
			// subscribes again the next time the row is bound.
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
		private void OnDataHasChanged(MessengerBaseChatModel obj)
		{
			Refresh();
		}
		#endregion
	}
}
