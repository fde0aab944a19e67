// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps TutorialBookmark to a three-element MessagePack array: SequenceID at 0, StepIndex at 1
    /// and Timestamp at 2. All three are integers, so the encoded size depends on their values.
    /// </summary>
    public sealed class TutorialBookmarkFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null is written as a single nil byte rather than an empty array.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The one-byte header can hold counts up to 15. It must stay equal to the three
            // members written below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            // Integer writers pick the smallest encoding that fits. For example, SequenceID = 2,
            // StepIndex = 0 and Timestamp = 300 take 1, 1 and 3 bytes, so with the header
            // Serialize returns 6.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.SequenceID, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.StepIndex, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<long>().Serialize(ref bytes, offset, value.Timestamp, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker is one byte, and the result is null rather than a default bookmark.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is whatever count the data holds. The fields below start at zero and are
            // overwritten only for elements present.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __SequenceID__ = default(int);
            var __StepIndex__ = default(int);
            var __Timestamp__ = default(long);

            // The position in the array decides the member. An array of two elements leaves
            // Timestamp at 0.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __SequenceID__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __StepIndex__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __Timestamp__ = formatterResolver.GetFormatterWithVerify<long>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Elements past index 2 are skipped without being interpreted.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // For the six-byte example above, readSize is 6.
            readSize = offset - startOffset;

            // All three properties are set, using 0 for any element that was missing.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark();
            ____result.SequenceID = __SequenceID__;
            ____result.StepIndex = __StepIndex__;
            ____result.Timestamp = __Timestamp__;
            return ____result;
        }
    }
}
