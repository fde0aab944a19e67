using SA.Messenger.Models;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;

using QUATELOR;
using QUATELOR.Screens;
using UI.NScreens;
using UI.NScreens.NMessengerScreen;

namespace Client.Wrappers
{
	using Client.Base;

	/// <summary>
	/// Starts conversations with other players.
	/// </summary>
	public class ClientConversationStarter : ClientBase
	{
		/// <summary>
		/// Gets the wrapper for chat functionality.
		/// </summary>
		private ClientMessenger Messenger
		{
			get { return GameClient.Instance.ClientMessenger; }
		}

		/// <summary>
		/// Starts the private chat conversation.
		/// </summary>
		/// <param name="contactId">The contact identifier.</param>
		public void StartChat(long contactId)
		{
			// Contact ids must be positive; the popup is only shown, never stored.
			if (!this.Messenger.Available || contactId <= 0)
			{
				//Show popup with error
				Core.MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(
				QUATELOR.Localization.NLocaleSystem.GetString("popup_chat_cannot_be_started"));
				return;
			}

			// An existing friend opens the chat straight away; otherwise a friend request comes
			// first.
			Contact contact = this.Messenger.Transport.GetFriend(contactId);
			if (contact != null)
			{
				QUATELORSystem.Instance.ShowScreen(
					ScreenType.Messenger,
					new NMessengerScreenParameters(
						NMessengerScreenParameters.View.PrivateChat,
						contactId));
				return;
			}

			this.Messenger.Transport.AddFriend(contactId, result =>
			{
				uLogger.Log("User adding as friend result " + result.Succeed + " : " + result.Error);

				// A failed friend add shows the same error popup as an unavailable messenger.
				if (!result.Succeed)
				{
					Core.MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(
						QUATELOR.Localization.NLocaleSystem.GetString("popup_chat_cannot_be_started"));
				}
				else
				{
					QUATELORSystem.Instance.ShowScreen(
						ScreenType.Messenger,
						new NMessengerScreenParameters(
							NMessengerScreenParameters.View.PrivateChat,
							contactId));
				}
			});
		}
		
		/// <summary>
		/// Starts the conversation by specified user identifier.
		/// </summary>
		/// <param name="userId">Identifier of user with which the player want to chat.</param>
		public void StartChatByUserId(int userId)
		{
			GameClientController client = GameClient.Instance;
			Commander commander = client.Commander;

			// The server returns a contact id for the user id, and the chat then goes through
			// StartChat with its checks.
			commander.AddMessengerFriend(userId,
				(contactId) =>
				{
					uLogger.Log("Messenger add friend with contact ID: " + contactId);
					this.StartChat(contactId);
				});
		}
	}
}
