/*
 * Turns an EnterScreenTutorialStep into an eight-element MessagePack array and rebuilds it from
 * one. The elements are Number, StringIDs, StepOrder, SequenceID, StartingScreen, Statistics,
 * TargetID and ExtraID, at indices 0 to 7. Serialize fixes that order, and Deserialize reads it
 * back by index alone, with no field names on the wire. Ints are written and read directly;
 * strings, the string array and Statistics go through formatters taken from the resolver. Each
 * method returns or reports its byte count so that a containing formatter can continue right after
 * the step.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Has no state, so a single instance can be reused freely.
    /// </summary>
    public sealed class EnterScreenTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep>
    {

        public EnterScreenTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns how many bytes were written at offset; because the writers can swap bytes for a
        /// larger array through ref, the caller's array reference must be taken from bytes after
        /// the call.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null step is encoded as one nil byte, and that byte count is returned.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The header count 8 has to match the eight writes that follow; the fixed-array form
            // fits counts from 0 to 15 in one byte.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Index 0. Each following write takes the next index, and Deserialize relies on
            // exactly this sequence.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // TargetID at index 6 and ExtraID at index 7 close the array; a null string becomes
            // nil.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ExtraID, formatterResolver);
            // The total grows with the values: a SequenceID of 5 takes one byte, while 70000 takes
            // five.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step at offset; readSize ends up covering the header plus every element, read
        /// or skipped.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so the result is null with readSize 1.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The element count is taken from the data and is not checked against eight.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Defaults remain for any index the data does not reach; with a header of 7, ExtraID
            // stays null while the other seven fields are filled.
            string __TargetID__ = default(string);
            string __ExtraID__ = default(string);
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            
            for (int i = 0; i < length; i++)
            {
                // Dispatch is by the loop index i, not by the order of the case labels.
                switch (i)
                {
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __ExtraID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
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
                        // Indices 8 and above are skipped whole, so longer arrays still decode.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each case leaves the size of its element in readSize, which advances offset to
                // the next element.
                offset += readSize;
            }
            
            // readSize now means the total consumed from startOffset, header included.
            readSize = offset - startOffset;
            
            // The step is constructed after the loop and receives the collected values through its
            // properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep();
            ____result.TargetID = __TargetID__;
            ____result.ExtraID = __ExtraID__;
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
