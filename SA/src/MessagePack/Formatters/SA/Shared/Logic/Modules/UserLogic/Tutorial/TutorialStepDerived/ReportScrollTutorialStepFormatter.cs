/*
 * Converts ReportScrollTutorialStep objects to and from a six-element MessagePack array keyed by
 * position. Serialize writes nil for null; otherwise it writes the header and then Number,
 * StringIDs, StepOrder, SequenceID, StartingScreen and Statistics in that order, and returns the
 * bytes it added. Deserialize maps each array position back to one property through a switch,
 * skips any extra positions, and assigns the collected values to a new object. Because reading
 * depends only on position, the write order in Serialize and the case numbers in Deserialize must
 * stay in step.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using MessagePack;


    /// <summary>
    /// Holds no fields, so any number of calls can share one instance. Positions 0 to 5 carry the
    /// six properties listed in Serialize.
    /// </summary>
    public sealed class ReportScrollTutorialStepFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep>
    {

        /// <summary>
        /// Returns the count of bytes written starting at offset. The ref array may be swapped for
        /// a larger one by any of the writes.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Null is written as one nil byte, which matches the IsNil branch of Deserialize.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The 6 has to equal the number of property writes that follow. As a fixarray it must
            // stay at 15 or below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            // The nested formatter comes from the resolver, and GetFormatterWithVerify throws if
            // none is registered for string[].
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // The total covers the header and all six fields, because startOffset was taken before
            // the header.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is one byte long, so readSize is 1 and the result is null.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count is taken from the payload itself, not assumed to be 6.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults act as fallbacks. A four-element payload leaves StartingScreen null and
            // Statistics at its default.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                // Elements carry no names, so the loop index alone decides which property an
                // element belongs to.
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
                        // Any position from 6 upward is skipped as a whole value, so a
                        // seven-element payload still reads, with position 6 ignored.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Each branch sets readSize, so this advance always lands on the next element.
                offset += readSize;
            }

            // Gives the caller the full size of the array, header included.
            readSize = offset - startOffset;

            // Properties are set only after every element has been consumed, which requires a
            // parameterless constructor and public setters.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep();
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
