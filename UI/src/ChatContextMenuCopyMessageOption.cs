/*
 * Context menu option that copies one chat message's text to the system clipboard. The message is
 * fixed when the option is constructed.
 */
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions;
using UI.NStandalones;
using UnityEngine;

public class ChatContextMenuCopyMessageOption : BaseContextMenuOption
{
	private ChatListController.Message _message;

	public override string OptionTitle => "messenger_chat_contextmenu_copy";

	public override bool OptionIsAvailable => true;

	public ChatContextMenuCopyMessageOption(ChatListController.Message message)
	{
		_message = message;
	}

	protected override bool OnOptionAvailableAndPressed()
	{
		GUIUtility.systemCopyBuffer = _message.MessageText;
		return true;
	}

	/// <summary>
	/// Ignores its argument, so the contact id that the chat row passes to every option's Setup
	/// leaves the stored message unchanged.
	/// </summary>
	public override void Setup(object model)
    {
    }
}
