using System.IO;
using Comfort.Communication.Wrappers;
using Comfort.Net;

namespace Comfort.Communication.Core
{
    /// <summary>
    /// The outgoing side of a communicator as proxies and serializers see it. Each writer from
    /// CreateWriter holds one message and sends it when disposed.
    /// </summary>
    public interface IPipe
    {
        bool Closed { get; }
        ICommunicationErrorHandler ErrorHandler { get; }
        void Close(ErrorCode errorCode);
        BinaryWriter CreateWriter();
        CommunicationId Add(IWrapper wrapper, bool isCallback);
    }
}
