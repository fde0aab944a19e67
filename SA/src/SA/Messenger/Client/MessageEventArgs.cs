/*
 * Pairs a message with the other contact's id in a read-only struct and formats both as text.
 */
using SA.Messenger.Models;

namespace SA.Messenger.Client
{
    /// <summary>
    /// As a struct, default(MessageEventArgs) holds a null Message and an OtherContactId of 0.
    /// </summary>
    public struct MessageEventArgs
    {
        private readonly Message _message;
        private readonly long _otherContactId;

        public MessageEventArgs(Message message, long otherContactId)
        {
            _message = message;
            _otherContactId = otherContactId;
        }

        public Message Message => _message;
        public long OtherContactId => _otherContactId;

        public override string ToString()
        {
            // A null message yields an empty segment before the comma.
            return $"{_message} , other contact: {_otherContactId.ToString()}";
        }
    }
}
