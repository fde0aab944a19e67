// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Items
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Stores ItemTarget as a three-element MessagePack array: TimelineId (int) at index 0, Id
    /// (string) at index 1 and TargetType at index 2. Serialize and Deserialize must use the same
    /// positions.
    /// </summary>
    public sealed class ItemTargetFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Items.ItemTarget>
    {
        /// <summary>
        /// Returns the bytes written. For example, TimelineId 2 and Id "ab" take 1 byte and 3 bytes
        /// after the 1-byte header, and TargetType then adds whatever its formatter writes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Items.ItemTarget value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header declares three elements, matching the three writes below. A mismatch
            // would shift every value read after this one.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.TimelineId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.Id, formatterResolver);
            // The encoding of TargetType is left to the resolver's formatter for EntityType, so
            // data must be read back with a resolver that decodes EntityType the same way.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType>().Serialize(ref bytes, offset, value.TargetType, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// A short array leaves the missing members at their defaults: 0 for TimelineId, null for
        /// Id and the zero value of EntityType for TargetType.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Items.ItemTarget Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TimelineId__ = default(int);
            var __Id__ = default(string);
            var __TargetType__ = default(global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __TimelineId__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __TargetType__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown trailing elements are skipped without being decoded.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Replaces the header-only size with the total bytes consumed for the whole array.
            readSize = offset - startOffset;

            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Items.ItemTarget();
            ____result.TimelineId = __TimelineId__;
            ____result.Id = __Id__;
            ____result.TargetType = __TargetType__;
            return ____result;
        }
    }
}
