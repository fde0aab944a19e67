// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// TimelineProcessInfo is written as a seven-element array with IsStarted at 0, StartTime at 1,
    /// StopTime at 2, Name at 3, Id at 4, OriginalStopTime at 5 and SpeedUpType at 6. Deserialize
    /// fills the fields by those same positions. A null reference is a single nil byte both ways.
    /// </summary>
    public sealed class TimelineProcessInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null produces only the nil byte and no header, and Deserialize turns it back
                // into null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Seven still fits the one-byte fixarray header, so this writer applies as long as the
            // count stays at 15 or below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += formatterResolver.GetFormatterWithVerify<bool>().Serialize(ref bytes, offset, value.IsStarted, formatterResolver);
            // DateTime values go through the resolver's DateTime formatter. Whatever it does to
            // the value is mirrored by the same formatter in Deserialize.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.StartTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.StopTime, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Name, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // OriginalStopTime sits at position 5, after Id rather than next to StopTime.
            // Positions follow the keys, not any grouping of the fields.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.OriginalStopTime, formatterResolver);
            // SpeedUpType is encoded by the resolver's formatter for Sufs, and
            // GetFormatterWithVerify throws if none is registered.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs>().Serialize(ref bytes, offset, value.SpeedUpType, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Handled before the array header because nil is not an array. It reports one consumed
            // byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A shorter array from the sender is accepted, and only the positions it contains are
            // read.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // These defaults survive for any position the array lacks. A five-element array gives
            // OriginalStopTime DateTime.MinValue and SpeedUpType its zero value.
            var __IsStarted__ = default(bool);
            var __StartTime__ = default(global::System.DateTime);
            var __StopTime__ = default(global::System.DateTime);
            var __Name__ = default(string);
            var __Id__ = default(int);
            var __OriginalStopTime__ = default(global::System.DateTime);
            var __SpeedUpType__ = default(global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                // The index is the key, so positions must match the write order in Serialize
                // exactly. Swapping StartTime and StopTime there would silently swap them here.
                switch (key)
                {
                    case 0:
                        __IsStarted__ = formatterResolver.GetFormatterWithVerify<bool>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __StartTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __StopTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __Id__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __OriginalStopTime__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __SpeedUpType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements at index 7 and above are measured with ReadNextBlock and
                        // skipped whole.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each case leaves the element's byte size in readSize, so offset always moves
                // onto the next element.
                offset += readSize;
            }

            // Total bytes consumed, header included, so the caller can continue past this value.
            readSize = offset - startOffset;

            // The object is built only after the whole array has been read, and each local is
            // copied to its field.
            var ____result = new global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo();
            ____result.IsStarted = __IsStarted__;
            ____result.StartTime = __StartTime__;
            ____result.StopTime = __StopTime__;
            ____result.Name = __Name__;
            ____result.Id = __Id__;
            ____result.OriginalStopTime = __OriginalStopTime__;
            ____result.SpeedUpType = __SpeedUpType__;
            return ____result;
        }
    }
}
