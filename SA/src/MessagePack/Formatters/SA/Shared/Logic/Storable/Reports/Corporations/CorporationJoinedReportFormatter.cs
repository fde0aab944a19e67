// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts CorporationJoinedReport to a five-element array in this order: TimeCreatedUTC, Id,
    /// IsUnread, CorporationInfo, MemberInfo. The two nested objects are written through their own
    /// formatters from the resolver and sit inline inside this array. Deserialize reads the same
    /// five positions, so the write order and the case numbers have to stay in step.
    /// </summary>
    public sealed class CorporationJoinedReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport>
    {
        /// <summary>
        /// Returns the total bytes written. The size depends on what the resolver's formatters
        /// produce for the date and the two nested objects.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null report is written as one nil byte in place of the array.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The one-byte fixed-array header announces five elements and can hold counts up to
            // 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 5);
            // The first three positions carry TimeCreatedUTC, Id and IsUnread, the same layout the
            // leader-changed report uses.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeCreatedUTC, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsUnread, formatterResolver);
            // Each nested object's formatter writes its whole encoding and returns its length, so
            // offset lands right after it.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Serialize(ref bytes, offset, value.CorporationInfo, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>().Serialize(ref bytes, offset, value.MemberInfo, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one report from offset. readSize becomes the full span, including the nested
        /// objects and any skipped elements.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker takes exactly one byte.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header's count is trusted as read. A count of 3, for example, reads only the
            // first three fields and leaves CorporationInfo and MemberInfo at their defaults.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TimeCreatedUTC__ = default(global::System.DateTime);
            var __Id__ = default(int);
            var __IsUnread__ = default(bool);
            var __CorporationInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo);
            var __MemberInfo__ = default(global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo);

            // Each loop step reads one element and advances offset by the size the formatter
            // reported. Nested objects therefore consume all of their own bytes before the next
            // position is read.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __TimeCreatedUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __IsUnread__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __CorporationInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __MemberInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions from 5 upward are skipped in full, so arrays with extra
                        // elements still leave the offset at the array's true end.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize spans from the array header to the end of the final element.
            readSize = offset - startOffset;

            // The report is built only after every element has been read, and all five properties
            // are assigned in one pass.
            var ____result = new global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport();
            ____result.TimeCreatedUTC = __TimeCreatedUTC__;
            ____result.Id = __Id__;
            ____result.IsUnread = __IsUnread__;
            ____result.CorporationInfo = __CorporationInfo__;
            ____result.MemberInfo = __MemberInfo__;
            return ____result;
        }
    }
}
