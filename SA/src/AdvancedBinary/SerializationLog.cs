/*
 * One shared instance, reachable only through Instance because the constructor is private,
 * forwards an error message or exception to uLogger.Log at Error level, tagged Serialization.
 */
using System;

namespace AdvancedBinary
{
    /// <summary>
    /// The log that RPC serialization errors go to.
    /// </summary>
    public sealed class SerializationLog
    {
        public static readonly SerializationLog Instance = new SerializationLog();

        private SerializationLog()
        {
        }

        public void Error(string message)
        {
            uLogger.Log(message, uLogLevel.Error, "Serialization");
        }

        public void Error(Exception exception)
        {
            uLogger.Log(exception, uLogLevel.Error, "Serialization");
        }
    }
}
