// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Converts a CorporationEfficiencyEarnedNotice to and from a MessagePack array of four
    /// elements, where each property's position in the array acts as its key. Serialize writes the
    /// array header and then the four numbers in a fixed order. Deserialize reads the header,
    /// decodes the elements by position into locals, and only then builds the notice. Both methods
    /// must keep the same order of positions, or the values will land in the wrong properties.
    /// </summary>
    public sealed class CorporationEfficiencyEarnedNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null notice is written as the single nil byte, which Deserialize reads back as
            // null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            // The start offset is kept so the method can return the total number of bytes written,
            // which the caller uses to move its own offset forward.
            var startOffset = offset;
            // The count 4 must match the number of values written below. The fixed-array header is
            // one byte, so it can only hold counts from 0 to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // The long and int formatters pick the shortest encoding. For example, values 5, 300,
            // 0 and -1 take 1, 3, 1 and 1 bytes, so with the header the method returns 7.
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.ActualEfficiency, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.TotalEfficiency, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.SalaryIncome, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.AssetsIncome, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header gives the element count, and readSize is set to the header's own length
            // so the offset can step past it.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ActualEfficiency__ = default(long);
            var __TotalEfficiency__ = default(long);
            var __SalaryIncome__ = default(int);
            var __AssetsIncome__ = default(int);

            // Elements are matched by their index. If the array has only two elements,
            // SalaryIncome and AssetsIncome stay 0.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ActualEfficiency__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __TotalEfficiency__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __SalaryIncome__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __AssetsIncome__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Positions beyond 3, for example from a writer with more fields, are skipped
                    // whole so that later bytes still line up.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize is reused here to report the total bytes this call consumed, including the
            // header.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice();
            ____result.ActualEfficiency = __ActualEfficiency__;
            ____result.TotalEfficiency = __TotalEfficiency__;
            ____result.SalaryIncome = __SalaryIncome__;
            ____result.AssetsIncome = __AssetsIncome__;
            return ____result;
        }
    }
}
