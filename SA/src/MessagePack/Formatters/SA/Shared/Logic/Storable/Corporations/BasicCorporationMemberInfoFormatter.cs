// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Serializes BasicCorporationMemberInfo as an eight-element array with positions 0 to 7 for
    /// UserId, UserName, Rank, TimeJoined, EfficiencyTier, Efficiency, AvailableSalary and
    /// LastSeenNewsId. Deserialize maps the same positions back to properties. Several positions
    /// are ints of equal encoding, so swapping two of them would give no error, only wrong values.
    /// </summary>
    public sealed class BasicCorporationMemberInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null member writes one nil byte and returns 1.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // 8 is within the 15 elements a one-byte fixarray header allows. Adding more than
            // seven further members would exceed that header form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.UserId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.UserName, formatterResolver);
            // Rank is encoded by the resolver's formatter for CorporationRank, and the same
            // formatter must read it at position 2.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationRank>().Serialize(ref bytes, offset, value.Rank, formatterResolver);
            // TimeJoined uses the resolver's DateTime formatter, so its stored form depends on
            // that formatter.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.TimeJoined, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.EfficiencyTier, formatterResolver);
            // Efficiency is a long, while EfficiencyTier before it is an int, so position 5 must
            // be read as long.
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Efficiency, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.AvailableSalary, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LastSeenNewsId, formatterResolver);
            // This is the sum of the header and all eight encoded members.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // One nil byte is consumed and null is returned.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // readSize is set to the header size here and then overwritten by each element read in
            // the loop.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Every local starts at its default, so absent trailing positions leave zeros, a null
            // UserName or DateTime.MinValue. With length 7, LastSeenNewsId stays 0.
            var __UserId__ = default(int);
            var __UserName__ = default(string);
            var __Rank__ = default(global::SA.Shared.Logic.Storable.Corporations.CorporationRank);
            var __TimeJoined__ = default(global::System.DateTime);
            var __EfficiencyTier__ = default(int);
            var __Efficiency__ = default(long);
            var __AvailableSalary__ = default(int);
            var __LastSeenNewsId__ = default(int);

            // Elements are read strictly in order, and each read's size moves offset to the next
            // element.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __UserId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Rank__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Corporations.CorporationRank>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        // Reads position 3 with the same DateTime formatter used for TimeJoined in
                        // Serialize.
                        __TimeJoined__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __EfficiencyTier__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Efficiency__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __AvailableSalary__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __LastSeenNewsId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Positions 8 and beyond are skipped whole, so an array longer than eight
                        // still decodes without misreading.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The final readSize covers the whole array, including skipped elements, rather than
            // only the last value read.
            readSize = offset - startOffset;

            // Properties are assigned only after the loop, so the object never holds a value from
            // a failed partial read.
            var ____result = new global::SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfo();
            ____result.UserId = __UserId__;
            ____result.UserName = __UserName__;
            ____result.Rank = __Rank__;
            ____result.TimeJoined = __TimeJoined__;
            ____result.EfficiencyTier = __EfficiencyTier__;
            ____result.Efficiency = __Efficiency__;
            ____result.AvailableSalary = __AvailableSalary__;
            ____result.LastSeenNewsId = __LastSeenNewsId__;
            return ____result;
        }
    }
}
