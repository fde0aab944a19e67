// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Serializes a SetTutorialCommand as a two-element MessagePack array, with Sequence at index 0
    /// and Bookmark at index 1, and reads the same positions back.
    /// </summary>
    public sealed class GameToClientProtocol_SetTutorialCommandFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Protocol.GameToClientProtocol.SetTutorialCommand>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.GameToClientProtocol.SetTutorialCommand value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null command is a single nil byte.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Count 2 matches the two writes below. The write order must follow the case numbers
            // in Deserialize, or Sequence and Bookmark would be read into each other's place.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence>().Serialize(ref bytes, offset, value.Sequence, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark>().Serialize(ref bytes, offset, value.Bookmark, formatterResolver);
            // Returns the total bytes written: the header plus both fields.
            return offset - startOffset;
        }

        public global::SA.Shared.Protocol.GameToClientProtocol.SetTutorialCommand Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil means a null command and one consumed byte.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Both fields start at their defaults, which they keep if the array is shorter than 2.
            var __Sequence__ = default(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence);
            var __Bookmark__ = default(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark);

            for (int i = 0; i < length; i++)
            {
                var key = i;
                // For example, an array of length 1 fills only Sequence. An array of length 3
                // fills both fields and skips the third element with ReadNextBlock.
                switch (key)
                {
                    case 0:
                        __Sequence__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Bookmark__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize covers the whole array, overriding the size of its last element.
            readSize = offset - startOffset;

            // Both fields are assigned only after the loop, so the object is built once all
            // elements are read.
            var ____result = new global::SA.Shared.Protocol.GameToClientProtocol.SetTutorialCommand();
            ____result.Sequence = __Sequence__;
            ____result.Bookmark = __Bookmark__;
            return ____result;
        }
    }
}
