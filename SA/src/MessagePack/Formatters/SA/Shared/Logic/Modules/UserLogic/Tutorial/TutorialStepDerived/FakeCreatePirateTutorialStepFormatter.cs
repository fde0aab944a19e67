/*
 * Serializes a FakeCreatePirateTutorialStep as a six-element MessagePack array and deserializes it
 * back. Serialize writes Number, StringIDs, StepOrder, SequenceID, StartingScreen and Statistics
 * at indices 0 to 5. Deserialize assigns each element by its index, so the write order and the
 * case labels must stay in step. Ints use MessagePackBinary directly, and the other fields use
 * formatters supplied by the resolver. The byte counts both methods report let an outer formatter
 * move past the step.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Carries no fields, so one instance can be shared.
    /// </summary>
    public sealed class FakeCreatePirateTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep>
    {

        public FakeCreatePirateTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written at offset; the writers may replace bytes with a larger array
        /// via ref, so the caller must read the array back from bytes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null is written as the one-byte nil marker.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Six elements follow, matching the header; the one-byte fixed-array header covers
            // counts up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // This write order sets the array indices that Deserialize expects, so moving a line
            // here breaks reading of previously written data.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // The result varies with the values: StepOrder 2 costs one byte, StepOrder 300 costs
            // three.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step and sets readSize to all bytes consumed from offset, header and skipped
        /// elements included.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker is one byte, so readSize is 1 and null is returned.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The element count comes from the data and may differ from six.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Fields the array does not reach keep these defaults; a header of 2 leaves StepOrder
            // and SequenceID at 0 and the rest null or default.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            
            for (int i = 0; i < length; i++)
            {
                // The case is picked by the loop index, so the array position alone decides the
                // field.
                switch (i)
                {
                    case 0:
                        __Number__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 1:
                        __StringIDs__ = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __StepOrder__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __SequenceID__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 4:
                        __StartingScreen__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Statistics__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Any index from 6 upward is skipped as a whole value, so arrays with
                        // extra elements still decode.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize to the size of what it just read, which moves offset
                // to the next element.
                offset += readSize;
            }
            
            // The total span consumed is reported back through readSize.
            readSize = offset - startOffset;
            
            // The object is built after the loop and filled through its properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep();
            ____result.Number = __Number__;
            ____result.StringIDs = __StringIDs__;
            ____result.StepOrder = __StepOrder__;
            ____result.SequenceID = __SequenceID__;
            ____result.StartingScreen = __StartingScreen__;
            ____result.Statistics = __Statistics__;
            return ____result;
        }
    }
}
