// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class ContactDetailsWithStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.ContactDetailsWithStatus>
    {
        /// <summary>
        /// Writes a ContactDetailsWithStatus as a two-element array. Position 0 holds the nested
        /// ContactDetails and position 1 holds a map keyed by long with bool values.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.ContactDetailsWithStatus value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Two elements, within the one-byte header range of 0 to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // The nested ContactDetails, written by the resolver's formatter for that type, counts
            // as one outer element. Its full byte size is added to offset, so the header still
            // says two however large Details is.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.ContactDetails>().Serialize(ref bytes, offset, value.Details, formatterResolver);
            // FriendsOnlineStatus is written as one MessagePack element by the resolver's
            // formatter for IDictionary<long, bool>.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<long, bool>>().Serialize(ref bytes, offset, value.FriendsOnlineStatus, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.ContactDetailsWithStatus Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Reads the outer header only. The nested object's own header is read inside the case
            // for position 0.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Details__ = default(global::SA.Messenger.Models.ContactDetails);
            // A one-element array leaves FriendsOnlineStatus null, and an empty array leaves both
            // fields null.
            var __FriendsOnlineStatus__ = default(global::System.Collections.Generic.IDictionary<long, bool>);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        // readSize here is the size of the entire nested ContactDetails element,
                        // so the next pass starts at the dictionary.
                        __Details__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.ContactDetails>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __FriendsOnlineStatus__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IDictionary<long, bool>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions from 2 up are skipped whole.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes from startOffset, covering both nested elements and any skipped ones.
            readSize = offset - startOffset;

            // Both properties are assigned only after the loop has finished reading.
            var ____result = new global::SA.Messenger.Models.ContactDetailsWithStatus();
            ____result.Details = __Details__;
            ____result.FriendsOnlineStatus = __FriendsOnlineStatus__;
            return ____result;
        }
    }
}
