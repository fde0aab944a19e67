/*
 * Shows a system chat message as its text and the sprite named in the message.
 */
using UnityEngine;

namespace UI.NScreens.NMessengerScreen.MessengerChat
{
    public class ChatSystemMessage : MonoBehaviour
    {
        [SerializeField]
        private UILabel _textLabel;
        [SerializeField]
        private UISprite _icon;

        public void Setup(ChatListController.Message message)
        {
            _textLabel.text = message.MessageText;
            _icon.spriteName = message.SpriteName;
        }
    }
}
