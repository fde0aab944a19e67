// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps TutorialSequence to a three-element MessagePack array: ID at 0, Version at 1 and the
    /// Steps list at 2. The list is written and read by the resolver's formatter for List of
    /// TutorialStep, which handles each step in turn.
    /// </summary>
    public sealed class TutorialSequenceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null sequence is a single nil byte.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The single-byte header limits this type to 15 array elements. The count 3 must match
            // the writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // ID and Version use the smallest integer encoding for their values. For example, ID =
            // 4 takes one byte.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.ID, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Version, formatterResolver);
            // The whole Steps list, with every step inside it, is written here as one nested
            // value. A null list is written as nil, and an empty list as an empty array.
            offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep>>().Serialize(ref bytes, offset, value.Steps, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, and no sequence object is created for it.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The count read here decides how many members are filled, so data with fewer elements
            // still parses.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __ID__ = default(int);
            var __Version__ = default(long);
            var __Steps__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep>);

            // The index is the key. With length 2, Steps stays null instead of becoming an empty
            // list, so code reading Steps must allow for null.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __ID__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Version__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        // The list formatter consumes every step, and the size it reports through
                        // readSize moves offset past the entire list.
                        __Steps__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown extra elements are skipped whole to keep later bytes aligned.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize includes the header, both integers and the full Steps list.
            readSize = offset - startOffset;

            // Properties are assigned only after everything is read. Missing members overwrite any
            // constructor values with their defaults.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence();
            ____result.ID = __ID__;
            ____result.Version = __Version__;
            ____result.Steps = __Steps__;
            return ____result;
        }
    }
}
