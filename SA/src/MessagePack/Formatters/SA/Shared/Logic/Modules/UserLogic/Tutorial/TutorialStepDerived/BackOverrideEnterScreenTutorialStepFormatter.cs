// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps BackOverrideEnterScreenTutorialStep to a seven-element MessagePack array. The positions
    /// are Number 0, StringIDs 1, StepOrder 2, SequenceID 3, StartingScreen 4, Statistics 5 and
    /// TargetID 6. Deserialize fills members in that same order, so the two methods must change
    /// together.
    /// </summary>
    public sealed class BackOverrideEnterScreenTutorialStepFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null step is written as one nil byte and read back as null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Seven members fit the single-byte fixed-array header, which holds at most 15. The
            // count here must equal the number of writes below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            // Each write adds its encoded size to offset. For example, Number = 1 takes one byte.
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.Number, formatterResolver);
            // A null StringIDs array is written as nil (1 byte). An empty array is written as a
            // zero-length array header, so the two stay distinct.
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.StepOrder, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<int>().Serialize(ref bytes, offset, value.SequenceID, formatterResolver);
            // A string writer stores a length prefix and the text. For example, "ab" takes 3
            // bytes.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            // Statistics is written by the resolver's formatter for FunnelDataType.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // TargetID goes last at index 6, and a null value there is one nil byte.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker occupies one byte.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length can be anything from zero upward. Each member below starts at its default and
            // is filled only if its index appears.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);
            var __TargetID__ = default(string);

            // The index alone picks the member. With length 5, Statistics keeps its default value
            // and TargetID stays null. With length 8, the eighth element is skipped.
            for (int i = 0; i < length; i++)
            {
                var key = i;
                switch (key)
                {
                    case 0:
                        __Number__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        // The string-array formatter reads the nested array in full and reports
                        // its size, including every string.
                        __StringIDs__ = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 2:
                        __StepOrder__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 3:
                        __SequenceID__ = formatterResolver.GetFormatterWithVerify<int>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __StartingScreen__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __Statistics__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips an unknown element as one complete block so the following offsets
                        // stay correct.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // readSize spans the header and all seven members, or however many were present.
            readSize = offset - startOffset;

            // All seven properties are always assigned, so members that were absent take their
            // defaults even if the constructor sets others.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep();
            ____result.Number = __Number__;
            ____result.StringIDs = __StringIDs__;
            ____result.StepOrder = __StepOrder__;
            ____result.SequenceID = __SequenceID__;
            ____result.StartingScreen = __StartingScreen__;
            ____result.Statistics = __Statistics__;
            ____result.TargetID = __TargetID__;
            return ____result;
        }
    }
}
