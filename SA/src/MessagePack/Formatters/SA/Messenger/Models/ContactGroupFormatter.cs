// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Messenger.Models
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class ContactGroupFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Messenger.Models.ContactGroup>
    {
        /// <summary>
        /// Writes a ContactGroup as five positional elements ending with its members. Contacts is a
        /// Contact[] whose items are each written by the resolver's formatter for Contact.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Messenger.Models.ContactGroup value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Five elements, within the one-byte header range of 0 to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            // GroupId is a long at position 0, and UniqueId and Caption follow as strings.
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.GroupId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UniqueId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Caption, formatterResolver);
            // Private is a bool at position 3 and takes one byte.
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.Private, formatterResolver);
            // The whole member array is a single outer element, so the header stays five whether
            // the group has zero or many contacts.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact[]>().Serialize(ref bytes, offset, value.Contacts, formatterResolver);
            // Total bytes, including every nested Contact array.
            return offset - startOffset;
        }

        public global::SA.Messenger.Models.ContactGroup Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count as written by the sender.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __GroupId__ = default(long);
            var __UniqueId__ = default(string);
            var __Caption__ = default(string);
            var __Private__ = default(bool);
            // A four-element array leaves Contacts null, which differs from an empty array.
            var __Contacts__ = default(global::SA.Messenger.Models.Contact[]);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __GroupId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UniqueId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Caption__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Private__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        // The array formatter reads the member count and every Contact, and
                        // reports their combined size in readSize.
                        __Contacts__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions 5 and above are skipped whole. A six-element array therefore
                        // reads five fields and steps over the sixth.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Advances past the element just read, including any skipped one.
                offset += readSize;
            }

            // Total consumed, including bytes of skipped elements. A nil value reports 1 through
            // the early return instead.
            readSize = offset - startOffset;

            // The group is constructed only after all its elements, members included, have been
            // read.
            var ____result = new global::SA.Messenger.Models.ContactGroup();
            ____result.GroupId = __GroupId__;
            ____result.UniqueId = __UniqueId__;
            ____result.Caption = __Caption__;
            ____result.Private = __Private__;
            ____result.Contacts = __Contacts__;
            return ____result;
        }
    }
}
