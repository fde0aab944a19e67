/*
 * Confirms a posted message with a single DateTime, serialized by MessagePack at key 0.
 */
using System;

using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public struct MessagePostConfirmation
    {
        public MessagePostConfirmation(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        [Key(0)]
        public DateTime DateTime;
    }
}
