/*
 * Defines a serialized chat message with time, text and sender at keys 0 to 2.
 */
using System;

using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class Message
    {
        public Message() { }

        [Key(0)]
        public DateTime DateTime { get; set; }

        [Key(1)]
        public string Text { get; set; }

        [Key(2)]
        public BasicContact Sender { get; set; }

        /// <summary>
        /// Formats as "sender time: text"; a null Sender prints as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}: {2}", Sender, DateTime, Text);
        }
    }
}
