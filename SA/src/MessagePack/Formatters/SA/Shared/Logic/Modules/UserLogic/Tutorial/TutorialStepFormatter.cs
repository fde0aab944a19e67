/*
 * Converts TutorialStep values of 25 listed derived types to and from MessagePack, storing each as
 * a two-element array that holds an integer key and then the concrete type's own payload. The
 * constructor builds two lookup tables once. Serialize uses the first to turn a value's exact
 * runtime type into a key and a switch index. Deserialize uses the second to turn a key read from
 * the bytes back into a switch index. Both methods then hand the payload to the formatter the
 * resolver supplies for that concrete type, so this class only writes and reads the surrounding
 * header and key. Null, unlisted types and unknown keys each fall back to nil or null rather than
 * failing.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Internal;

namespace MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial
{
    /// <summary>
    /// Handles the base type TutorialStep by dispatching to per-type formatters obtained from the
    /// resolver passed into each call; the two tables are only read after construction, so one
    /// instance can serve repeated calls.
    /// </summary>
    public sealed class TutorialStepFormatter : IMessagePackFormatter<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep>
    {
        /// <summary>
        /// Maps a type handle to a pair: Key is the integer written to the bytes, Value is the case
        /// index the Serialize switch jumps on. Lookups use the exact runtime type, so a type
        /// without its own entry, including TutorialStep itself or a class derived from one of the
        /// listed types, finds nothing and is written as nil.
        /// </summary>
        readonly Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a key read from the bytes to the case index the Deserialize switch jumps on. Every
        /// key maps to itself here, and the switch reads only the index, so a change of wire key
        /// needs changes only in the two tables, not in the switch bodies.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        /// <summary>
        /// Adding a derived type needs a new entry in each table and a new case in each switch, all
        /// with matching numbers. An existing key must not be renumbered or reused, because bytes
        /// written with the old numbering would then decode as a different type.
        /// </summary>
        public TutorialStepFormatter()
        {
            // Capacity 25 matches the entry count, so filling it causes no resize. The initializer
            // calls Add, so listing one type twice would throw when the formatter is constructed.
            // Each entry uses the type's TypeHandle, which is what Serialize looks up through
            // value.GetType().TypeHandle.
            this.typeToKeyAndJumpMap = new Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>>(25, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep).TypeHandle, new KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep).TypeHandle, new KeyValuePair<int, int>(4, 4) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep).TypeHandle, new KeyValuePair<int, int>(5, 5) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetMaxMilitaryTutorialStep).TypeHandle, new KeyValuePair<int, int>(6, 6) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep).TypeHandle, new KeyValuePair<int, int>(7, 7) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep).TypeHandle, new KeyValuePair<int, int>(8, 8) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep).TypeHandle, new KeyValuePair<int, int>(9, 9) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep).TypeHandle, new KeyValuePair<int, int>(10, 10) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep).TypeHandle, new KeyValuePair<int, int>(11, 11) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep).TypeHandle, new KeyValuePair<int, int>(12, 12) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep).TypeHandle, new KeyValuePair<int, int>(13, 13) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep).TypeHandle, new KeyValuePair<int, int>(14, 14) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep).TypeHandle, new KeyValuePair<int, int>(15, 15) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep).TypeHandle, new KeyValuePair<int, int>(16, 16) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep).TypeHandle, new KeyValuePair<int, int>(17, 17) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep).TypeHandle, new KeyValuePair<int, int>(18, 18) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartResearchingTutorialStep).TypeHandle, new KeyValuePair<int, int>(19, 19) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TapOnBuildingTutorialStep).TypeHandle, new KeyValuePair<int, int>(20, 20) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep).TypeHandle, new KeyValuePair<int, int>(21, 21) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep).TypeHandle, new KeyValuePair<int, int>(22, 22) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep).TypeHandle, new KeyValuePair<int, int>(23, 23) },
                { typeof(global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep).TypeHandle, new KeyValuePair<int, int>(24, 24) },
            };
            // Keys 0 through 24 map to the same case index. As above, a duplicated key would make
            // Add throw at construction. Any key missing from this table is handled by the -1
            // fallback in Deserialize.
            this.keyToJumpMap = new Dictionary<int, int>(25)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
                { 4, 4 },
                { 5, 5 },
                { 6, 6 },
                { 7, 7 },
                { 8, 8 },
                { 9, 9 },
                { 10, 10 },
                { 11, 11 },
                { 12, 12 },
                { 13, 13 },
                { 14, 14 },
                { 15, 15 },
                { 16, 16 },
                { 17, 17 },
                { 18, 18 },
                { 19, 19 },
                { 20, 20 },
                { 21, 21 },
                { 22, 22 },
                { 23, 23 },
                { 24, 24 },
            };
        }

        /// <summary>
        /// Writes value into bytes starting at offset, growing the array through the ref parameter
        /// when needed. Returns the number of bytes written, not the new offset, so callers add the
        /// result to their own offset. A null value or an unlisted type still writes one nil byte.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Receives the key and case index once the lookup below succeeds.
            KeyValuePair<int, int> keyValuePair;
            // The null check runs first so that GetType is never called on null. Null and unlisted
            // types both take the nil branch.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                // Kept so the return value can report header, key and payload together as one
                // length.
                var startOffset = offset;
                // The union is always a two-element array of key then payload. A count of 2 fits
                // MessagePack's one-byte fixarray form, so the header takes a single byte.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // WriteInt32 uses the shortest MessagePack integer form, so each key from 0 to 24
                // takes one byte as a positive fixint.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // Dispatches on the case index, not the key. Each case casts value to one concrete
                // type; the cast matches because the index came from that exact type's handle.
                // GetFormatterWithVerify throws when the resolver has no formatter for the type.
                switch (keyValuePair.Value)
                {
                    case 0:
                        // The per-type formatter writes the derived object as the array's second
                        // element and returns its length. That length is added to offset so the
                        // total computed at the end includes it.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep)value, formatterResolver);
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep)value, formatterResolver);
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep)value, formatterResolver);
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep)value, formatterResolver);
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep)value, formatterResolver);
                        break;
                    case 5:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep)value, formatterResolver);
                        break;
                    case 6:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetMaxMilitaryTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetMaxMilitaryTutorialStep)value, formatterResolver);
                        break;
                    case 7:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep)value, formatterResolver);
                        break;
                    case 8:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep)value, formatterResolver);
                        break;
                    case 9:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep)value, formatterResolver);
                        break;
                    case 10:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep)value, formatterResolver);
                        break;
                    case 11:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep)value, formatterResolver);
                        break;
                    case 12:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep)value, formatterResolver);
                        break;
                    case 13:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep)value, formatterResolver);
                        break;
                    case 14:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep)value, formatterResolver);
                        break;
                    case 15:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep)value, formatterResolver);
                        break;
                    case 16:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep)value, formatterResolver);
                        break;
                    case 17:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep)value, formatterResolver);
                        break;
                    case 18:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep)value, formatterResolver);
                        break;
                    case 19:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartResearchingTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartResearchingTutorialStep)value, formatterResolver);
                        break;
                    case 20:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TapOnBuildingTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TapOnBuildingTutorialStep)value, formatterResolver);
                        break;
                    case 21:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep)value, formatterResolver);
                        break;
                    case 22:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep)value, formatterResolver);
                        break;
                    case 23:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep)value, formatterResolver);
                        break;
                    case 24:
                        // The last listed type. A type added later needs its own case here, and
                        // the number must match its entry in typeToKeyAndJumpMap.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep)value, formatterResolver);
                        break;
                    // Reached only for a case index that has no matching case. With the table as
                    // built, every index from 0 to 24 has one.
                    default:
                        break;
                }

                // For example, a ShowTextTutorialStep maps to (17, 17). The header takes 1 byte
                // and key 17 takes 1 byte. If its formatter writes 12 bytes, the method returns
                // 14.
                return offset - startOffset;
            }
            else
            {
                // Nil is a single MessagePack byte, and WriteNil returns that length. Deserialize
                // turns nil back into null, so a value of an unlisted type comes back as null
                // rather than as an object.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
        }

        /// <summary>
        /// Reads one union value at offset and reports in readSize how many bytes it consumed, so
        /// the caller can step to the next value. Returns null for nil and for a key with no entry
        /// in keyToJumpMap. The bytes are only read.
        /// </summary>
        public global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Checked before the header is read, because Serialize writes a bare nil, not an
            // array, for null and unlisted types.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil occupies exactly one byte.
                readSize = 1;
                return null;
            }

            // Kept so the final readSize can span header, key and payload.
            var startOffset = offset;

            // ReadArrayHeader returns the element count and sets readSize to the header's own
            // length. Any count other than 2, including an empty array, is rejected.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep");
            }

            // Skips past the header. The same readSize variable is reused by every read, so it is
            // added to offset right after each call.
            offset += readSize;
            // Reads the key that Serialize wrote before the payload, then moves offset past it.
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;
            // TryGetValue writes into the same variable, replacing the key with the case index. On
            // a miss, the out parameter is set to 0. Without the next line, an unknown key such as
            // 30 would be decoded through case 0 as BackOverrideEnterScreenTutorialStep.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                // -1 matches no case, so control goes to the default branch.
                key = -1;
            }

            // Stays null on the default path, so the caller receives null.
            global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep result = null;
            // Each case asks the resolver for the concrete type's formatter, which reads the
            // array's second element. The object it returns is passed back typed as the base
            // TutorialStep.
            switch (key)
            {
                case 0:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    // Adds the payload length so the final readSize covers it.
                    offset += readSize;
                break;
                case 1:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 2:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 3:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 4:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 5:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 6:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetMaxMilitaryTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 7:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 8:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 9:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 10:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 11:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 12:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 13:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 14:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 15:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 16:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 17:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 18:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 19:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartResearchingTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 20:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TapOnBuildingTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 21:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 22:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 23:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                case 24:
                    // The last listed type; its number must stay in step with the entries in both
                    // tables and with case 24 in Serialize.
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                break;
                default:
                    // For an unknown key, ReadNextBlock skips the whole payload element, whatever
                    // its shape, and returns its length. readSize therefore still spans the full
                    // two-element array, and the caller stays in step with the bytes while
                    // receiving null.
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    break;
            }

            // The total consumed is header plus key plus payload. For example, a 1-byte header,
            // key 9 in 1 byte and a 6-byte payload give a readSize of 8. This equals what
            // Serialize returned when it wrote the same value.
            readSize = offset - startOffset;
            // Either a deserialized instance of one of the listed types or null from the
            // unknown-key path.
            return result;
        }
    }
}
