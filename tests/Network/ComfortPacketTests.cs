/*
 * Writes two packets with DataPacketWriter into one memory stream. It then feeds the bytes to
 * DataPacketReader two at a time and checks that each packet reaches the BinaryReceiver callback
 * whole and in order. Transceive must report every offered byte as taken, even when a piece holds
 * only part of a length prefix or a body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Comfort.Transceivers;
using Xunit;

namespace Tests.Network
{
    public class ComfortPacketTests
    {
        [Fact]
        public void MessagesWrittenOneByOneComeBackWholeEvenWhenTheBytesArriveInPieces()
        {
            var wire = new MemoryStream();
            Transceiver toWire = (ref ArraySegment<byte> segment) =>
            {
                wire.Write(segment.Array, segment.Offset, segment.Count);
                return segment.Count;
            };
            // Each using block yields one packet, as the two callback calls below show.
            using (var writer = new DataPacketWriter(toWire))
            {
                writer.Write(42L);
                writer.Write("first");
            }
            using (var writer = new DataPacketWriter(toWire))
                writer.Write("second");

            var received = new List<string>();
            var reader = new DataPacketReader(new BinaryReceiver(r =>
            {
                // The callback tells the packets apart by length. The first holds an 8-byte long
                // plus "first" with its 1-byte prefix, 14 bytes, which is over 10. The second
                // holds only "second", 7 bytes.
                if (r.BaseStream.Length > 10)
                    received.Add(r.ReadInt64() + ":" + r.ReadString());
                else
                    received.Add(r.ReadString());
            }));
            var bytes = wire.ToArray();
            // Two bytes at a time: neither length prefix nor body arrives in one piece.
            for (var offset = 0; offset < bytes.Length; offset += 2)
            {
                // Math.Min trims the last piece to one byte when the stream length is odd.
                var piece = new ArraySegment<byte>(bytes, offset, Math.Min(2, bytes.Length - offset));
                Assert.Equal(piece.Count, reader.Transceive(ref piece));
            }

            Assert.Equal(new[] { "42:first", "second" }, received);
        }
    }
}
