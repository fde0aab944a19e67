// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Reads and writes a FlightInfo as a MessagePack union: a two-element array carrying an
    /// integer key and then the body, encoded by the formatter for the concrete class.
    /// PlainFlightInfo is key 0 and FleetFlightInfo is key 1, the same pairs
    /// FlightInfoBaseFormatter uses. The constructor builds the two tables shared by Serialize and
    /// Deserialize: one turns a runtime type into a key, and the other turns a key back into a
    /// switch case. Renumbering a key would make stored flights decode as the other type or be
    /// dropped.
    /// </summary>
    public sealed class FlightInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Storable.UserLogic.FlightInfo>
    {
        /// <summary>
        /// Key is the number placed on the wire, and Value chooses which case in Serialize writes
        /// the body.
        /// </summary>
        readonly Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Tells Deserialize which case handles a given wire key; anything absent is treated as
        /// unknown.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        public FlightInfoFormatter()
        {
            // Types are compared by exact handle, so a class deriving from PlainFlightInfo or
            // FleetFlightInfo has no entry and is written as nil.
            this.typeToKeyAndJumpMap = new Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>>(2, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo).TypeHandle, new KeyValuePair<int, int>(1, 1) },
            };
            this.keyToJumpMap = new Dictionary<int, int>(2)
            {
                { 0, 0 },
                { 1, 1 },
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Storable.UserLogic.FlightInfo value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            KeyValuePair<int, int> keyValuePair;
            // Execution reaches the union write only for a non-null value of a listed type; every
            // other value ends as nil.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                var startOffset = offset;
                // The array always holds two elements, the key and the body.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // The key comes first, so the reader knows which formatter to use before it
                // reaches the body.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                switch (keyValuePair.Value)
                {
                    case 0:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo)value, formatterResolver);
                        break;
                    case 1:
                        // FleetFlightInfo is written by the formatter the resolver returns for
                        // that class.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo)value, formatterResolver);
                        break;
                    default:
                        break;
                }

                return offset - startOffset;
            }

            return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
        }

        public global::SA.Shared.Logic.Storable.UserLogic.FlightInfo Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // A count other than 2 means the bytes do not hold a union of this shape, and the
            // method throws.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Storable.UserLogic.FlightInfo");
            }
            offset += readSize;

            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            offset += readSize;

            // key doubles as the out argument, so a failed lookup would leave 0 and select
            // PlainFlightInfo. Setting -1 sends an unknown key to the default case.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            global::SA.Shared.Logic.Storable.UserLogic.FlightInfo result = null;
            switch (key)
            {
                case 0:
                    result = (global::SA.Shared.Logic.Storable.UserLogic.FlightInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 1:
                    result = (global::SA.Shared.Logic.Storable.UserLogic.FlightInfo)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                default:
                    // An unknown key's body is skipped as one block. The result stays null, but
                    // the bytes still count toward the size.
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    break;
            }

            // Covers the header, the key and the body, letting the caller continue with the next
            // value.
            readSize = offset - startOffset;
            return result;
        }
    }
}
