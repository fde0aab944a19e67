/*
 * Builds a DotNettyClient from a shared PeerConfig. Each Create call wires a fresh response
 * manager, receiver chain, communication manager and processor, and hands them to the client with
 * a FrameCodec wrapping the given data codec. One NetworkResponseManager instance is shared by the
 * MainReceiver and every Communication built by that call. Create also replaces DotNetty's
 * process-wide default logger factory, so the last call made affects all clients.
 */
using DotNetty.Common.Internal.Logging;
using Microsoft.Extensions.Logging;
using SA.Network.Abstract;
using SA.Network.Common;
using SA.Network.Framing;
using SA.Network.Framing.Abstract;
using SA.Network.Receivers;

namespace SA.Network.Client
{
    public sealed class ClientFactory
    {
        private readonly PeerConfig _peerConfig;

        public ClientFactory(PeerConfig peerConfig)
        {
            if (peerConfig == null)
                throw new System.ArgumentNullException(nameof(peerConfig));

            _peerConfig = peerConfig;
        }

        public DotNettyClient Create(IDataCodec dataCodec,
                                     IReceiverFactory receiverFactory,
                                     System.Action<Communication> onCommunication,
                                     ILogger logger)
        {
            // Response ids come from a 64-bit counter that starts at 1.
            var responseManager = new NetworkResponseManager(
                new SequentalInt64Generator());

            //NetworkReceiver factory

            var contextedReceiverProvider = new ContextedReceiverProvider(receiverFactory);
            var intermediateReceiver = new MainReceiver(contextedReceiverProvider, responseManager);

            //Customized logger for netty to use my logging system.
            var loggerFactory = new ClientLogger();
            loggerFactory.AddProvider(new SimpleLoggerProvider(logger));
            // This is a static assignment, so it affects every DotNetty component in the process
            // and a later Create replaces it. Netty's loggers then come from
            // ClientLogger.CreateLogger.
            InternalLoggerFactory.DefaultFactory = loggerFactory;

            //Communication factories
            var communicationIdGenerator = new SequentalInt32Generator();
            // Each context passed in gets a Communication with the next 32-bit id, starting at 1
            // and wrapping back to 1 after int.MaxValue.
            System.Func<DotNetty.Transport.Channels.IChannelHandlerContext, Communication> communicationFactory =
                context => new Communication(communicationIdGenerator.GetId(), context.Channel, responseManager, logger);

            var communicationManager = new CommunicationManager(
                    communicationFactory, onCommunication);

            //Processor
            var processor = new Processor(intermediateReceiver, logger, _peerConfig.ConcurrencyConfig);

            //Final client
            return new DotNettyClient(
                new FrameCodec(dataCodec),
                communicationManager,
                processor,
                logger,
                _peerConfig.WorkerGroup);
        }
    }
}
