/*
 * Converts the corporation messages sent between the game client and the game server to and from
 * MessagePack bytes, one formatter class per message type. Serialize writes nil for a null
 * message, and otherwise an array header followed by the fields in a fixed positional order.
 * Deserialize reads the header's element count, reads each element into a local chosen by its
 * index, skips any index it does not know, and builds the result object only after the loop ends.
 * None of the formatters keep state between calls, so one instance can be reused. Nested values
 * such as strings, PageInfo, RecommendedCorporationSearchInfo and IList<CorporationExtendedInfo>
 * are passed to formatters obtained from the resolver, so the writing and reading sides need
 * resolvers that encode those types the same way.
 */
using SA.Shared.Logic.Transferable.Corporations;
using MessagePack;
using System.Collections.Generic;
using SA.Messenger;
using SA.Messenger.Models;
using SA.Shared.Protocol;
using static SA.Shared.Protocol.ClientToGameProtocol;

namespace MessagePack.Formatters.SA.Shared.Protocol
{
    /// <summary>
    /// Single-field request carrying a proposed name at position 0. It is still wrapped in a
    /// one-element array so fields can be appended later without breaking older readers.
    /// </summary>
    public sealed class ClientToGameProtocol_ValidateCorporationNameFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationName>
    {
        
        /// <summary>
        /// Returns the byte count written. A null message becomes one nil byte.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationName value, MessagePack.IFormatterResolver formatterResolver)
        {
            // This check must come before the header is written. A null message takes one byte in
            // total, and the IsNil branch in Deserialize is the code that reads it back.
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            // The start position is saved so the method returns the length of this message rather
            // than an absolute buffer position. For example, a write that begins at offset 10 and
            // ends at 16 returns 6.
            int startOffset = offset;
            // The count of 1 must match the single field written below.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // A null Name is passed to the string formatter like any other value, so the array
            // still holds exactly one element. For a Name of "Acme" this writes a one-byte string
            // header plus four bytes, which makes six bytes together with the array header.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.Name, formatterResolver);
            // The caller adds this count to its own offset. In the "Acme" example it is 6.
            return (offset - startOffset);
        }
        
        /// <summary>
        /// The offset must point at the start of this message. When the method returns, readSize
        /// holds the full length of the message, and an enclosing formatter adds it to its own
        /// offset.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationName Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // One byte is reported because that is exactly what the nil branch of Serialize
                // writes.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // Here readSize is only the header's own length. It is added to offset at once and
            // overwritten again by each element read below.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // If the array is empty, Name stays null rather than an empty string.
            string item_Name = default;
            // The bound comes from the payload, so a zero-length array skips the loop and the
            // result is built from defaults alone.
            for (int i = 0; i < length; i++)
            {
                // The index itself is the field key, because these messages are keyed by position
                // and not by name.
                int key = i;
                switch (key)
                {
                    case 0:
                        // The string formatter reports its own length through readSize, and the
                        // line after the switch relies on that value.
                        item_Name = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements beyond position 0 are skipped so that longer messages from a
                        // newer peer still parse.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Skipped and parsed elements both advance the offset here, so the next iteration
                // starts at the following element.
                offset += readSize;
            }
            // This total covers the header and every element. For the "Acme" payload it is 6, the
            // same number Serialize returned.
            readSize = (offset - startOffset);
            // The message is created and filled only after all bytes have been consumed, so an
            // exception during the read leaves no partly filled object behind.
            global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationName result = new global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationName();
            result.Name = item_Name;
            return result;
        }
    }
    
    /// <summary>
    /// Same layout as the name check, but carrying the tag at position 0.
    /// </summary>
    public sealed class ClientToGameProtocol_ValidateCorporationTagFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationTag>
    {
        
        /// <summary>
        /// Tag travels in the same one-element array as Name does in the name request. The two
        /// payloads can only be told apart by the type the caller asks the resolver to read.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationTag value, MessagePack.IFormatterResolver formatterResolver)
        {
            // A null request becomes a lone nil, which Deserialize below turns back into null.
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The element count of 1 covers only Tag. Adding a field means raising this count and
            // adding a matching case in Deserialize.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // A null Tag is written as nil inside the array rather than leaving the array empty.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.Tag, formatterResolver);
            // The returned length includes the one-byte array header.
            return (offset - startOffset);
        }
        
        /// <summary>
        /// The offset must sit on either nil or an array header, because anything else is read as
        /// the start of this message.
        /// </summary>
        public global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationTag Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is a single byte, so one byte is reported as consumed.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The element count is taken from the payload, so a longer array from another peer is
            // walked to its end and not cut short at one element.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // If the array is empty, Tag stays null.
            string item_Tag = default;
            // Each pass reads exactly one element: position 0 is parsed into Tag and any later
            // position is skipped.
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // If position 0 holds nil, the read gives null, which matches an absent
                        // Tag.
                        item_Tag = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock measures the whole element, nested arrays or maps
                        // included, so skipping it keeps the offset aligned.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch of the switch sets readSize, so this addition always moves past the
                // current element.
                offset += readSize;
            }
            // The final readSize is measured from the nil check position, so the caller sees the
            // whole message as consumed.
            readSize = (offset - startOffset);
            // The result is built after the loop, so it never holds values from a half-read
            // payload.
            global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationTag result = new global::SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationTag();
            result.Tag = item_Tag;
            return result;
        }
    }
    
    /// <summary>
    /// Wraps the recommendation search criteria as the only element, at position 0.
    /// </summary>
    public sealed class ClientToGameProtocol_FindRecommendedCorporationsFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporations>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporations value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                // Null is kept distinct from a message whose SearchInfo is the default value,
                // because only a null message produces a bare nil.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The single element is SearchInfo. Its inner layout belongs to that type's formatter
            // and adds no count here.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The resolver supplies the formatter for RecommendedCorporationSearchInfo. This class
            // only places its bytes at position 0.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo>(formatterResolver).Serialize(ref bytes, offset, value.SearchInfo, formatterResolver);
            // The returned length covers the header plus however many bytes the nested formatter
            // wrote.
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporations Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // The header length is added before the loop, so the first element read starts right
            // after it.
            offset += readSize;
            // Set to the type's default when the array has no elements.
            global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo item_SearchInfo = default(global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo);
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // The nested formatter reports its full length through readSize, which the
                        // loop uses to advance.
                        item_SearchInfo = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown trailing elements are skipped without being stored, so data from
                        // a newer peer is dropped on this side.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporations result = new global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporations();
            // Position 0 decides this value. If the array was empty, it keeps the default that was
            // set before the loop.
            result.SearchInfo = item_SearchInfo;
            return result;
        }
    }
    
    /// <summary>
    /// The response holds a single list of corporations at position 0. A nil list is read back as
    /// null rather than an empty list, so consumers must check for null.
    /// </summary>
    public sealed class ClientToGameProtocol_FindRecommendedCorporationsResponseFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporationsResponse>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporationsResponse value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                // A null response yields only a nil byte, which is not the same as a response
                // whose Corporations list is null.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // One element follows: the corporation list, which may itself be nil.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Serialized through the IList formatter, so any IList implementation can be sent. The
            // concrete type produced on read depends on that formatter.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Corporations, formatterResolver);
            // The length includes the list's own header and every CorporationExtendedInfo element
            // that the list formatter wrote.
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporationsResponse Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The element count governs the loop, so a response with an empty array leaves
            // Corporations null.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo> item_Corporations = default;
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // The list is stored exactly as the resolver's IList formatter returns it,
                        // with no copying or wrapping here.
                        item_Corporations = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements after the list are stepped over whole to keep the offset
                        // correct.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporationsResponse result = new global::SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporationsResponse();
            // Position 0 is the only source of this value. A nil on the wire becomes null here.
            result.Corporations = item_Corporations;
            return result;
        }
    }
    
    /// <summary>
    /// A text search plus paging: SearchInfo is the search string at position 0 and Page is at
    /// position 1.
    /// </summary>
    public sealed class ClientToGameProtocol_FindCorporationsFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporations>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporations value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The count of 2 covers SearchInfo and Page, in that order. Deserialize maps index 0
            // and index 1 back to them.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // Despite its name, SearchInfo here is a plain string, unlike the structured
            // SearchInfo in FindRecommendedCorporations.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.SearchInfo, formatterResolver);
            // Page must follow the string. Swapping the two writes would make readers hand string
            // bytes to the PageInfo formatter.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>(formatterResolver).Serialize(ref bytes, offset, value.Page, formatterResolver);
            // The total is the header plus both fields' lengths.
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporations Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // An array of 1 sets only the search string, and an array of 0 leaves both fields at
            // their defaults.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            string item_SearchInfo = default;
            // If the array holds only one element, Page keeps its default value.
            global::SA.Shared.Logic.Transferable.Corporations.PageInfo item_Page = default(global::SA.Shared.Logic.Transferable.Corporations.PageInfo);
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // A nil string here gives a null SearchInfo rather than an empty one.
                        item_SearchInfo = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // Index 1 is read only when the header announces at least two elements.
                        item_Page = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // With a header count of 3 or more, elements from index 2 onward pass
                        // through this branch.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            // Both fields are assigned together after the loop, so every element has been consumed
            // before they are set.
            global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporations result = new global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporations();
            result.SearchInfo = item_SearchInfo;
            result.Page = item_Page;
            return result;
        }
    }
    
    /// <summary>
    /// Same one-list layout as the recommended response. The three corporation responses share this
    /// wire shape.
    /// </summary>
    public sealed class ClientToGameProtocol_FindCorporationsResponseFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporationsResponse>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporationsResponse value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                // The null case is handled before any header is written, as it is in the other
                // response formatters.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The one-element layout is the same as in the recommended and top responses, so
            // readers must rely on the message type to tell them apart.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The list goes through the resolver's IList formatter, so a null Corporations value
            // is written as nil inside the one-element array.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Corporations, formatterResolver);
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporationsResponse Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The header count may be larger than 1, and any extra elements are skipped in the
            // default branch.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo> item_Corporations = default;
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // The list formatter reports the combined size of the list header and its
                        // items through readSize.
                        item_Corporations = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporationsResponse result = new global::SA.Shared.Protocol.ClientToGameProtocol.FindCorporationsResponse();
            // An empty array leaves Corporations null, the same result a nil list gives.
            result.Corporations = item_Corporations;
            return result;
        }
    }
    
    /// <summary>
    /// Requests a ranked page. PageInfo is the only field, at position 0.
    /// </summary>
    public sealed class ClientToGameProtocol_GetTopCorporationsFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporations>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporations value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                // A null request becomes a single nil byte.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Paging is the whole request, so there is one element and no search text.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // PageInfo is encoded by the resolver's formatter, the same one FindCorporations uses
            // at its position 1.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>(formatterResolver).Serialize(ref bytes, offset, value.Page, formatterResolver);
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporations Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The element count is read from the payload instead of being assumed to be 1.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // A zero-length array leaves Page at this default, so the request still deserializes.
            global::SA.Shared.Logic.Transferable.Corporations.PageInfo item_Page = default(global::SA.Shared.Logic.Transferable.Corporations.PageInfo);
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // The PageInfo formatter sets readSize to the length of the page block.
                        item_Page = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PageInfo>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporations result = new global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporations();
            // Page is assigned only after the loop, once every element has been consumed.
            result.Page = item_Page;
            return result;
        }
    }
    
    /// <summary>
    /// The ranked result list is at position 0 and may be null.
    /// </summary>
    public sealed class ClientToGameProtocol_GetTopCorporationsResponseFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporationsResponse>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporationsResponse value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                // A null response is written as a single nil byte with no array header.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // A single element follows: the ranked list at position 0.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // As in the other corporation responses, the list is written through the IList
            // formatter.
            offset += MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>>(formatterResolver).Serialize(ref bytes, offset, value.Corporations, formatterResolver);
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporationsResponse Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // An array longer than 1 still parses, because the loop follows the payload's own
            // count.
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo> item_Corporations = default;
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // The list formatter gives back its own concrete list and reports the
                        // bytes it consumed through readSize.
                        item_Corporations = MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<System.Collections.Generic.IList<global::SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporationsResponse result = new global::SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporationsResponse();
            // The list is assigned as it was read. A nil entry at position 0 or an empty array
            // leaves it null.
            result.Corporations = item_Corporations;
            return result;
        }
    }
    
    /// <summary>
    /// Requests a single corporation by its 32-bit id.
    /// </summary>
    public sealed class ClientToGameProtocol_GetCorporationInfoFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.ClientToGameProtocol.GetCorporationInfo>
    {
        
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.ClientToGameProtocol.GetCorporationInfo value, MessagePack.IFormatterResolver formatterResolver)
        {
            if ((value == null))
            {
                // Null writes a single nil byte, which is not the same as a request for
                // CorporationId 0.
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // One element follows: the corporation id.
            offset += MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // Written inline and read with ReadInt32. A peer that sends a value outside the Int32
            // range fails to read here instead of being truncated.
            offset += MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.CorporationId);
            // The length depends on the id. For example, an id of 42 is written as one byte and an
            // id of 1000 as three, so the messages total 2 and 4 bytes.
            return (offset - startOffset);
        }
        
        public global::SA.Shared.Protocol.ClientToGameProtocol.GetCorporationInfo Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            int length = MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // After this line the offset sits on the id, or past the end of the message if the
            // array is empty.
            offset += readSize;
            // An empty array yields CorporationId 0.
            int item_CorporationId = default;
            for (int i = 0; i < length; i++)
            {
                int key = i;
                switch (key)
                {
                    case 0:
                        // ReadInt32 accepts any integer encoding whose value fits, so both the
                        // one-byte form of 42 and the three-byte form of 1000 read back.
                        item_CorporationId = MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        // Any element after the id is skipped, so the id is always taken from
                        // position 0.
                        readSize = MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }
            readSize = (offset - startOffset);
            global::SA.Shared.Protocol.ClientToGameProtocol.GetCorporationInfo result = new global::SA.Shared.Protocol.ClientToGameProtocol.GetCorporationInfo();
            // The id is set from position 0, or stays 0 when the array was empty.
            result.CorporationId = item_CorporationId;
            return result;
        }
    }
}
