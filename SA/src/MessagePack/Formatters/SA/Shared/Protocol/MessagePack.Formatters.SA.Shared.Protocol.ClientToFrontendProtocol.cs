/*
 * Four MessagePack formatters convert two request/response pairs of protocol messages, a filtered
 * group search and a correspondence fetch, to and from MessagePack arrays in which each field's
 * position in the array serves as its key. Each Serialize writes nil for a null value. Otherwise
 * it writes an array header with the field count and then each field in key order. Strings and
 * nested model types go through formatters fetched from the resolver, and the method returns the
 * number of bytes written. Each Deserialize reads the array header and walks the elements by
 * index, storing the known positions and skipping any others. It then builds the object and
 * reports the total bytes consumed through readSize, so a caller can step past it. The formatters
 * keep no state between calls.
 */
using System;
using MessagePack;
using SA.Messenger;
using SA.Messenger.Models;
using SA.Shared.Protocol;
using static SA.Shared.Protocol.ClientToFrontendProtocol;

namespace MessagePack.Formatters.SA.Shared.Protocol
{
    /// <summary>
    /// Wire layout for FindGroupFiltered is a three-element array: position 0 holds Mask, 1 holds
    /// FindOptions and 2 holds ContactId.
    /// </summary>
    public sealed class ClientToFrontendProtocol_FindGroupFilteredFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFiltered>
    {
        
        /// <summary>
        /// The buffer is passed by ref because the library's write helpers may grow or replace it.
        /// The return value is the byte count written from offset, not the new offset.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFiltered value, MessagePack.IFormatterResolver formatterResolver)
        {
            // A null message becomes a single nil byte, which Deserialize recognises through IsNil
            // and reports with readSize 1.
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count must equal the number of field writes below it. The fixarray header
            // form used here holds only counts up to 15, so adding a field means changing this
            // number and the writes together.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.Mask, formatterResolver);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.FindOptions>(formatterResolver).Serialize(ref bytes, offset, value.FindOptions, formatterResolver);
            // ContactId is written with a direct binary call rather than a resolver formatter, and
            // case 2 in Deserialize reads it back with ReadInt64.
            offset += MessagePack.MessagePackBinary.WriteInt64(ref bytes, offset, value.ContactId);
            return (offset - startOffset);
        }
        
        /// <summary>
        /// Decoding works from the array length in the header, not a fixed count, so shorter or
        /// longer arrays still decode.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFiltered Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The length can differ from 3. With a length of 2, for example, positions 0 and 1 are
            // read and ContactId keeps its default of 0.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // These defaults are what the result receives for any position absent from the
            // incoming array.
            string item_Mask = default;
            global::SA.Messenger.Models.FindOptions item_FindOptions = default(global::SA.Messenger.Models.FindOptions);
            long item_ContactId = default;
            for (int i = 0; i < length; i++)
            {
                // The key is simply the element's index, matching the order Serialize writes in.
                int key = i;
                switch (key)
                {
                    case 0:
                        item_Mask = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        item_FindOptions = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.FindOptions>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        item_ContactId = MessagePack.MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        // Unknown positions are skipped whole. ReadNextBlock returns the full size
                        // of the element, including any nested content, so the next index starts
                        // at the right byte. A four-element array therefore has its fourth element
                        // ignored.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch sets readSize for the element it just read, so this advance must run
                // on every pass or every later read would start at the wrong byte.
                offset += readSize;
            }
            // readSize is reused to report the whole message, header included, as the span from
            // startOffset to the current offset.
            readSize = (offset - startOffset);
            // The object is built only after the loop, so a failing element read throws before any
            // result exists.
            global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFiltered result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFiltered();
            result.Mask = item_Mask;
            result.FindOptions = item_FindOptions;
            result.ContactId = item_ContactId;
            return result;
        }
    }
    
    /// <summary>
    /// Wire layout for FindGroupFilteredResponse is a two-element array: ErrorCode at position 0
    /// and the Group array at position 1.
    /// </summary>
    public sealed class ClientToFrontendProtocol_FindGroupFilteredResponseFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFilteredResponse>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFilteredResponse value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The count of 2 matches the two writes that follow, and ErrorCode goes first so its
            // index is 0.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.ErrorCode, formatterResolver);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.Group[]>(formatterResolver).Serialize(ref bytes, offset, value.Groups, formatterResolver);
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFilteredResponse Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // The locals are declared in a different order from the wire layout. Only the case
            // values below decide which position fills which field.
            global::SA.Messenger.Models.Group[] item_Groups = default;
            string item_ErrorCode = default;
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    // Case order inside the switch has no effect. Position 1, the group array,
                    // still lands in item_Groups whenever it appears.
                    case 1:
                        item_Groups = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.Group[]>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        item_ErrorCode = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any position past 1 is skipped so the offset stays aligned with the end
                        // of the array.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFilteredResponse result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFilteredResponse();
            result.Groups = item_Groups;
            result.ErrorCode = item_ErrorCode;
            return result;
        }
    }
    
    /// <summary>
    /// Wire layout for GetCorrespondence is a two-element array: GroupId at position 0, encoded by
    /// the resolver's Guid formatter, and FindMessagesOptions at position 1.
    /// </summary>
    public sealed class ClientToFrontendProtocol_GetCorrespondenceFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondence>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondence value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count must stay equal to the two writes below it.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Guid>(formatterResolver).Serialize(ref bytes, offset, value.GroupId, formatterResolver);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.FindMessagesOptions>(formatterResolver).Serialize(ref bytes, offset, value.FindMessagesOptions, formatterResolver);
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondence Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // If the incoming array is empty, GroupId keeps the default Guid value and
            // FindMessagesOptions keeps the default of its type.
            System.Guid item_GroupId = default(System.Guid);
            global::SA.Messenger.Models.FindMessagesOptions item_FindMessagesOptions = default(global::SA.Messenger.Models.FindMessagesOptions);
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        item_GroupId = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Guid>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        item_FindMessagesOptions = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.FindMessagesOptions>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Extra positions are skipped whole via ReadNextBlock, which keeps the
                        // loop aligned.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            // The reported size covers the array header and every element, skipped ones included.
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondence result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondence();
            result.GroupId = item_GroupId;
            result.FindMessagesOptions = item_FindMessagesOptions;
            return result;
        }
    }
    
    /// <summary>
    /// Wire layout for GetCorrespondenceResponse is a two-element array: ErrorCode at position 0
    /// and CorrespondencePack at position 1. This mirrors the layout of FindGroupFilteredResponse.
    /// </summary>
    public sealed class ClientToFrontendProtocol_GetCorrespondenceResponseFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondenceResponse>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondenceResponse value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // ErrorCode is written before CorrespondencePack, so the two writes must stay in this
            // order to match the case values in Deserialize.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.ErrorCode, formatterResolver);
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.CorrespondencePack>(formatterResolver).Serialize(ref bytes, offset, value.CorrespondencePack, formatterResolver);
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondenceResponse Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            global::SA.Messenger.Models.CorrespondencePack item_CorrespondencePack = default;
            string item_ErrorCode = default;
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    // Position 1 is handled before position 0 in the source order, but mapping is
                    // by value, so decoding still follows the wire layout.
                    case 1:
                        item_CorrespondencePack = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Messenger.Models.CorrespondencePack>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        item_ErrorCode = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // The offset advances by the size just read, whether the element was stored or
                // skipped.
                offset += readSize;
            }
            // The total consumed, measured from the start of the array header, goes back to the
            // caller through readSize.
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondenceResponse result = new global::SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondenceResponse();
            result.CorrespondencePack = item_CorrespondencePack;
            result.ErrorCode = item_ErrorCode;
            return result;
        }
    }
}
