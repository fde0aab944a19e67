// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Encodes the CustomRewardInfo union. A value is written as a two-element array of an integer
    /// key and the subtype's own encoding, and Deserialize uses the key to pick the subtype
    /// formatter that reads the payload.
    /// </summary>
    public sealed class CustomRewardInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo>
    {
        /// <summary>
        /// Maps the exact runtime type handle of a value to a pair of its wire key and the switch
        /// case that writes it. Lookup is by exact type, so instances of classes derived from the
        /// three listed types find no entry.
        /// </summary>
        readonly Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a key read from the data to the case in Deserialize's switch. A key not in this map
        /// is treated as unknown.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        public CustomRewardInfoFormatter()
        {
            // Key and jump are equal here (0, 1, 2), but they have different roles: the key is
            // what goes on the wire, while the jump only selects a switch case.
            this.typeToKeyAndJumpMap = new Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>>(3, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Storable.Planet.NormalCustomRewardInfo).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.MilestoneCustomRewardInfo).TypeHandle, new KeyValuePair<int, int>(2, 2) },
            };
            this.keyToJumpMap = new Dictionary<int, int>(3)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // A null value, or one whose runtime type is not in the map, skips this block and is
            // written as a single nil byte at the end.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                var startOffset = offset;
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // The key is written before the payload so the reader can choose the formatter.
                // For example, an EventPlaceCustomRewardInfo is written as [1, payload].
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                switch (keyValuePair.Value)
                {
                    case 0:
                        // The cast matches the value, because jump 0 is stored only under
                        // NormalCustomRewardInfo's type handle.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.NormalCustomRewardInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.NormalCustomRewardInfo)value, formatterResolver);
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo)value, formatterResolver);
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.MilestoneCustomRewardInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.MilestoneCustomRewardInfo)value, formatterResolver);
                        break;
                    default:
                        break;
                }

                // The returned count covers the header, the key and the payload together.
                return offset - startOffset;
            }

            return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
        }

        public global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A union value is always exactly two elements. Any other length means the data is not
            // this union's encoding, and reading stops with an exception.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo");
            }
            offset += readSize;

            // Reads the key written by Serialize; readSize now holds the key's byte size.
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;

            // TryGetValue sets key to 0 when it fails, which would select NormalCustomRewardInfo.
            // A miss is therefore reset to -1 so that it reaches the default case instead.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo result = null;
            switch (key)
            {
                case 0:
                    // The subtype formatter consumes the payload and reports its size, and the
                    // result is cast to the base type.
                    result = (global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.NormalCustomRewardInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = (global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = (global::SA.Shared.Logic.Storable.Planet.CustomRewardInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.MilestoneCustomRewardInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                default:
                    // An unknown key has its payload skipped whole and the method returns null.
                    // Data carrying a key this code does not know therefore reads as a null reward
                    // rather than failing.
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    break;
            }

            // The total covers the header, the key and the payload, whether the payload was
            // decoded or skipped.
            readSize = offset - startOffset;
            return result;
        }
    }
}
