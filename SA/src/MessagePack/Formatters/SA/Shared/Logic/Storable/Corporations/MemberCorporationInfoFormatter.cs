// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes and reads a MemberCorporationInfo as a 14-element positional MessagePack array.
    /// Indices 0 to 11 hold the same fields in the same order as CorporationInfoFormatter's
    /// 12-element array, and News and Assets follow at indices 12 and 13. Because of this shared
    /// prefix, CorporationInfoFormatter's Deserialize can read this array by skipping elements 12
    /// and 13. In the other direction, a 12-element CorporationInfo array loads here with News and
    /// Assets left at their defaults.
    /// </summary>
    public sealed class MemberCorporationInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>
    {
        /// <summary>
        /// Returns the bytes written from offset; the buffer may be reallocated through the ref
        /// parameter as it grows.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Null becomes one nil byte, which Deserialize turns back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 14 must equal the number of values written below. Adding a field means
            // raising this count and appending both the write and the matching case at the end, so
            // the shared prefix and old data keep their indices.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 14);
            // Each write adds the size it produced to offset, so the line order is the array
            // order.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.CorporationId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Tag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Serialize(ref bytes, offset, value.Flag, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.MessengerGroupId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LeaderId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Description, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Bulletin, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.MinPower, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.RequiresRequestApproval, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Serialize(ref bytes, offset, value.RegionCode, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LeagueId, formatterResolver);
            // News and Assets are nested objects written by their own formatters from the
            // resolver. Each one becomes a single complete element of this array, so it occupies
            // one index however large it is.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo>().Serialize(ref bytes, offset, value.News, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo>().Serialize(ref bytes, offset, value.Assets, formatterResolver);
            // The total size is the header plus all fourteen values.
            return offset - startOffset;
        }

        /// <summary>
        /// readSize returns the bytes consumed so an enclosing reader can continue past this
        /// object.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker is one byte.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count is read from the data, not assumed to be 14.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // All locals start at their type defaults, so any index missing from the array leaves
            // the matching property at its default.
            var __CorporationId__ = default(int);
            var __Name__ = default(string);
            var __Tag__ = default(string);
            var __Flag__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationFlag);
            var __MessengerGroupId__ = default(long);
            var __LeaderId__ = default(int);
            var __Description__ = default(string);
            var __Bulletin__ = default(string);
            var __MinPower__ = default(long);
            var __RequiresRequestApproval__ = default(bool);
            var __RegionCode__ = default(global::SA.Shared.Logic.Parameters.GameParameters.Regions);
            var __LeagueId__ = default(int);
            var __News__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo);
            var __Assets__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo);

            // Element i is assigned by position to the property that Serialize wrote i-th.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __CorporationId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Tag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Flag__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationFlag>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __MessengerGroupId__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __LeaderId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __Bulletin__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 8:
                        __MinPower__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 9:
                        __RequiresRequestApproval__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 10:
                        __RegionCode__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.Regions>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 11:
                        __LeagueId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 12:
                        // The nested formatter reports its full size through readSize, which moves
                        // offset past the entire News value in one step.
                        __News__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 13:
                        // Assets is read the same way as the last element the current layout knows
                        // about.
                        __Assets__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Elements past index 13 are skipped as whole values by ReadNextBlock, which
                    // keeps later reads aligned.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize, so offset always lands on the next element.
                offset += readSize;
            }

            // The total includes the header and every element, skipped ones too.
            readSize = offset - startOffset;

            // The object is created with its parameterless constructor and filled through setters
            // only after the whole array has been read.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo();
            ____result.CorporationId = __CorporationId__;
            ____result.Name = __Name__;
            ____result.Tag = __Tag__;
            ____result.Flag = __Flag__;
            ____result.MessengerGroupId = __MessengerGroupId__;
            ____result.LeaderId = __LeaderId__;
            ____result.Description = __Description__;
            ____result.Bulletin = __Bulletin__;
            ____result.MinPower = __MinPower__;
            ____result.RequiresRequestApproval = __RequiresRequestApproval__;
            ____result.RegionCode = __RegionCode__;
            ____result.LeagueId = __LeagueId__;
            ____result.News = __News__;
            ____result.Assets = __Assets__;
            return ____result;
        }
    }
}
