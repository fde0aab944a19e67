// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes ChangePushSettings as a two-element array with PushTypes at position 0 and MinPower
    /// at position 1. It reads the same layout back by position, so the order of the Serialize
    /// calls is the contract with every reader.
    /// </summary>
    public sealed class ChangePushSettingsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count 2 in the header must match the two member writes below, or a reader would
            // take the wrong number of values.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            // The resolver supplies the formatter for the PushTypes type, so its encoding depends
            // on what that resolver registers.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.PushTypes>().Serialize(ref bytes, offset, value.PushTypes, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.MinPower, formatterResolver);
            // Returns only the bytes this call added, measured from startOffset, not the new
            // absolute position.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker takes one byte, so readSize 1 lets the caller move past it and
                // receive null.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults cover short arrays. An array of length 1 sets PushTypes and leaves MinPower
            // at 0.
            var __PushTypes__ = default(global::SA.Shared.Logic.Modules.UserLogic.PushTypes);
            var __MinPower__ = default(long);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __PushTypes__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.PushTypes>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __MinPower__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements beyond index 1 are stepped over with ReadNextBlock, which
                        // returns their full encoded size so later data is not misread.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // For a full payload, this is the header size plus the sizes of both encoded members.
            readSize = offset - startOffset;

            // The object is built only after the loop finishes, so each property receives either
            // the decoded value or its default, never a partial read.
            var ____result = new global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings();
            ____result.PushTypes = __PushTypes__;
            ____result.MinPower = __MinPower__;
            return ____result;
        }
    }
}
