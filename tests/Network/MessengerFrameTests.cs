/*
 * Builds a FrameCodec over the messenger codec and GameClientProtocolContract. It checks the
 * leading bytes of a message frame, and that reading the frame back gives the same message and
 * uses up the buffer. It also checks that a request type is refused when written bare.
 */
using DotNetty.Buffers;
using SA.Messenger.Client;
using SA.Messenger.Common;
using SA.Network.Common;
using SA.Network.Framing;
using SA.Network.Serialization;
using SA.Shared.Protocol;
using Xunit;

namespace Tests.Network
{
    public class MessengerFrameTests
    {
        private static FrameCodec CreateCodec()
        {
            return new FrameCodec(DataCodecFactory.Create(() => new MessengerCodec(), new GameClientProtocolContract()));
        }

        [Fact]
        public void MessageFrameCarriesTagProtocolAndTypeThenReadsBack()
        {
            var codec = CreateCodec();
            var buffer = Unpooled.Buffer();

            codec.Write(new ClientToFrontendProtocol.ChangeNickname { Nickname = "Vega" }, buffer);

            // The first three bytes are fixed here, so a change to the tag, the protocol type or
            // this message's type value breaks the test.
            Assert.Equal(1, buffer.GetByte(0));
            Assert.Equal((byte)InternalProtocolType.GameClient, buffer.GetByte(1));
            Assert.Equal(0x6, buffer.GetByte(2));
            var back = Assert.IsType<ClientToFrontendProtocol.ChangeNickname>(codec.Read(buffer));
            Assert.Equal("Vega", back.Nickname);
            // Read consumes the whole frame and leaves no bytes behind in the buffer.
            Assert.Equal(0, buffer.ReadableBytes);
        }

        [Fact]
        public void RequestMustGoWrappedWithItsResponseId()
        {
            var codec = CreateCodec();

            // Attach written straight to the codec throws NetworkException. The loopback test
            // sends it through NetworkClient.Send instead.
            Assert.Throws<NetworkException>(() => codec.Write(new ClientToFrontendProtocol.Attach { ProfileId = "7" }, Unpooled.Buffer()));
        }
    }
}
