// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes CorporationAssetsInfo as a six-element array: four ints at positions 0 to 3 (Assets,
    /// Salary, SalaryDelta, AssetsIncome) and two DateTimes at positions 4 and 5 (LastSalaryTime,
    /// NextSalaryTime). The four ints share one encoding, so a reordering among them would go
    /// undetected and would silently swap values.
    /// </summary>
    public sealed class CorporationAssetsInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null becomes one nil byte instead of an array.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 6 must match the six writes below, and a one-byte header allows at
            // most 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Assets, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Salary, formatterResolver);
            // SalaryDelta is written as a signed int through the resolver's int formatter, so a
            // negative value survives the round trip.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.SalaryDelta, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.AssetsIncome, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.LastSalaryTime, formatterResolver);
            // Both DateTimes use the same resolver formatter, which Deserialize must use again for
            // positions 4 and 5.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.NextSalaryTime, formatterResolver);
            // Returns the bytes written for this object: the header plus all six members.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The single nil byte is consumed and null is returned.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // Moves past the array header so the first read starts at position 0.
            offset += readSize;

            // Defaults stand in for absent positions. With length 4, both salary times stay at
            // DateTime.MinValue while the four ints are decoded.
            var __Assets__ = default(int);
            var __Salary__ = default(int);
            var __SalaryDelta__ = default(int);
            var __AssetsIncome__ = default(int);
            var __LastSalaryTime__ = default(global::System.DateTime);
            var __NextSalaryTime__ = default(global::System.DateTime);

            // Each position is treated as its key, and offset is advanced by every element's own
            // encoded size.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Assets__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Salary__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __SalaryDelta__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __AssetsIncome__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __LastSalaryTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __NextSalaryTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions past 5 are skipped as complete values, so trailing additions
                        // from another writer do not break decoding.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The consumed size spans from the header to the end of the last element.
            readSize = offset - startOffset;

            // The result is built after the loop and receives each decoded value, or its default
            // where the array was short.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo();
            ____result.Assets = __Assets__;
            ____result.Salary = __Salary__;
            ____result.SalaryDelta = __SalaryDelta__;
            ____result.AssetsIncome = __AssetsIncome__;
            ____result.LastSalaryTime = __LastSalaryTime__;
            ____result.NextSalaryTime = __NextSalaryTime__;
            return ____result;
        }
    }
}
