/*
 * Error sink contract: messages, exceptions, or a format string with arguments.
 */
using System;

namespace Comfort.Communication.Core
{
    public interface ICommunicationErrorHandler
    {
        void Error(string message);
        void Error(Exception e);
        void ErrorFormat(string format, params object[] @params);
    }
}
