#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using MessagePack;


    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls. The positions are 0 Number,
    /// 1 StringIDs, 2 StepOrder, 3 SequenceID, 4 StartingScreen, 5 Statistics and 6 TargetID.
    /// </summary>
    public sealed class QuestClaimedTutorialStepFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep>
    {

        /// <summary>
        /// Returns the number of bytes written at offset, not the new offset, so callers add it to
        /// their own position. bytes is passed by ref, so a write may hand back a different, larger
        /// array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object becomes a single nil byte, which Deserialize detects with IsNil.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            // Remembered so the return value covers the header plus every field written after it.
            var startOffset = offset;
            // The 7 must match the number of writes below. The single-byte fixarray form can only
            // encode counts up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            // Integers are written in their shortest MessagePack form, so a Number of 3 takes one
            // byte.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            // Arrays, strings and FunnelDataType go through the resolver's formatter, and
            // GetFormatterWithVerify throws when the resolver has none for the type.
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil takes one byte, so readSize is 1 and no object is created.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is the element count found in the payload, and it can differ from 7.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Every local starts at its default, so a position missing from a shorter payload
            // leaves its property at 0 or null.
            string __TargetID__ = default(string);
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                var key = i;

                // The array position is the key. Cases match by value, so listing case 6 first
                // changes nothing.
                switch (key)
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
                        // Positions from 7 upward are skipped whole, so a nine-element payload
                        // fills positions 0 to 6 and steps over 7 and 8.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // Every branch sets readSize, so offset always moves past the element just
                // handled.
                offset += readSize;
            }

            // Reports the total consumed, header included, so the caller can continue right after
            // this object.
            readSize = offset - startOffset;

            // The object is built only after the loop, so the type needs a public parameterless
            // constructor and settable properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep();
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

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 414
