// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Writes Cheat_ApplyRandomDefeatReport as an empty array because it carries no properties.
    /// Reading builds a fresh instance and ignores any elements found.
    /// </summary>
    public sealed class Cheat_ApplyRandomDefeatReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport>
    {
        /// <summary>
        /// A non-null value always produces one byte, the zero-count array header, so the method
        /// returns 1.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null produces the one-byte nil marker instead, so the result is also 1.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 0);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil value gives null after consuming one byte.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Reads the element count. Normally this is 0, but any count is accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;


            // With no known positions, every element goes to the default case and is skipped
            // whole, so a non-empty array still decodes.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // For the usual empty array, this is the one header byte.
            readSize = offset - startOffset;

            // The instance is created with its default state, since nothing in the data is copied
            // into it.
            var ____result = new global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport();
            return ____result;
        }
    }
}
