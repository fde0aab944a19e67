/*
 * Converts a BlockTechnologiesDragTutorialStep to and from a MessagePack array of seven elements.
 * Serialize writes Number, StringIDs, StepOrder, SequenceID, StartingScreen, Statistics and
 * TargetID in that order, and Deserialize maps each array position back to the same field, so
 * position is the only link between the two sides. The int fields go straight through
 * MessagePackBinary. Strings, the string array and Statistics are handed to formatters fetched
 * from the resolver passed in. Both methods report how many bytes they covered, so an enclosing
 * formatter can move its own offset past this step.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls.
    /// </summary>
    public sealed class BlockTechnologiesDragTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep>
    {

        public BlockTechnologiesDragTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Writes value at offset and returns the number of bytes written; the MessagePackBinary
        /// writers may replace bytes with a larger array through the ref parameter, so callers must
        /// keep using the reference left in bytes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null step becomes the single nil byte, and the returned 1 lets the caller step
                // past it.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The count 7 must equal the number of elements written below; this one-byte
            // fixed-array header can only hold counts up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            // The order of these writes defines the indices that Deserialize switches on, so
            // reordering them changes the wire layout of every stored step.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // TargetID is index 6, the last element.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            // The length depends on the values, not only the field count: Number 3 encodes as one
            // byte, while Number 1000 takes three.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step at offset and sets readSize to every byte consumed, including the array
        /// header and any skipped elements.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil takes one byte, so readSize is 1 and no object is built.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // length comes from the data, so it can be smaller or larger than seven.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Each field starts at its default so that a shorter array leaves the missing trailing
            // fields null or 0; a header of 4, for example, fills only Number, StringIDs,
            // StepOrder and SequenceID.
            string __TargetID__ = default(string);
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            
            for (int i = 0; i < length; i++)
            {
                // The loop index is the array position; the order of the case labels in the switch
                // has no effect.
                switch (i)
                {
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                        // Positions 7 and above are skipped as whole values, so data with extra
                        // trailing elements still reads without error.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize to the size of the element it read, which moves
                // offset on to the next element.
                offset += readSize;
            }
            
            // readSize is reused to report the full span from the header to the end of the last
            // element.
            readSize = offset - startOffset;
            
            // The object is created only after all elements are read, then filled through its
            // properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep();
            ____result.TargetID = __TargetID__;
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
