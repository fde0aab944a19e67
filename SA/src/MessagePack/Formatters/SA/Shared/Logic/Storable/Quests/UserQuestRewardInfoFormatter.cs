/*
 * Writes and reads UserQuestRewardInfo values as a MessagePack union over four concrete reward
 * types, so the reader gets back the same subtype the writer held. Serialize finds the value's
 * exact type in a table built by the constructor and emits a two-item array of integer tag and
 * body. It delegates the body to the resolver's formatter for that type. Deserialize checks the
 * array shape, turns the tag into a case number through the second table and lets the matching
 * formatter read the body.
 */
#pragma warning disable 105
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using MessagePack;

#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 472
#pragma warning disable 162

namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Quests
{
    public sealed class UserQuestRewardInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo>
    {
        /// <summary>
        /// Holds a tag and a switch case for each concrete reward type, both 0 to 3 here. Lookup is
        /// by exact type, so a subclass of a listed reward does not match and is written as nil.
        /// </summary>
        readonly Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// The inverse of the tags above, used for reading. Each tag that Serialize writes must
        /// appear here with the case that reads the same type.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        public UserQuestRewardInfoFormatter()
        {
            // Capacity 4 equals the number of entries; the comparer lets RuntimeTypeHandle serve
            // as the key.
            this.typeToKeyAndJumpMap = new Dictionary<global::System.RuntimeTypeHandle, KeyValuePair<int, int>>(4, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.ItemUserQuestReward).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.PremiumUserQuestReward).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestReward).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomShipPackUserQuestReward).TypeHandle, new KeyValuePair<int, int>(3, 3) },
            };
            this.keyToJumpMap = new Dictionary<int, int>(4)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
            };
        }

        /// <summary>
        /// Writing begins at offset and the return value is the count of bytes written. bytes is
        /// passed by ref because it may be replaced by a larger array during writing.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // A null reward and a reward of an unlisted type both fall through to a single nil.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                var startOffset = offset;
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // The tag comes before the body so Deserialize can pick the body's formatter
                // before reading it.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                switch (keyValuePair.Value)
                {
                    case 0:
                        // For example, an ItemUserQuestReward maps to (0, 0): tag 0 is written and
                        // its own formatter writes the body right after.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.ItemUserQuestReward>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.ItemUserQuestReward)value, formatterResolver); 
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.PremiumUserQuestReward>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.PremiumUserQuestReward)value, formatterResolver); 
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestReward>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestReward)value, formatterResolver); 
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomShipPackUserQuestReward>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomShipPackUserQuestReward)value, formatterResolver); 
                        break;
                }

                // Measured from startOffset, so the header and tag are counted as well as the
                // body.
                return offset - startOffset;
            }
            else
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
        }

        /// <summary>
        /// Consumes one union value and returns the reward, or null for nil or an unknown tag;
        /// readSize is set on each returning path.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            // The shape is checked before the tag is read, so a malformed value throws instead of
            // being misread.
            if (length != 2) throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo");
            offset += readSize;
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;
            // A failed TryGetValue leaves key at 0, so -1 is needed to keep an unknown tag from
            // being read as ItemUserQuestReward.
            if (!this.keyToJumpMap.TryGetValue(key, out key)) key = -1;
            global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo result = default(global::SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo);
            switch (key)
            {
                case 0:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.ItemUserQuestReward>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.PremiumUserQuestReward>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestReward>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomShipPackUserQuestReward>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                default:
                    // ReadNextBlock returns the length of the next complete value, so the body is
                    // passed over without a formatter and result stays null.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    offset += readSize;
                    break;
            }

            // Reports the whole span: a 1-byte header, a 1-byte tag and a 12-byte body give 14.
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
