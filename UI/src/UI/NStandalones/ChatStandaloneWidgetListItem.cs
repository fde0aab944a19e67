/*
 * One row of the chat preview. It holds a Message, formats the nickname and the text with its own
 * colors through ChatHelper, and records visibility in IsActive next to the GameObject's active
 * state. Activate hides the row, stores the message, formats and lays out the labels, then shows
 * the row. Clear blanks the labels and replaces the message with a new one. Deactivate only hides,
 * keeping the message that ChatStandaloneWidget reads when comparing dates and shifting rows.
 */
using System.Collections.Generic;
using Client.Helpers;
using QUATELOR.Common.Helpers.BBCode;
using SA.Messenger.Models;
using UnityEngine;

namespace UI.NStandalones
{
	public class ChatStandaloneWidgetListItem : MonoBehaviour
	{
		[SerializeField] private UILabel _nicknameLabel;
		[SerializeField] private UILabel _textLabel;
		[SerializeField] private Color _nicknameColor;
		[SerializeField] private Color _messageColor;

		[SerializeField] private List<UIRect> _anchors;

		private int _index;

		/// <summary>
		/// ChatStandaloneWidget checks this before copying a row's message into the row above it.
		/// </summary>
		public bool HasContent => Message.Sender != null && Message.Text != null;

		public Message Message { get; private set; }

		public bool IsActive { get; private set; }

		public void Init(int index)
		{
			_index = index;
			// The GameObject is renamed by index; index 3 gives "3_chat_message".
			name = _index + "_chat_message";
		}

		public void Activate(Message newMessage)
		{
			// Hiding first means that if formatting throws, the row stays hidden with the new
			// Message already stored.
			Hide();

			Message = newMessage;
			
			// The user's own contact id goes to both formatters together with the message.
			long selfId = GameClient.Instance.User.ContactId;

			var nickname = ChatHelper.FormatNickname(newMessage, selfId, 
				new IBBCodeTag[] {new BBCodeColorTag(_nicknameColor)}, true);
			var messageText = ChatHelper.TransformMessageTextForPreview(newMessage, selfId,
				false, null,
				new IBBCodeTag[] {new BBCodeColorTag(_messageColor)}, -1);

			SetupLabels(nickname, messageText);
			
			Show();
		}

		public void Clear()
		{
			SetupLabels(string.Empty, string.Empty);
			Message = new Message();
			Hide();
		}

		public void Deactivate()
		{
			Hide();
		}

		void SetupLabels(string nicknameText, string messageText)
		{
			if (_nicknameLabel != null)
			{
				_nicknameLabel.text = nicknameText;
				// Text is reprocessed before anchors update, so rects anchored to the labels
				// follow the new sizes.
				_nicknameLabel.ProcessText(false, true);
			}

			if (_textLabel != null)
			{
				_textLabel.text = messageText;
				_textLabel.ProcessText(false, true);
			}
			
			// Null entries in the anchor list are skipped.
			foreach (var anchor in _anchors)
			{
				if (anchor != null)
				{
					anchor.UpdateAnchors();	
				}
			}
		}

		void Show()
		{
			gameObject.SetActive(true);
			// IsActive changes only here and in Hide, together with SetActive.
			IsActive = true;
		}

		void Hide()
		{
			gameObject.SetActive(false);	
			IsActive = false;
		}
	}
}
