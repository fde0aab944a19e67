/*
 * Converts a TutorialBookmarkInfo to and from a three-element MessagePack array, with SequenceId
 * at index 0, StepIndex at 1 and Version at 2. Serialize writes these in order, and Deserialize
 * reads them back by position into a new object. A null value is written and read as a single nil
 * byte.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Tutorial
{
    using System;
    using MessagePack;

    /// <summary>
    /// Formatter for TutorialBookmarkInfo; it holds no fields.
    /// </summary>
    public sealed class TutorialBookmarkInfoFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo>
    {
        
        public TutorialBookmarkInfoFormatter()
        {
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo value, MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The count of 3 fits in the one-byte fixarray header written here.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 3);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceId);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.StepIndex);
            // Version is an Int64 but is written in its shortest form. For example, a version of 1
            // takes 1 byte and a version above the uint32 range takes 9 bytes.
            offset += MessagePackBinary.WriteInt64(ref bytes, offset, value.Version);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo Deserialize(byte[] bytes, int offset, MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __SequenceId__ = default(int);
            var __StepIndex__ = default(int);
            var __Version__ = default(long);
            // Fields are read by position. A two-element array leaves Version at 0, and indexes
            // above 2 are skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __SequenceId__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __StepIndex__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 2:
                        __Version__ = MessagePackBinary.ReadInt64(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            
            // The bookmark is built from the locals only after the whole array has been consumed.
            var ____result = new global::SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo();
            ____result.SequenceId = __SequenceId__;
            ____result.StepIndex = __StepIndex__;
            ____result.Version = __Version__;
            return ____result;
        }
    }
}
