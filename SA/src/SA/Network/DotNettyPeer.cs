/*
 * Base class for network peers that builds the DotNetty pipeline installed on each socket channel
 * and runs an ordered shutdown. Subclasses supply StopAsync and ShutdownWorkersAsync.
 * ShutdownAsync calls them in that order, and Dispose starts the same shutdown without waiting for
 * it.
 */
using System;
using System.Threading.Tasks;
using DotNetty.Codecs;
using DotNetty.Handlers.Logging;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using Microsoft.Extensions.Logging;
using SA.Network.Common;
using SA.Network.Framing;
using SA.Network.Handlers;
using SA.Network.Handlers.Heartbeat;

namespace SA.Network
{
    public abstract class DotNettyPeer : IDisposable
    {
        protected readonly ILogger _logger;

        protected DotNettyPeer(ILogger logger)
        {
            _logger = logger;
        }

        public bool IsShutdown { get; private set; }

        protected abstract Task StopAsync();
        protected abstract Task ShutdownWorkersAsync();

        protected ActionChannelInitializer<ISocketChannel> GetChannelInitializer(
            FrameCodec frameCodec,
            CommunicationManager communicationManager,
            Processor processor,
            ILogger logger)
        {
            var idleStateTimeouts = IdleStateTimeouts.Default;
            
            return new ActionChannelInitializer<ISocketChannel>(channel =>
            {
                var pipeline = channel.Pipeline;

                // Outbound writes pass through these handlers in reverse order, so messages are
                // serialized first and then length-prefixed. Inbound bytes are framed, decoded,
                // then passed to the ping and message handlers.
                pipeline.AddLast(new LoggingHandler("SRV-CONN"));
                // Data in Packets is divided over frame boundaries.
                pipeline.AddLast("framing-encode", new LengthFieldPrependerFixed(4));
                // Reads a 4-byte length at offset 0 with no adjustment and strips those 4 bytes,
                // matching the prefix written above. Frames longer than 5 * 1024 * 1024 =
                // 5,242,880 bytes are rejected.
                pipeline.AddLast("framing-decode",
                    new LengthFieldBasedFrameDecoder(5 * 1024 * 1024, 0, 4, 0, 4));

                pipeline.AddLast("serialization", new NetworkMessageEncoder(frameCodec));
                pipeline.AddLast("deserialization", new NetworkMessageDecoder(frameCodec));
                
                // The idle handler raises events after the read or write timeout passes, and
                // PingHandler sits after it to receive them. All-idle detection is turned off with
                // TimeSpan.Zero.
                pipeline.AddLast(new IChannelHandler[]
                {
                    // Handles Ping
                    new IdleStateHandlerWithFixes(
                        idleStateTimeouts.ReadTimeout,
                        idleStateTimeouts.WriteTimeout,
                        TimeSpan.Zero),
                    new PingHandler()
                });
                
                pipeline.AddLast(new[]
                {
                    // Handles packets
                    new MessageHandler(communicationManager, processor)
                });
                
                // Added last so exceptions passed on by earlier inbound handlers can reach it.
                pipeline.AddLast(new[]
                {
                    // Handles exceptions
                    new ExceptionHandler(logger)
                });
            });
        }

        /// Gracefully close all opened eventloop groups.
        public async Task ShutdownAsync()
        {
            // Set before stopping, so it reads true while shutdown is still running and stays true
            // if it fails.
            IsShutdown = true;
            try
            {
                await StopAsync();
            }
            finally
            {
                // Worker groups are shut down even when StopAsync throws, and that exception still
                // propagates afterwards.
                await ShutdownWorkersAsync();
            }
        }

        /// <summary>
        /// Nothing awaits this async void method, so exceptions are logged here. Dispose returns
        /// before shutdown finishes.
        /// </summary>
        private async void Shutdown()
        {
            try
            {
                await ShutdownAsync();
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Shutdown();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
