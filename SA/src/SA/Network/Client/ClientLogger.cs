/*
 * Logger factory handed to DotNetty. Every CreateLogger call, whatever the category, returns a new
 * SharedLogger that writes to LoggerNetwork.Instance and passes only Warning and above.
 * AddProvider keeps only the latest provider.
 */
using Microsoft.Extensions.Logging;
using SA.Logging;

namespace SA.Network.Client
{
    public sealed class ClientLogger : ILoggerFactory
    {
        private ILoggerProvider _provider;

        public ClientLogger()
        {
        }

        public ILogger CreateLogger(string categoryName)
        {
            return new Common.SharedLogger(LoggerNetwork.Instance, LogLevel.Warning);
        }

        public void AddProvider(ILoggerProvider provider)
        {
            _provider = provider;
        }

        public void Dispose()
        {
        }
    }
}
