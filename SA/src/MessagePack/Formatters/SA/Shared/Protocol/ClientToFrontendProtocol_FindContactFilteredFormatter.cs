// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts a FindContactFiltered message to and from a three-element array: Mask at 0,
    /// FindOptions at 1 and ContactId at 2.
    /// </summary>
    public sealed class ClientToFrontendProtocol_FindContactFilteredFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactFiltered>
    {
        /// <summary>
        /// Returns the number of bytes written from offset, or 1 when the message is null.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactFiltered value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The order of the three writes below defines the positions the switch in Deserialize
            // expects. Reordering them without changing the cases would put values into the wrong
            // fields on read.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Mask, formatterResolver);
            // FindOptions is written by the resolver's formatter for that model, so its internal
            // layout is not controlled here.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.FindOptions>().Serialize(ref bytes, offset, value.FindOptions, formatterResolver);
            // ContactId is a long, so it is always written, even when it is 0. It has no null
            // form.
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.ContactId, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactFiltered Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header gives the number of elements actually sent, which may differ from 3.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Mask__ = default(string);
            var __FindOptions__ = default(global::SA.Messenger.Models.FindOptions);
            // If the array has fewer than three elements, ContactId stays 0 and cannot be told
            // apart from a ContactId of 0 that was actually sent.
            var __ContactId__ = default(long);

            // Each index selects a field. Indexes from 3 upward are skipped with ReadNextBlock, so
            // trailing elements do not break the read.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Mask__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The FindOptions formatter reports how many bytes it consumed, and offset
                        // advances by that amount before ContactId is read.
                        __FindOptions__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.FindOptions>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __ContactId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize becomes the total bytes consumed by this message, header and skipped
            // elements included.
            readSize = offset - startOffset;

            // Fields are assigned only after the loop, through the parameterless constructor and
            // the property setters.
            var ____result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactFiltered();
            ____result.Mask = __Mask__;
            ____result.FindOptions = __FindOptions__;
            ____result.ContactId = __ContactId__;
            return ____result;
        }
    }
}
