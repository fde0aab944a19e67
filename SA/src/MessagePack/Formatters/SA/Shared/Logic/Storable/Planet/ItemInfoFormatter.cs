// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.Planet
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Handles the polymorphic ItemInfo as a union: each value is written as a 2-element array of
    /// an integer type key followed by the body that the concrete subtype's own formatter writes.
    /// Ten subtypes are registered, with keys 0 to 9.
    /// </summary>
    public sealed class ItemInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.Planet.ItemInfo>
    {
        /// <summary>
        /// Maps a runtime type handle to a pair: Key is the union key written to the data, and
        /// Value is the index of the Serialize switch case that handles that type.
        /// </summary>
        readonly Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a union key read from the data to the index of the Deserialize switch case. Here
        /// every key maps to itself.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        public ItemInfoFormatter()
        {
            // The map uses a RuntimeTypeHandle comparer and matches only exact runtime types. An
            // object whose type is a subclass of a listed type, and is not listed itself, finds no
            // entry.
            this.typeToKeyAndJumpMap = new Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>>(10, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Storable.Planet.NormalItemInfo).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.CustomPremiumPackInfo).TypeHandle, new KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.CustomResourcePackIteminfo).TypeHandle, new KeyValuePair<int, int>(4, 4) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo).TypeHandle, new KeyValuePair<int, int>(5, 5) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.CustomResourceTierPackInfo).TypeHandle, new KeyValuePair<int, int>(6, 6) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.AutoShipPackInfo).TypeHandle, new KeyValuePair<int, int>(7, 7) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo).TypeHandle, new KeyValuePair<int, int>(8, 8) },
                { typeof(global::SA.Shared.Logic.Storable.Planet.AutoCountResourcePackInfo).TypeHandle, new KeyValuePair<int, int>(9, 9) },
            };
            // Holds keys 0 to 9 only. A key outside this table is turned into -1 in Deserialize,
            // so its body is skipped.
            this.keyToJumpMap = new Dictionary<int, int>(10)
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
            };
        }

        /// <summary>
        /// Returns the bytes written: the array header, the key and the body together.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.Planet.ItemInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // Looks up the object's exact runtime type. A null value and an unregistered type both
            // miss this branch.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                var startOffset = offset;
                // A union always has exactly two elements, the key and the body, which is the
                // count Deserialize insists on.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // The Key half of the pair is what goes into the data, while the Value half only
                // picks the case below. This keeps the encoding separate from the switch layout.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // The jump index came from the same entry as the type match, so each case casts to
                // exactly the type whose handle was found.
                switch (keyValuePair.Value)
                {
                    case 0:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.NormalItemInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.NormalItemInfo)value, formatterResolver);
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo)value, formatterResolver);
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo)value, formatterResolver);
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomPremiumPackInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.CustomPremiumPackInfo)value, formatterResolver);
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomResourcePackIteminfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.CustomResourcePackIteminfo)value, formatterResolver);
                        break;
                    case 5:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo)value, formatterResolver);
                        break;
                    case 6:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomResourceTierPackInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.CustomResourceTierPackInfo)value, formatterResolver);
                        break;
                    case 7:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AutoShipPackInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.AutoShipPackInfo)value, formatterResolver);
                        break;
                    case 8:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo)value, formatterResolver);
                        break;
                    case 9:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AutoCountResourcePackInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Planet.AutoCountResourcePackInfo)value, formatterResolver);
                        break;
                    // Every value in the current map has a case, so this branch is not reached.
                    default:
                        break;
                }

                // For example, a one-byte header plus a one-byte key plus a 20-byte body gives 22.
                return offset - startOffset;
            }

            // Both null and an unregistered subtype are written as nil, so either one reads back
            // as null.
            return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
        }

        /// <summary>
        /// Returns null for nil data or for an unknown key, and throws only when the outer array
        /// does not have exactly two elements.
        /// </summary>
        public global::SA.Shared.Logic.Storable.Planet.ItemInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // A nil marker takes one byte, which keeps the caller's offset accurate.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Anything other than a 2-element array cannot be a [key, body] pair and is rejected
            // with an exception.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Storable.Planet.ItemInfo");
            }
            offset += readSize;

            // Reads the union key that selects the subtype of the body that follows.
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;

            // key is both the input and the out variable. On a miss, TryGetValue sets it to 0, so
            // the reset below is required; without it, an unknown key such as 12 would decode its
            // body as a NormalItemInfo.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            // Stays null unless one of the known cases runs.
            global::SA.Shared.Logic.Storable.Planet.ItemInfo result = null;
            switch (key)
            {
                case 0:
                    // Each case reads the body with the subtype's formatter, widens the result to
                    // ItemInfo, and moves offset past the bytes that formatter consumed.
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.NormalItemInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomChestItemInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomPremiumPackInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 4:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomResourcePackIteminfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 5:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 6:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.CustomResourceTierPackInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 7:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AutoShipPackInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 8:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 9:
                    result = (global::SA.Shared.Logic.Storable.Planet.ItemInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Planet.AutoCountResourcePackInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                default:
                    // An unknown key still has its body skipped, so offset ends after the whole
                    // union and the caller's read stays aligned; the result remains null.
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    break;
            }

            // Covers the header, the key and the body, or the skipped body in the unknown-key
            // case.
            readSize = offset - startOffset;
            return result;
        }
    }
}
