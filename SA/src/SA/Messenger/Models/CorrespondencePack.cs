/*
 * Serializable batch of messages for one correspondence Guid, stamped with a DateTime, under keys
 * 0 to 2.
 */
using System;

using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public sealed class CorrespondencePack
    {
        public CorrespondencePack() { }

        [Key(0)]
        public Guid Guid;

        [Key(1)]
        public DateTime DateTime;

        [Key(2)]
        public Message[] Messages;
    }
}
