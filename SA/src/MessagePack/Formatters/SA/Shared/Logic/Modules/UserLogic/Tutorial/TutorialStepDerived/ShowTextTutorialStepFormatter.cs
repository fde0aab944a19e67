/*
 * Converts ShowTextTutorialStep objects to and from a six-element MessagePack array ordered by
 * position. Serialize writes nil for a null object; otherwise it writes the header and the six
 * properties in positions 0 to 5, and returns the number of bytes appended. Deserialize reads the
 * declared number of elements, assigns each to a local according to its index, skips indices it
 * does not handle, and then copies the locals onto a newly constructed object. Serialize's write
 * order and Deserialize's case numbers form one layout, so changing one without the other would
 * shift every later property.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using MessagePack;


    /// <summary>
    /// Keeps no fields, so a single instance may be reused for every call.
    /// </summary>
    public sealed class ShowTextTutorialStepFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep>
    {

        /// <summary>
        /// The result is a byte count, not an offset. bytes is passed by ref because a write may
        /// return a larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null step becomes a lone nil byte, the form Deserialize turns back into null.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The count must equal the six writes that follow, and a fixarray header can only
            // express up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            // StringIDs is handled by the resolver's string[] formatter, and
            // GetFormatterWithVerify throws if the resolver lacks one.
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // Includes the header byte, since startOffset was recorded before it was written.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil occupies one byte, hence readSize 1 and a null result.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The count read here drives the loop, so the payload's own size decides how many
            // elements are consumed.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults are the fallback: a three-element payload leaves SequenceID at 0 and
            // StartingScreen null.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                // Position stands in for a name, so element i always maps to the same property.
                var key = i;

                switch (key)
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
                        // Positions above 5 are skipped whole, so a seven-element payload reads
                        // normally and ignores position 6.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Every case sets readSize, so this keeps offset on element boundaries.
                offset += readSize;
            }

            // Reports everything consumed, header included, so the caller can resume after this
            // object.
            readSize = offset - startOffset;

            // Creation waits until all elements are read, so the type needs a parameterless
            // constructor and settable properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep();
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

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 414
