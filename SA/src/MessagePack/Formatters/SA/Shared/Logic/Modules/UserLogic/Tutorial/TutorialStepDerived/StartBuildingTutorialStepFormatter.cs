/*
 * Converts StartBuildingTutorialStep objects to and from an eight-element MessagePack array keyed
 * by position. Positions 0 to 5 hold Number, StringIDs, StepOrder, SequenceID, StartingScreen and
 * Statistics, as in the six-field steps here; position 6 holds TargetID and position 7 holds
 * Level. Serialize writes nil for null; otherwise it writes the header and the eight properties in
 * that order, and returns the bytes it wrote. Deserialize routes each element by index into
 * locals, skips any index past 7, and then sets all eight properties on a new object. Reading a
 * six-element payload works, with TargetID left null and Level left 0.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using MessagePack;


    /// <summary>
    /// Holds no fields, so one instance can handle any number of calls.
    /// </summary>
    public sealed class StartBuildingTutorialStepFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep>
    {

        /// <summary>
        /// Returns the number of bytes written at offset. A write may replace the array, which is
        /// why bytes is passed by ref.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Null is stored as one nil byte, matching the IsNil branch of Deserialize.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The 8 must equal the property writes below. It fits the single-byte fixarray form,
            // which stops at 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Integers use their shortest encoding, so a Level of 2 or a Number of 3 takes one
            // byte each.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // TargetID and Level are appended after the shared fields, taking positions 6 and 7.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            // Counts the header plus all eight fields, since startOffset precedes the header.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil is one byte, so readSize is 1 and the result is null.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length comes from the payload, not from the type's eight properties.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Locals start at default, so missing positions leave their properties at 0 or null,
            // for example a payload of 7 leaves Level at 0.
            string __TargetID__ = default(string);
            int __Level__ = default(int);
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                // The index is the key because the array carries no names.
                var key = i;

                // Cases match by value, so putting 6 and 7 before 0 has no effect on which
                // property each element fills.
                switch (key)
                {
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 7:
                        __Level__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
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
                        // Any position from 8 upward is skipped whole, so a ten-element payload
                        // reads 0 to 7 and steps over 8 and 9.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Every branch sets readSize, so offset always lands on the start of the next
                // element.
                offset += readSize;
            }

            // Returns the full size of the array, header included, to the caller.
            readSize = offset - startOffset;

            // Built only after all elements are read, which requires a public parameterless
            // constructor and settable properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep();
            ____result.TargetID = __TargetID__;
            ____result.Level = __Level__;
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
