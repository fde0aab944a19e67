// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    public sealed class DailyEventPlaceChangedNoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // 7 is the largest count in these formatters, and it is still within the 15-element
            // limit of the one-byte fixed-array header. It must equal the seven writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            // The Guid is written first. Its encoding comes from the resolver's Guid formatter,
            // and the offset advances by whatever size that formatter returns.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref bytes, offset, value.UniqueId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Points, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.GainedPoints, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Position, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.League, formatterResolver);
            // The list formatter writes its own nested array header followed by each entry, so the
            // whole list counts as a single element of this outer array.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.RankingEntity>>().Serialize(ref bytes, offset, value.OvertakenParticipants, formatterResolver);
            // NextParticipant is the last element. When a reader's array has only six elements,
            // this field stays null.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.RankingEntity>().Serialize(ref bytes, offset, value.NextParticipant, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // readSize holds only the header's length here, and is overwritten with the total once
            // the loop has finished.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __UniqueId__ = default(global::System.Guid);
            var __Points__ = default(long);
            var __GainedPoints__ = default(long);
            var __Position__ = default(int);
            var __League__ = default(int);
            var __OvertakenParticipants__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.RankingEntity>);
            var __NextParticipant__ = default(global::SA.Shared.Logic.Transferable.RankingEntity);

            // Missing positions keep their defaults. For example, a 5-element array leaves
            // OvertakenParticipants and NextParticipant null, and an empty array also leaves
            // UniqueId as Guid.Empty and the numbers at 0.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __UniqueId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Points__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __GainedPoints__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Position__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __League__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        // The nested list formatter consumes the full inner array and reports its
                        // total size, so the outer offset jumps past every entry at once.
                        __OvertakenParticipants__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.RankingEntity>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __NextParticipant__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.RankingEntity>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Positions 7 and above are skipped as complete blocks, which keeps newer
                    // payloads with added fields readable.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The total covers the header plus all seven or more elements, and the caller uses it
            // to reach the next value.
            readSize = offset - startOffset;

            // Every property is assigned, including those still at their default values, so the
            // result fully reflects what was read.
            var ____result = new global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice();
            ____result.UniqueId = __UniqueId__;
            ____result.Points = __Points__;
            ____result.GainedPoints = __GainedPoints__;
            ____result.Position = __Position__;
            ____result.League = __League__;
            ____result.OvertakenParticipants = __OvertakenParticipants__;
            ____result.NextParticipant = __NextParticipant__;
            return ____result;
        }
    }
}
