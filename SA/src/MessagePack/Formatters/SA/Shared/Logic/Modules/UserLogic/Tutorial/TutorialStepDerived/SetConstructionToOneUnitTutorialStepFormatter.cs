/*
 * Converts SetConstructionToOneUnitTutorialStep objects to and from MessagePack as a six-element
 * array, with properties identified by position rather than by name. Serialize emits nil for a
 * null object; otherwise it emits the header and the six properties in fixed order, and returns
 * how many bytes it wrote. Deserialize reads as many elements as the payload declares, routes each
 * one by its index, ignores indices past 5, and then fills a new object from the collected locals.
 * Positions 0 to 5 here mean Number, StringIDs, StepOrder, SequenceID, StartingScreen and
 * Statistics in both directions.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using MessagePack;


    /// <summary>
    /// Has no state, so sharing one instance between calls is harmless.
    /// </summary>
    public sealed class SetConstructionToOneUnitTutorialStepFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep>
    {

        /// <summary>
        /// Returns the bytes written at offset, not the resulting offset. Since bytes is by ref,
        /// the caller should keep using the array reference it gets back.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Writing nil for null lets Deserialize return null for the same single byte.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // The header count of 6 must equal the writes below. The single-byte fixarray form
            // holds at most 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // Small integers take their compact form, for example a Number of 3 occupies one byte.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            // FunnelDataType is written by whatever formatter the resolver supplies, and
            // GetFormatterWithVerify throws when none is found.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // offset minus startOffset is the header byte plus every field's encoded size.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil is one byte, so readSize is 1 and null is returned without reading further.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length comes from the payload and may be smaller or larger than 6.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Locals begin at default, so elements absent from a short payload leave 0 or null on
            // the object.
            int __Number__ = default(int);
            string[] __StringIDs__ = default(string[]);
            int __StepOrder__ = default(int);
            int __SequenceID__ = default(int);
            string __StartingScreen__ = default(string);
            global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                // The position doubles as the key, because the array carries no field names.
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
                        // Unknown positions, meaning 6 or more, are skipped whole, so an
                        // eight-element payload reads 0 to 5 and drops 6 and 7.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }

                // All cases set readSize first, so this step always moves past exactly one
                // element.
                offset += readSize;
            }

            // Total consumed, including the array header, is returned to the caller through
            // readSize.
            readSize = offset - startOffset;

            // Built after the loop, so the type must offer a parameterless constructor and
            // writable properties.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep();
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
