// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes and reads CorporationAssetsUpdatedNotice as a four-element MessagePack array:
    /// CurrentSalary, NextSalary, AssetsInfo, IsSalaryReady.
    /// </summary>
    public sealed class CorporationAssetsUpdatedNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null notice is written as a single nil byte instead of an array.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of four must match the four writes below, and their order sets the indices
            // that Deserialize reads.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 4);
            // Both salaries are ints, so MessagePack picks the smallest integer form. A value such
            // as 100 takes one byte, while larger ones take more.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.CurrentSalary, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.NextSalary, formatterResolver);
            // AssetsInfo is nested through the resolver's formatter for CorporationAssetsInfo,
            // which writes its own structure inside this array.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo>().Serialize(ref bytes, offset, value.AssetsInfo, formatterResolver);
            // The flag is last; a MessagePack boolean is a single byte.
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsSalaryReady, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // One byte is reported because nil is a single-byte marker.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults fill any index the input lacks: a two-element array gives null-or-default
            // AssetsInfo and IsSalaryReady false.
            var __CurrentSalary__ = default(int);
            var __NextSalary__ = default(int);
            var __AssetsInfo__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo);
            var __IsSalaryReady__ = default(bool);

            // The loop follows the input's element count rather than the four known fields, so
            // short and long arrays both read without error.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __CurrentSalary__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __NextSalary__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // The nested formatter reports the full size of AssetsInfo through
                        // readSize, so the shared offset skips all of it at once.
                        __AssetsInfo__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __IsSalaryReady__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 3 are skipped whole, including any nested
                        // structures.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Reports the full span consumed, from the header through the last element read or
            // skipped.
            readSize = offset - startOffset;

            // Builds the notice only after all elements are read, then copies each local into its
            // property.
            var ____result = new global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice();
            ____result.CurrentSalary = __CurrentSalary__;
            ____result.NextSalary = __NextSalary__;
            ____result.AssetsInfo = __AssetsInfo__;
            ____result.IsSalaryReady = __IsSalaryReady__;
            return ____result;
        }
    }
}
