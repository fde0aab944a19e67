/*
 * Copies a one-line planet reference, made of the owner and an optional corporation tag, to the
 * system clipboard.
 */
using UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions;

public class ChatContextMenuCopyLinkMessageOption: ChatContextMenuBaseLinkOption
{
	public override string OptionTitle => "messenger_chat_contextmenu_copy";

	public override bool OptionIsAvailable => true;

	protected override bool OnOptionAvailableAndPressed()
	{
		//[CORPTAG] nickname (resource_planet_id)
		string corpTag = string.IsNullOrEmpty(_linkMessageModel.Message.Contact.CorpTag) ? string.Empty : $"[{_linkMessageModel.Message.Contact.CorpTag}] ";
		string messageString = corpTag + $"{_linkMessageModel.Owner} ({_linkMessageModel.PlanetId})";

		UnityEngine.GUIUtility.systemCopyBuffer = messageString;
		return true;
	}
}
