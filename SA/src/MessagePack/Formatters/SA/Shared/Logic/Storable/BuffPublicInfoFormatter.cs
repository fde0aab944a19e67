// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes BuffPublicInfo as a two-element array with BoostPackId at position 0 and
    /// DisableTimeUTC at position 1. It reads them back by position, so both methods must keep that
    /// order.
    /// </summary>
    public sealed class BuffPublicInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.BuffPublicInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.BuffPublicInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null BuffPublicInfo becomes a single nil byte.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count 2 must equal the number of member writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // The string goes through the resolver's string formatter, so how a null BoostPackId
            // is written is decided there.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.BoostPackId, formatterResolver);
            // The DateTime encoding, including how its Kind is handled, comes from whichever
            // DateTime formatter the resolver supplies.
            offset += formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref bytes, offset, value.DisableTimeUTC, formatterResolver);
            // The total is the header plus the encoded string plus the encoded DateTime.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.BuffPublicInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // One nil byte is consumed and null is returned.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // A missing BoostPackId stays null, and a missing DisableTimeUTC stays at
            // DateTime.MinValue. An array of length 1 gives the second result.
            var __BoostPackId__ = default(string);
            var __DisableTimeUTC__ = default(global::System.DateTime);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __BoostPackId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __DisableTimeUTC__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any element past position 1 is skipped, so a longer array from another
                        // writer still decodes.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The consumed size includes skipped elements, so the caller resumes after the whole
            // array.
            readSize = offset - startOffset;

            // Both properties are set only after every element has been read.
            var ____result = new global::SA.Shared.Logic.Storable.BuffPublicInfo();
            ____result.BoostPackId = __BoostPackId__;
            ____result.DisableTimeUTC = __DisableTimeUTC__;
            return ____result;
        }
    }
}
