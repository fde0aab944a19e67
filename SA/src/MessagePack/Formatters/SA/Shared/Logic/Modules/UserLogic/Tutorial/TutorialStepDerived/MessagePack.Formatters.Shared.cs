// MessagePack.Formatters.Shared.cs
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived
{
    using MessagePack;

    /// <summary>
    /// Converts FinishBuildingTutorialStep to and from a MessagePack array of eight elements, where
    /// each field is found by its position rather than by a name, so the wire order below is the
    /// format itself. It implements both the generic and the non-generic formatter interface, so a
    /// resolver can hand it out under either. The class holds no fields, so one instance can serve
    /// any number of calls.
    /// </summary>
    public sealed class FinishBuildingTutorialStepFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep>, MessagePack.Formatters.IMessagePackFormatter
    {

        /// <summary>
        /// Empty because there is nothing to set up; the formatter keeps no state between Serialize
        /// and Deserialize calls.
        /// </summary>
        public FinishBuildingTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Writes value starting at offset and returns how many bytes it wrote, which the caller
        /// adds to its own offset. bytes is passed by ref because the MessagePackBinary write
        /// helpers may swap it for a larger array when it runs out of room, so callers must keep
        /// using the array they get back after the call.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null step is written as the single MessagePack nil byte, so the return value is 1
            // in that case, and Deserialize reports readSize 1 when it meets that byte.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            // Kept so the method can return the span it wrote: starting at 10 and ending at 42
            // gives 32.
            var startOffset = offset;
            // The count 8 must equal the number of element writes that follow, or a reader will
            // take the wrong bytes as the next value. The Unsafe variant emits the one-byte
            // fixarray form without checking the count, so the count has to stay at 15 or below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            // Index 0 is Number; each write's place in this sequence is its index, and
            // Deserialize's switch must use the same index for the same field.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            // Index 1, the StringIDs array, is written by whatever string[] formatter the resolver
            // supplies, so its byte form depends on that resolver.
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            // Index 5 goes through the resolver; GetFormatterWithVerify throws when no formatter
            // for FunnelDataType is registered, which aborts the whole step's serialization.
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            // Index 7, Level, is the last element; it and the header count of 8 are what set this
            // layout apart from the seven-element step formatters below.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            // Covers the header and all eight elements, counted from startOffset.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one step from offset, returns a new instance, and reports through readSize how
        /// many bytes it used so the caller can move on to the next value.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // The nil check comes before reading an array header, because nil is not an array and
            // ReadArrayHeader would not accept it.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil takes exactly one byte, so the caller steps past just that byte and gets a
                // null step.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is the count the writer put in the header, not 8; the loop below trusts it.
            // readSize is used here and in each case as scratch for the size of the piece just
            // read.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local starts at its default, and a field whose index is missing from a shorter
            // array keeps it: a seven-element array leaves __Level__ at 0 and the array's six
            // string-typed and int fields read normally.
            var __TargetID__ = default(string);
            var __Level__ = default(int);
            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            // Elements are visited strictly by position, so the order of the case labels in the
            // source has no effect; case 6 being listed first changes nothing.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // TargetID, written at index 6 by Serialize.
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Level, index 7; only read when the array has eight or more elements.
                    case 7:
                        __Level__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    // Number, index 0, read as a 32-bit integer whatever integer width it was
                    // stored with, as long as it fits.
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
                        // Statistics is read by the resolver's FunnelDataType formatter, which
                        // also reports its own length through readSize.
                        __Statistics__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Any index from 8 upward is not a known field; ReadNextBlock returns the size
                    // of the whole element, nested contents included, so the offset lands on the
                    // next element. A ten-element array has its indices 8 and 9 skipped this way.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Every branch sets readSize before this step; without it offset would stay put
                // and the next element would re-read the same bytes.
                offset += readSize;
            }

            // Reset to the total span consumed, header included, so the caller sees the whole
            // array's size rather than the last element's.
            readSize = offset - startOffset;

            // The instance is built only after all elements are read, using the parameterless
            // constructor and property setters.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep();
            // Properties are assigned in this order, TargetID first, which is not the wire order.
            ____result.TargetID = __TargetID__;
            ____result.Level = __Level__;
            ____result.Number = __Number__;
            ____result.StringIDs = __StringIDs__;
            ____result.StepOrder = __StepOrder__;
            ____result.SequenceID = __SequenceID__;
            ____result.StartingScreen = __StartingScreen__;
            ____result.Statistics = __Statistics__;
            // Fields absent from the data keep the defaults set before the loop.
            return ____result;
        }
    }

    /// <summary>
    /// Same eight-element layout as the FinishBuildingTutorialStep formatter, with Level at index
    /// 7, so bytes written by either one match the positions and types the other expects.
    /// </summary>
    public sealed class FinishResearchingTutorialStepFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep>, MessagePack.Formatters.IMessagePackFormatter
    {

        public FinishResearchingTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns the count of bytes written, or 1 for a null step; bytes may come back as a
        /// different, larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Count 8 matches the eight writes below; adding or removing a field means changing
            // this number and the switch in Deserialize together.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // TargetID at index 6, followed by Level at 7, the same tail as the
            // FinishBuildingTutorialStep layout.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Level);
            return offset - startOffset;
        }

        /// <summary>
        /// Reverses Serialize: fields are matched by index, and readSize ends up as the full number
        /// of bytes consumed.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // One byte for nil, with a null result.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The element count comes from the data; an array shorter than eight leaves its
            // trailing fields at default.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TargetID__ = default(string);
            var __Level__ = default(int);
            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            // For an eight-element array this runs eight times, with i naming the field in each
            // pass.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Level at index 7 is read as an integer; data with a string at that index,
                    // such as the ForceEnterScreenTutorialStep layout, does not fit here.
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
                    // Elements past index 7 are skipped whole, so an array written with extra
                    // trailing elements still reads its first eight.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Spans from the array header through the last element read or skipped.
            readSize = offset - startOffset;

            // Built last, then filled from the locals, so a step read from a short array still
            // gets a complete object with default values in the gaps.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep();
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

    /// <summary>
    /// Converts FocusOnBuildingTutorialStep to and from a seven-element MessagePack array: the same
    /// first seven positions as the eight-element step formatters, with TargetID last and no Level.
    /// </summary>
    public sealed class FocusOnBuildingTutorialStepFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep>, MessagePack.Formatters.IMessagePackFormatter
    {

        public FocusOnBuildingTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Writes nil for a null step, otherwise the seven elements in index order; returns the
        /// number of bytes written.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Seven here, not eight, because no field follows TargetID in this layout.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // Index 6 and the final element; the return below counts header plus these seven
            // writes.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Matches elements to fields by position from 0 to 6 and skips anything after.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A header above 7 is allowed; the extra elements reach the default branch.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TargetID__ = default(string);
            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            // An array that stops before index 5 leaves Statistics at its default, as with any
            // other missing position.
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            // With an eight-element array from the FinishBuildingTutorialStep layout, the first
            // seven positions land in the same fields here.
            for (int i = 0; i < length; i++)
            {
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
                    // There is no case 7 in this switch, so a Level integer at index 7 is skipped
                    // rather than stored.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // The reported size includes skipped elements, so the caller's offset passes the whole
            // array.
            readSize = offset - startOffset;

            // Seven properties are assigned; the type has no Level set here.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep();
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

    /// <summary>
    /// Converts ForceEnterScreenTutorialStep to and from an eight-element MessagePack array whose
    /// index 7 holds QuestId, a string, where the FinishBuildingTutorialStep and
    /// FinishResearchingTutorialStep layouts hold the integer Level.
    /// </summary>
    public sealed class ForceEnterScreenTutorialStepFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep>, MessagePack.Formatters.IMessagePackFormatter
    {

        public ForceEnterScreenTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns 1 for a null step; otherwise the header plus eight elements, all through the
        /// offset arithmetic below.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Eight elements: the shared seven plus QuestId.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 8);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            // QuestId at index 7 is written by the resolver's string formatter.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.QuestId, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads back the eight-element layout, reporting the bytes consumed through readSize.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The count read here limits which fields get set; a seven-element array leaves
            // QuestId as its default.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TargetID__ = default(string);
            // QuestId starts at default, so it is only filled when the data has an eighth element.
            var __QuestId__ = default(string);
            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 6:
                        __TargetID__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    // Index 7 is handed to the string formatter here, so this position is not
                    // interchangeable with the integer Level used by the
                    // FinishBuildingTutorialStep layout.
                    case 7:
                        __QuestId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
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
                    // Positions 8 and above are skipped as whole blocks.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Total bytes from the array header to the end of the last element.
            readSize = offset - startOffset;

            // Eight properties assigned, QuestId second, after all elements have been read.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep();
            ____result.TargetID = __TargetID__;
            ____result.QuestId = __QuestId__;
            ____result.Number = __Number__;
            ____result.StringIDs = __StringIDs__;
            ____result.StepOrder = __StepOrder__;
            ____result.SequenceID = __SequenceID__;
            ____result.StartingScreen = __StartingScreen__;
            ____result.Statistics = __Statistics__;
            return ____result;
        }
    }

    /// <summary>
    /// Converts FunctionBtnPressedTutorialStep to and from a seven-element MessagePack array laid
    /// out the same as the FocusOnBuildingTutorialStep formatter's, from Number at index 0 to
    /// TargetID at 6.
    /// </summary>
    public sealed class FunctionBtnPressedTutorialStepFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep>, MessagePack.Formatters.IMessagePackFormatter
    {

        public FunctionBtnPressedTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Nil for a null step, else seven elements; the returned count lets the caller continue
        /// writing after them.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // Seven matches the seven writes that follow; this count and the indices in
            // Deserialize have to change together.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Reads seven known positions and skips anything beyond, so data with more elements still
        /// produces a step.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // The header's count decides how many times the loop runs, independent of how many
            // fields this type has.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TargetID__ = default(string);
            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            // Each pass reads one element at offset and advances by the size that case reported.
            for (int i = 0; i < length; i++)
            {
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
                    // Index 7 and higher have no field on this type, so they are passed over by
                    // size.
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Includes the header bytes and any skipped elements.
            readSize = offset - startOffset;

            // Filled from the locals after the loop; any position absent from the data leaves that
            // property at its default.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep();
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

    /// <summary>
    /// Converts HighlightWidgetTutorialStep to and from the same seven-element MessagePack array
    /// used for FocusOnBuildingTutorialStep and FunctionBtnPressedTutorialStep.
    /// </summary>
    public sealed class HighlightWidgetTutorialStepFormatter : MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep>, MessagePack.Formatters.IMessagePackFormatter
    {

        public HighlightWidgetTutorialStepFormatter()
        {
        }

        /// <summary>
        /// Returns the byte count written, 1 when value is null, and may replace bytes with a
        /// larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            var startOffset = offset;
            // The header promises seven elements, which the seven writes below supply in index
            // order.
            offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 7);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.Number);
            offset += formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref bytes, offset, value.StringIDs, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.StepOrder);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.SequenceID);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.StartingScreen, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType>().Serialize(ref bytes, offset, value.Statistics, formatterResolver);
            // TargetID closes the array at index 6.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.TargetID, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Maps positions 0 to 6 back to properties; readSize reports the full span consumed.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A header count of 0 skips the loop and yields a step whose fields are all default.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;

            var __TargetID__ = default(string);
            var __Number__ = default(int);
            var __StringIDs__ = default(string[]);
            var __StepOrder__ = default(int);
            var __SequenceID__ = default(int);
            var __StartingScreen__ = default(string);
            var __Statistics__ = default(global::SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType);

            // For each index up to the header count, the switch picks the field and the reader for
            // it.
            for (int i = 0; i < length; i++)
            {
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
                        // Anything from index 7 on is stepped over with ReadNextBlock so the
                        // offset stays on element boundaries.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            // Set from the start and end offsets, covering every element the loop passed.
            readSize = offset - startOffset;

            // The instance is created only after reading, then assigned the seven values collected
            // above.
            var ____result = new global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep();
            ____result.TargetID = __TargetID__;
            ____result.Number = __Number__;
            ____result.StringIDs = __StringIDs__;
            ____result.StepOrder = __StepOrder__;
            ____result.SequenceID = __SequenceID__;
            ____result.StartingScreen = __StartingScreen__;
            ____result.Statistics = __Statistics__;
            // Returns the filled step; fields absent from the data hold the defaults set before
            // the loop.
            return ____result;
        }
    }

}
