/*
 * Converts four tutorial step types to and from MessagePack arrays in which each element's
 * position stands for a field and no field names are written. Serialize writes nil for a null
 * step. Otherwise it writes an array header followed by Number, StringIDs, StepOrder, SequenceID,
 * StartingScreen and Statistics in that order, and TrainingStartedTutorialStep adds TargetID as a
 * seventh element. Deserialize walks the array by index, so the position a field is written at
 * must match the case number that reads it back. String arrays, strings and FunnelDataType values
 * are encoded by whatever formatter formatterResolver returns, so that resolver decides their wire
 * form on both sides.
 */
using MessagePack;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    /// <summary>
    /// Handles TrainingBringSpeedUpBtnBackTutorialStep with the six-element layout that
    /// WaitForFrameTutorialStepFormatter and WaitForRefreshTutorialStepFormatter also use. The
    /// bytes carry no type marker, so only the formatter the reader picks decides which step type
    /// comes back.
    /// </summary>
    public sealed class TrainingBringSpeedUpBtnBackTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep>
    {
        /// <summary>
        /// Writes the step at offset. bytes is passed by ref so the write helpers can swap in a
        /// larger array when space runs out. The method returns the count of bytes written, not the
        /// new offset.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null step becomes the single nil byte and that length is returned. The IsNil
                // check in Deserialize mirrors this.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            // Kept so the return value covers the header plus all six elements, whatever size each
            // one took.
            int startOffset = offset;
            // The fixed-array header stores counts up to 15 in one byte. The 6 here must equal the
            // number of elements written below, or a reader would misalign every value after the
            // header.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            // Each write returns its own size, and adding it to offset places the next element
            // right after. The order of these writes fixes the index each field is read back at.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            // How a null StringIDs array is encoded is left to the formatter the resolver returns.
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // For example, starting at offset 10 and finishing at offset 40 returns 30.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads a step starting at offset and reports through readSize how many bytes it consumed,
        /// so a caller reading an enclosing structure can advance past it.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil byte gives null with readSize 1, matching the null branch of Serialize.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            // length comes from the data, not from this type's field count, so shorter or longer
            // arrays are accepted.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Each local starts at its default, so any index missing from a short array leaves
            // that field at 0 or null. For example, a three-element array fills Number, StringIDs
            // and StepOrder, and leaves SequenceID at 0, StartingScreen null and Statistics at
            // FunnelDataType's default.
            var __Number = default(int);
            var __StringIDs = default(string[]);
            var __StepOrder = default(int);
            var __SequenceID = default(int);
            var __StartingScreen = default(string);
            var __Statistics = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            // The index i, not a key, picks the field, so reading depends entirely on the element
            // order Serialize used.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0: __Number = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 1: __StringIDs = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __StepOrder = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 3: __SequenceID = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 4: __StartingScreen = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 5: __Statistics = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Indices beyond 5 are skipped whole by ReadNextBlock, which returns the size
                    // of the next element including anything nested in it. This lets arrays from a
                    // wider layout still be read.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                // Every branch sets readSize, so offset lands on the start of the next element
                // each time round.
                offset += readSize;
            }
            
            // readSize is overwritten here to report the whole array's size, header included,
            // instead of the last element's size.
            readSize = offset - startOffset;
            
            // The object is built only after every element is read, using a parameterless
            // constructor and property setters, so the step type must offer both.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep();
            ____result.Number = __Number;
            ____result.StringIDs = __StringIDs;
            ____result.StepOrder = __StepOrder;
            ____result.SequenceID = __SequenceID;
            ____result.StartingScreen = __StartingScreen;
            ____result.Statistics = __Statistics;
            return ____result;
        }
    }
    
    /// <summary>
    /// Handles TrainingStartedTutorialStep. Its array has seven elements: the six shared step
    /// fields at indices 0 to 5 and TargetID at index 6.
    /// </summary>
    public sealed class TrainingStartedTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The count is 7 because TargetID is written after Statistics.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // Appending TargetID last keeps the shared fields at the same positions they hold in
            // the six-element formatters.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // TargetID is declared first but read at index 6. Only the case label ties a value to
            // its position, not the order of these locals or of the switch cases.
            var __TargetID = default(string);
            var __Number = default(int);
            var __StringIDs = default(string[]);
            var __StepOrder = default(int);
            var __SequenceID = default(int);
            var __StartingScreen = default(string);
            var __Statistics = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // A six-element array, such as the other step formatters here write, never
                    // reaches index 6, so TargetID stays null.
                    case 6: __TargetID = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 0: __Number = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 1: __StringIDs = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __StepOrder = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 3: __SequenceID = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 4: __StartingScreen = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 5: __Statistics = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // An eighth or later element is skipped, so a wider layout still reads.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // Total size of the seven-element array, header included, goes back to the caller.
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep();
            ____result.TargetID = __TargetID;
            ____result.Number = __Number;
            ____result.StringIDs = __StringIDs;
            ____result.StepOrder = __StepOrder;
            ____result.SequenceID = __SequenceID;
            ____result.StartingScreen = __StartingScreen;
            ____result.Statistics = __Statistics;
            return ____result;
        }
    }
    
    /// <summary>
    /// Handles WaitForFrameTutorialStep with the same six-element positions as the first formatter.
    /// </summary>
    public sealed class WaitForFrameTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Six elements, at indices 0 to 5, match the cases in Deserialize below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // The return is the span from startOffset, not the final offset.
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil reads as a null step, one byte long.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __Number = default(int);
            var __StringIDs = default(string[]);
            var __StepOrder = default(int);
            var __SequenceID = default(int);
            var __StartingScreen = default(string);
            // A short array leaves Statistics and any other unread fields at their defaults.
            var __Statistics = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0: __Number = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 1: __StringIDs = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __StepOrder = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 3: __SequenceID = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 4: __StartingScreen = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 5: __Statistics = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Anything past index 5 is skipped, including TargetID at index 6 of a
                    // TrainingStartedTutorialStep array.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep();
            ____result.Number = __Number;
            ____result.StringIDs = __StringIDs;
            ____result.StepOrder = __StepOrder;
            ____result.SequenceID = __SequenceID;
            ____result.StartingScreen = __StartingScreen;
            ____result.Statistics = __Statistics;
            return ____result;
        }
    }
    
    /// <summary>
    /// Handles WaitForRefreshTutorialStep. Its bytes are laid out exactly like
    /// WaitForFrameTutorialStepFormatter's, so nothing in the output tells the two apart.
    /// </summary>
    public sealed class WaitForRefreshTutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep>
    {
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // Header count and the six writes below must stay in step with each other.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            return offset - startOffset;
        }

        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset)) { readSize = 1; return null; }
            var startOffset = offset;
            // The array length read here, not the six known fields, bounds the loop.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            var __Number = default(int);
            var __StringIDs = default(string[]);
            var __StepOrder = default(int);
            var __SequenceID = default(int);
            var __StartingScreen = default(string);
            var __Statistics = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0: __Number = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 1: __StringIDs = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 2: __StepOrder = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 3: __SequenceID = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize); break;
                    case 4: __StartingScreen = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    case 5: __Statistics = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize); break;
                    // Extra trailing elements are skipped whole rather than read as fields.
                    default: readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset); break;
                }
                offset += readSize;
            }
            
            // Reports header plus elements consumed so the caller can continue after this step.
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep();
            ____result.Number = __Number;
            ____result.StringIDs = __StringIDs;
            ____result.StepOrder = __StepOrder;
            ____result.SequenceID = __SequenceID;
            ____result.StartingScreen = __StartingScreen;
            ____result.Statistics = __Statistics;
            return ____result;
        }
    }
}
