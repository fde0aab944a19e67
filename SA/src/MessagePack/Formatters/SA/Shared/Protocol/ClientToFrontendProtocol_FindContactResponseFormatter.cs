// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts a FindContactResponse to and from the array [ErrorCode, Contact], holding a single
    /// Contact rather than an array.
    /// </summary>
    public sealed class ClientToFrontendProtocol_FindContactResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactResponse>
    {
        /// <summary>
        /// Returns the number of bytes written from offset, or 1 for a null response.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactResponse value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Two elements always follow this header, whichever fields are null.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ErrorCode, formatterResolver);
            // Contact is written by the resolver's formatter for that model.
            // GetFormatterWithVerify throws if the resolver has no such formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact>().Serialize(ref bytes, offset, value.Contact, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactResponse Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A null response is read as one nil byte with no array.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is the sender's element count. Fewer than two elements leaves the later
            // fields null.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ErrorCode__ = default(string);
            var __Contact__ = default(global::SA.Messenger.Models.Contact);

            // Positions select fields: 0 is ErrorCode and 1 is Contact. Extra positions are
            // skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ErrorCode__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The Contact formatter consumes the whole nested object and reports its
                        // size, which keeps offset aligned for any following element.
                        __Contact__ = formatterResolver.GetFormatterWithVerify<global::SA.Messenger.Models.Contact>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize changes here from the last element's size to the size of the whole
            // response.
            readSize = offset - startOffset;

            // The response is assembled from the collected values after reading, so a partly
            // missing array still yields an object.
            var ____result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.FindContactResponse();
            ____result.ErrorCode = __ErrorCode__;
            ____result.Contact = __Contact__;
            return ____result;
        }
    }
}
