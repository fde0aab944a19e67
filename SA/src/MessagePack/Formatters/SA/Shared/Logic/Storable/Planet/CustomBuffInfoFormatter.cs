/*
 * Converts a CustomBuffInfo to a seven-element MessagePack array and back, keyed by index:
 * TimelineProcess 0, IsComplete 1, Id 2, NotificationTimelineId 3, BoostType 4, Duration 5,
 * BoostBy 6. The nested TimelineProcessInfo, the nullable NotificationTimelineId, the BoostType
 * enum and Id are handled by formatters from the resolver. The bool and the two ints are written
 * and read directly. Writer and reader share no state; they stay compatible only while each index
 * refers to the same property on both sides.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    
    using System;
    using MessagePack;

    public sealed class CustomBuffInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.CustomBuffInfo>
    {

        public CustomBuffInfoFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written from offset. bytes is passed by ref so a grown buffer reaches
        /// the caller.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.CustomBuffInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null) 
            {
                // A null buff is one nil byte instead of an array.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The count of 7 must equal the seven writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            // TimelineProcess is at index 0 and IsComplete at 1. These leading slots differ from
            // the pack formatters in this namespace, which put Id at 0.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Serialize(ref bytes, offset, value.TimelineProcess, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteBoolean(ref bytes, offset, value.IsComplete);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // NotificationTimelineId is a nullable int and goes through the resolver's formatter,
            // unlike Duration and BoostBy, which are plain Int32 writes.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Nullable<System.Int32>>().Serialize(ref bytes, offset, value.NotificationTimelineId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes>().Serialize(ref bytes, offset, value.BoostType, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Duration);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.BoostBy);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Planet.CustomBuffInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) 
            {
                // Nil is one byte, so the result is null.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The loop count comes from this header, so older, shorter arrays and longer ones are
            // both accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // BoostType starts at Unknown, so data with four or fewer elements yields Unknown.
            global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes boostType__ = global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes.Unknown;
            int duration__ = default(int);
            int boostBy__ = default(int);
            string id__ = default(string);
            System.Nullable<global::System.Int32> notificationTimelineId__ = default(global::System.Nullable<System.Int32>);
            global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo timelineProcess__ = default(global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo);
            bool isComplete__ = default(bool);
            
            for (int i = 0; i < length; i++)
            {
                // The index alone selects the property. Example: a five-element array fills
                // indices 0 to 4 and leaves Duration and BoostBy at 0.
                switch (i)
                {
                    case 4:
                        boostType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.BoostTypes>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        duration__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 6:
                        boostBy__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        notificationTimelineId__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<System.Int32>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 0:
                        timelineProcess__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        isComplete__ = global::MessagePack.MessagePackBinary.ReadBoolean(bytes, offset, out readSize);
                        break;
                    default:
                        // Elements from index 7 on are skipped as whole values.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            // readSize spans the header and all elements read or skipped.
            readSize = offset - startOffset;
            var ____result = new global::SA.Shared.Logic.Storable.Planet.CustomBuffInfo();
            ____result.BoostType = boostType__;
            ____result.Duration = duration__;
            ____result.BoostBy = boostBy__;
            ____result.Id = id__;
            ____result.NotificationTimelineId = notificationTimelineId__;
            ____result.TimelineProcess = timelineProcess__;
            ____result.IsComplete = isComplete__;
            return ____result;

        }
    }

}
