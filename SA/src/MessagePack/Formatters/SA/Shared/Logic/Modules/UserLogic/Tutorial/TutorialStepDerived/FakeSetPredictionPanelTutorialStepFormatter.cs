/*
 * Writes a FakeSetPredictionPanelTutorialStep as a six-element MessagePack array and rebuilds it
 * from one. Number, StringIDs, StepOrder, SequenceID, StartingScreen and Statistics occupy indices
 * 0 to 5 in the order Serialize emits them, and Deserialize routes each element back by that
 * index. MessagePackBinary handles the ints directly, while the remaining fields use formatters
 * from the resolver. Each method yields the number of bytes it covered, so an outer formatter can
 * continue right after the step.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Keeps no state, so one instance can be shared across calls.
    /// </summary>
    public sealed class FakeSetPredictionPanelTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep>
    {

        public FakeSetPredictionPanelTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns the bytes written at offset; since the writers may swap bytes for a larger array
        /// through ref, the caller must read the array back from bytes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null becomes the single nil byte, and 1 is returned.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Six elements follow, as the header says; more than 15 would not fit this one-byte
            // header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // Index 0; each later write takes the next index, and reordering them would break
            // decoding of earlier data.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // The length tracks the values: Number 127 takes one byte, Number 128 takes two.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step at offset; readSize covers the header and every element, read or skipped.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // One byte of nil yields null with readSize 1.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // How many elements to read comes from the data, not from this class.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Missing trailing elements leave these defaults; a header of 1 sets only Number.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            
            for (int i = 0; i < length; i++)
            {
                // The array index, not the order of cases, decides the target field.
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
                        // Indices of 6 or more are skipped as whole values, so arrays with extra
                        // elements still decode.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each case sets readSize to its element's byte size, which advances offset to the
                // next element.
                offset += readSize;
            }
            
            // Reports the total bytes consumed since startOffset.
            readSize = offset - startOffset;
            
            // The object is created after the loop, then given the read values through its
            // properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep();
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
