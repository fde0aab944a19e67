/*
 * Encodes a FakePlanetPopupTutorialStep as a six-element MessagePack array and decodes it again.
 * Number, StringIDs, StepOrder, SequenceID, StartingScreen and Statistics take indices 0 to 5 in
 * the order Serialize writes them. Deserialize matches each element to a field by that index, not
 * by name. Int fields use MessagePackBinary directly, while the rest are delegated to formatters
 * from the resolver. Both methods return or report a byte count so the caller can keep reading or
 * writing after the step.
 */
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Stateless, so one instance serves every call.
    /// </summary>
    public sealed class FakePlanetPopupTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep>
    {

        public FakePlanetPopupTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns the number of bytes written at offset; since the writers may grow bytes into a
        /// new array through ref, the caller must keep the reference found in bytes after the call.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null step costs one byte, the nil marker.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The header declares six elements, the same number written below; counts above 15
            // would not fit this one-byte form.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // From here each write takes the next index, starting at 0, and Deserialize depends on
            // this exact order.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // Sizes vary with the data: Number 10 takes one byte, Number 200 takes two.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step at offset; readSize covers the header and every element, whether kept or
        /// skipped.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A one-byte nil yields null and readSize 1.
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The number of elements is taken from the data, not assumed to be six.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Any field the array does not reach stays at this default; a header of 5 leaves only
            // Statistics at its default.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            
            for (int i = 0; i < length; i++)
            {
                // The loop index alone decides which field an element sets.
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
                        // Elements at index 6 or higher are skipped whole, so longer arrays still
                        // decode.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // offset moves by the size of the element just handled, which each branch leaves
                // in readSize.
                offset += readSize;
            }
            
            // readSize is reset to the total bytes consumed since startOffset.
            readSize = offset - startOffset;
            
            // Construction waits until every element has been read, then the values are copied in
            // through properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep();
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
