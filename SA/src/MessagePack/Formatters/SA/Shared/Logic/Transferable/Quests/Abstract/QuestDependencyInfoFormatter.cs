/*
 * Round-trips a QuestDependencyInfo through MessagePack as a union over six concrete dependency
 * types. The constructor fills a type-to-tag table used when writing and a tag-to-case table used
 * when reading; neither changes afterwards. Writing emits a two-element array of integer tag and
 * body, the body produced by the resolver's formatter for the exact runtime type; null or an
 * unlisted type becomes nil. Reading reverses this. It throws on a wrong array size and skips the
 * body of an unknown tag, so the caller still gets a correct byte count.
 */
#pragma warning disable 105
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;
using MessagePack;

#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 472
#pragma warning disable 162

namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.Abstract
{
    public sealed class QuestDependencyInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>
    {
        /// <summary>
        /// Maps each exact runtime type to the tag put on the wire and the Serialize case to run;
        /// all six pairs are equal, 0 to 5. A type listed here but without its tag in the table
        /// below would be written yet skipped on reading.
        /// </summary>
        readonly Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Tag-to-case table for reading; tags not found here go to the default branch.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        public QuestDependencyInfoFormatter()
        {
            // Capacity 6, one slot per listed type.
            this.typeToKeyAndJumpMap = new Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>>(6, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Transferable.Quests.BuildingDependencyInfo).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Transferable.Quests.QuestCompleteDependencyInfo).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Transferable.Quests.QuestRewardedDependencyInfo).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Transferable.Quests.QuestStartedDependencyInfo).TypeHandle, new KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Transferable.Quests.SequenceCompleteDependencyInfo).TypeHandle, new KeyValuePair<int, int>(4, 4) },
                { typeof(global::SA.Shared.Logic.Transferable.Quests.TechnologyDependencyInfo).TypeHandle, new KeyValuePair<int, int>(5, 5) },
            };
            this.keyToJumpMap = new Dictionary<int, int>(6)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
                { 4, 4 },
                { 5, 5 },
            };
        }

        /// <summary>
        /// Writes at offset and returns the number of bytes written. bytes is passed by ref because
        /// writing can replace it with a bigger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // The lookup uses GetType(), so only the object's exact class counts, not the declared
            // type of the argument.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                var startOffset = offset;
                // Always two items, tag then body, matching the length check in Deserialize.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // For example, a TechnologyDependencyInfo maps to (5, 5), writes tag 5 and runs
                // case 5.
                switch (keyValuePair.Value)
                {
                    case 0:
                        // The resolver supplies the subtype's formatter. The cast matches because
                        // the table lookup was by that exact type.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.BuildingDependencyInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Quests.BuildingDependencyInfo)value, formatterResolver); 
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.QuestCompleteDependencyInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Quests.QuestCompleteDependencyInfo)value, formatterResolver); 
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.QuestRewardedDependencyInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Quests.QuestRewardedDependencyInfo)value, formatterResolver); 
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.QuestStartedDependencyInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Quests.QuestStartedDependencyInfo)value, formatterResolver); 
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.SequenceCompleteDependencyInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Quests.SequenceCompleteDependencyInfo)value, formatterResolver); 
                        break;
                    case 5:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.TechnologyDependencyInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Quests.TechnologyDependencyInfo)value, formatterResolver); 
                        break;
                }

                return offset - startOffset;
            }
            else
            {
                // Nil is a single byte, matching the readSize of 1 that Deserialize reports for
                // it.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
        }

        /// <summary>
        /// Returns null for nil input or an unknown tag and otherwise the deserialized subtype;
        /// readSize is set on every path that returns.
        /// </summary>
        public global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil is tested before the array header, so a null written by Serialize reads back as
            // null.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // Union data must be exactly a tag plus a body; any other array length throws.
            if (length != 2) throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo");
            offset += readSize;
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;
            // Without the -1, a missing tag would become 0 through TryGetValue's out parameter and
            // be read as BuildingDependencyInfo.
            if (!this.keyToJumpMap.TryGetValue(key, out key)) key = -1;
            // Left null when the tag is unknown.
            global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo result = default(global::SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo);
            switch (key)
            {
                case 0:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.BuildingDependencyInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.QuestCompleteDependencyInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.QuestRewardedDependencyInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.QuestStartedDependencyInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 4:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.SequenceCompleteDependencyInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 5:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Quests.TechnologyDependencyInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                default:
                    // Skips the whole body of an unrecognized tag so reading can continue after
                    // it.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    offset += readSize;
                    break;
            }

            // Total consumed: starting at offset 40 with a one-byte header, a one-byte tag and a
            // 9-byte body, offset ends at 51 and readSize is 11.
            readSize = offset - startOffset;
            return result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 414
#pragma warning restore 472
#pragma warning restore 162
