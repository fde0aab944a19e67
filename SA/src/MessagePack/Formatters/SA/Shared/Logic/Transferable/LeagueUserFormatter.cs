// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// LeagueUser travels as an eight-element positional array. The order is Name, Corporation,
    /// Power, LeagueId, LeaguePosition, Id, Offset and AvatarUrl, and a null reference becomes a
    /// single nil byte.
    /// </summary>
    public sealed class LeagueUserFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.LeagueUser>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.LeagueUser value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null user costs one byte. Deserialize detects it with IsNil and reports a
                // readSize of 1.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count of 8 must equal the number of writes below. Adding a property means
            // raising this count and adding a matching case in Deserialize at the same index.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            // Corporation is written inline as a nested value through the resolver. Its full
            // encoded size is added before Power is written, so a null corporation and a full one
            // take different amounts of space.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PublicCorporationInfo>().Serialize(ref bytes, offset, value.Corporation, formatterResolver);
            // Power is a long, while the LeagueId, LeaguePosition, Id and Offset values that
            // follow are ints. Each must be read back with the same type at its index.
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Power, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LeagueId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.LeaguePosition, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // value.Offset is a property of the model. It has nothing to do with the local offset,
            // which is the write position in the buffer.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Offset, formatterResolver);
            // AvatarUrl is the last element at index 7. Deserialize stores it in the model's
            // AvatarUrl property without checking it.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AvatarUrl, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.LeagueUser Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A leading nil means the user was null. One byte is consumed.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header's count sets how many indexes are read. It can be smaller or larger than
            // 8.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Name__ = default(string);
            var __Corporation__ = default(global::SA.Shared.Logic.Transferable.Corporations.PublicCorporationInfo);
            var __Power__ = default(long);
            var __LeagueId__ = default(int);
            var __LeaguePosition__ = default(int);
            var __Id__ = default(int);
            var __Offset__ = default(int);
            var __AvatarUrl__ = default(string);

            // Elements are matched by position. For example, data with six elements fills
            // everything up to Id and leaves Offset 0 and AvatarUrl null.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The nested Corporation read reports the size of the whole nested value
                        // as readSize. That size moves offset to Power's element.
                        __Corporation__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Corporations.PublicCorporationInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Power__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __LeagueId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __LeaguePosition__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __Offset__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __AvatarUrl__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 7 are skipped whole, so the offset still reaches the
                        // end of the array.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The total span is what the caller adds to move past this user.
            readSize = offset - startOffset;

            // Every property is assigned from the locals, so an element missing from the data
            // gives the type default, not a constructor-set value.
            var ____result = new global::SA.Shared.Logic.Transferable.LeagueUser();
            ____result.Name = __Name__;
            ____result.Corporation = __Corporation__;
            ____result.Power = __Power__;
            ____result.LeagueId = __LeagueId__;
            ____result.LeaguePosition = __LeaguePosition__;
            ____result.Id = __Id__;
            ____result.Offset = __Offset__;
            ____result.AvatarUrl = __AvatarUrl__;
            return ____result;
        }
    }
}
