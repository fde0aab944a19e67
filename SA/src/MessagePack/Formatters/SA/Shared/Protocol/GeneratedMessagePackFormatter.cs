/*
 * Serializes and deserializes five game-to-client messages with MessagePack, each as an array
 * whose position 0 holds the message's single member. That member is an NPC list, an array of
 * flight reports or one flight report. Serialize writes a one-byte nil for a null message;
 * otherwise it writes a one-element array header and hands the member to whatever formatter the
 * resolver returns for its type. Deserialize reads the array header and matches elements by index,
 * so a missing element leaves the member null and extra trailing elements are skipped. Disabling
 * warning 1591 silences missing-XML-doc warnings for these public members.
 */
#pragma warning disable 1591
namespace MessagePack.Formatters.SA.Shared.Protocol
{
    using MessagePack;

    /// <summary>
    /// Wire form is a one-element array [Npcs], with the list written by the resolver's
    /// List&lt;NpcInfo&gt; formatter.
    /// </summary>
    public sealed class GameToClientProtocol_SendNpcAddedFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.GameToClientProtocol.SendNpcAdded>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.GameToClientProtocol.SendNpcAdded value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null message is a single nil byte, so the returned length is 1.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            else
            {
                // startOffset is kept so the return value is the number of bytes written, not the
                // final offset.
                var startOffset = offset;
                // The header count of 1 must match the number of members written after it. The
                // fixed header form is the compact single-byte encoding, which only covers small
                // counts.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
                // The buffer is passed by ref because the inner formatter may replace it with a
                // larger one; offset then moves by the byte count that formatter returns.
                offset += formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>>().Serialize(ref bytes, offset, value.Npcs, formatterResolver);
                return offset - startOffset;
            }
        }
        
        public global::SA.Shared.Protocol.GameToClientProtocol.SendNpcAdded Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil takes exactly one byte, so the caller can step past it using readSize.
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // length is the element count the sender wrote. It can be 0, or more than 1 if the
            // sender has more members.
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            // Stays null if the array has no element 0.
            global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo> __Npcs__ = default(global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>);
            
            // Each branch sets readSize to the size of the element it consumed, and the loop uses
            // that to move offset to the next element.
            for (int i = 0; i < length; i++, offset += readSize)
            {
                // Members are identified by array position, not by name, so reordering members on
                // one side breaks the other.
                var key = i;
                
                switch (key)
                {
                    case 0:
                        __Npcs__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Unknown positions are skipped whole. A sender with extra trailing
                        // members can still be read, and those values are dropped.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            
            // readSize is overwritten with the total consumed, header included. For example, a
            // 1-byte header plus a 5-byte list gives 6.
            readSize = offset - startOffset;
            
            // The object is built only after the loop, then filled through its settable property.
            var ____result = new global::SA.Shared.Protocol.GameToClientProtocol.SendNpcAdded();
            ____result.Npcs = __Npcs__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Same one-element array layout as the NPC message. Here element 0 is an array of flight
    /// reports, encoded by the resolver's array formatter.
    /// </summary>
    public sealed class GameToClientProtocol_SendForeignFlightsFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlights>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlights value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            else
            {
                var startOffset = offset;
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
                // A null Flights array is passed through to the array formatter unchanged.
                offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Serialize(ref bytes, offset, value.Flights, formatterResolver);
                return offset - startOffset;
            }
        }
        
        public global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlights Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[] __Flights__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                var key = i;
                
                switch (key)
                {
                    case 0:
                        // Whatever the array formatter returns, including null for a nil element,
                        // becomes Flights.
                        __Flights__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlights();
            ____result.Flights = __Flights__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Carries one flight report at position 0. The bytes are laid out the same way as the
    /// corporation flight messages below; only the target type differs.
    /// </summary>
    public sealed class GameToClientProtocol_SendForeignFlightFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlight>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlight value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            else
            {
                var startOffset = offset;
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
                // The report's own formatter comes from the resolver, so its layout is defined
                // outside this class.
                offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Serialize(ref bytes, offset, value.Flight, formatterResolver);
                return offset - startOffset;
            }
        }
        
        public global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlight Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo __Flight__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                var key = i;
                
                switch (key)
                {
                    case 0:
                        __Flight__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            
            // Total bytes read, from the array header through the last element or skipped block.
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Protocol.GameToClientProtocol.SendForeignFlight();
            ____result.Flight = __Flight__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Same single-report layout. Bytes written for one of these three flight messages can be read
    /// back as another, since nothing on the wire names the type.
    /// </summary>
    public sealed class GameToClientProtocol_SendCorporationFlightFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationFlight>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationFlight value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            else
            {
                var startOffset = offset;
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
                offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Serialize(ref bytes, offset, value.Flight, formatterResolver);
                return offset - startOffset;
            }
        }
        
        public global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationFlight Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo __Flight__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                var key = i;
                
                switch (key)
                {
                    case 0:
                        __Flight__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Skips any element after position 0 without decoding it.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationFlight();
            ____result.Flight = __Flight__;
            return ____result;
        }
    }
    
    /// <summary>
    /// Same single-report layout as the two preceding formatters.
    /// </summary>
    public sealed class GameToClientProtocol_SendCorporationForeignFlightFormatter : IMessagePackFormatter<global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationForeignFlight>
    {

        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationForeignFlight value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            else
            {
                var startOffset = offset;
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
                offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Serialize(ref bytes, offset, value.Flight, formatterResolver);
                return offset - startOffset;
            }
        }
        
        public global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationForeignFlight Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            
            global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo __Flight__ = default(global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo);
            
            for (int i = 0; i < length; i++, offset += readSize)
            {
                var key = i;
                
                switch (key)
                {
                    case 0:
                        __Flight__ = formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // Trailing elements past the flight report are skipped here.
                        readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
            }
            
            // Reports the full span consumed so an enclosing formatter can continue after this
            // message.
            readSize = offset - startOffset;
            
            var ____result = new global::SA.Shared.Protocol.GameToClientProtocol.SendCorporationForeignFlight();
            ____result.Flight = __Flight__;
            return ____result;
        }
    }
    
}

#pragma warning restore 1591
