/*
 * Process-wide registry of loggers. LoggerBase.Initialize fills it, and Dispose empties it after
 * disposing each registered logger, which in turn disposes that logger's output.
 */
using System;
using System.Collections.Generic;

namespace SA.Logging
{
    public sealed class LoggerStore : IDisposable
    {
        public static LoggerStore Instance { get; } = new LoggerStore();
        
        private readonly List<object> _loggers = new List<object>();

        public LoggerStore()
        { }

        public void Add(object logger)
        {
            lock (_loggers)
            {
                // Contains uses Equals, so repeated Initialize calls on one logger register it
                // only once.
                if (_loggers.Contains(logger))
                {
                    return;
                }
                
                _loggers.Add(logger);
            }
        }

        public void Dispose()
        {
            // The lock is held while each logger is disposed, so an Add from another thread waits
            // until the list is cleared.
            lock (_loggers)
            {
                foreach (var logger in _loggers)
                {
                    if (logger is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
                
                _loggers.Clear();
            }
        }
    }
}
