/*
 * Provider that hands out one fixed ILogger for every category, so all loggers it creates are the
 * same instance. Disposing the provider leaves that logger untouched.
 */
using System;
using Microsoft.Extensions.Logging;


namespace SA.Network.Common
{
    public sealed class SimpleLoggerProvider : ILoggerProvider
    {
        private readonly ILogger _logger;

        public SimpleLoggerProvider(ILogger logger)
        {
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            _logger = logger;
        }

        public ILogger CreateLogger(string categoryName)
        {
            return _logger;
        }

        public void Dispose()
        {
        }
    }
}
