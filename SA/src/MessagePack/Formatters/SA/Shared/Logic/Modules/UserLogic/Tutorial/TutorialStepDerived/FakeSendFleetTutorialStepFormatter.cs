/*
 * Reads and writes a FakeSendFleetTutorialStep as a MessagePack array of six positional elements.
 * Serialize lays down Number, StringIDs, StepOrder, SequenceID, StartingScreen and Statistics at
 * indices 0 to 5. Deserialize walks the array and chooses each field from the element's index. The
 * three int fields are handled by MessagePackBinary, while strings, the string array and
 * Statistics use formatters from the resolver. Each method accounts for its bytes so a surrounding
 * formatter can resume at the right offset.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Has no fields, so a single instance is enough.
    /// </summary>
    public sealed class FakeSendFleetTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep>
    {

        public FakeSendFleetTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns the count of bytes written at offset; the writers may reallocate bytes via ref,
        /// so the caller must use the array left in bytes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null is a one-byte nil, and that 1 is returned.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Six elements follow this header; the single-byte fixed-array form allows at most 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // Index 0; the order of these writes fixes the indices the reader maps back to fields.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // The total depends on the values: SequenceID 1 takes one byte, SequenceID 40000 takes
            // three.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step; readSize ends up as every byte consumed from offset, header included.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so null comes back with readSize 1.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // length comes from the data and may be fewer or more than six.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Defaults stay for indices the array does not reach; a header of 0 returns a step
            // whose fields are all null or 0.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            
            for (int i = 0; i < length; i++)
            {
                // Selection is by array position, so only the case labels matter, not their order.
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
                        // Index 6 and above are skipped whole, so arrays with extra elements still
                        // read without error.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch has set readSize to its element's size, so offset now points at the
                // next element.
                offset += readSize;
            }
            
            // The caller gets the full number of bytes consumed, from the header to the last
            // element.
            readSize = offset - startOffset;
            
            // The step is created only once all elements are read, then filled through its
            // properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep();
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
