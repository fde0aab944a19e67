// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Stores StartUnitsRepairingCmd as a one-element MessagePack array whose element 0 is the
    /// Units list.
    /// </summary>
    public sealed class StartUnitsRepairingCmdFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd>
    {
        /// <summary>
        /// The list is written by the formatter the resolver supplies for List&lt;UnitInfo&gt;,
        /// which in turn needs a formatter for UnitInfo. GetFormatterWithVerify throws if no
        /// formatter is registered, so a missing registration fails here rather than writing
        /// partial data silently.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Exactly one value follows. The list itself carries its own element count inside that
            // value.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Serialize(ref bytes, offset, value.Units, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// If the array has no elements, Units stays null rather than becoming an empty list, so
        /// code that uses the result has to allow for null.
        /// </summary>
        public global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Units__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Units__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Storable.UserLogic.UnitInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips any element after index 0 in one step, however large or nested it
                        // is.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The size includes the whole nested list, so a caller continues right after the last
            // unit.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd();
            ____result.Units = __Units__;
            return ____result;
        }
    }
}
