/*
 * Chat statistics event whose action and message target can only be set through its two methods,
 * so a Send action always arrives together with a target.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.TdEnums;
using System;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class ChatInfo : GameEvent
    {
        /// <summary>
        /// The internal constructor limits creation to this assembly.
        /// </summary>
        internal ChatInfo()
        { }

        public override string type => "chat_info";

        public ChatInfoType  ChatInfoType { get; set; }

        public ChatInfoAction ChatInfoAction { get; private set; }

        public MessageTarget MessageTarget { get; private set; }

        public void SetChatInfoActionSend(MessageTarget messageTarget)
        {
            ChatInfoAction = ChatInfoAction.Send;
            MessageTarget = messageTarget;
        }

        public void SetChatInfoAction(ChatInfoAction chatInfoAction)
        {
            // Send is refused here because it needs a target; any other action leaves
            // MessageTarget unchanged.
            if (chatInfoAction == ChatInfoAction.Send)
                throw new Exception(chatInfoAction + " is not supported");

            ChatInfoAction = chatInfoAction;
        }

        public override void Sanitize()
        {
            base.Sanitize();
            ChatInfoType        = TdEnums.ChatInfoType.None;
            ChatInfoAction = ChatInfoAction.None;
            MessageTarget = MessageTarget.None;
        }
    }
}
