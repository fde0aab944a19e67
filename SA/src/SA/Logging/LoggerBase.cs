/*
 * Base class for loggers that forward messages to one replaceable ILoggerOutput. Until Initialize
 * assigns an output, every level check returns false and every write is dropped. Initialize first
 * disposes the previous output through TryDispose, then stores the new one and registers the
 * logger in LoggerStore. LoggerStore's Dispose later calls back into Dispose here.
 */
using System;

namespace SA.Logging
{
    public abstract class LoggerBase : IDisposable
    {
        /// <summary>
        /// Null until Initialize is called. Each member checks for null before using it.
        /// </summary>
        protected ILoggerOutput Output;

        protected LoggerBase()
        {
        }

        public bool IsDebugEnabled()
        {
            return Output?.IsDebugEnabled() ?? false;
        }

        public bool IsInfoEnabled()
        {
            return Output?.IsInfoEnabled() ?? false;
        }

        public bool IsWarningEnabled()
        {
            return Output?.IsWarningEnabled() ?? false;
        }

        public bool IsErrorEnabled()
        {
            return Output?.IsErrorEnabled() ?? false;
        }

        public void Initialize(ILoggerOutput output)
        {
            TryDispose(output);
            
            Output = output;
            
            LoggerStore.Instance.Add(this);
        }

        public void TryDispose(ILoggerOutput newOutput)
        {
            var output = Output;

            // Re-initializing with the output already in use logs an error on it and returns
            // before disposal, so the output Initialize is about to reinstall stays undisposed.
            if (newOutput != null && ReferenceEquals(newOutput, output))
            {
                newOutput.LogError($"Same output initialized: {output}");
                return;
            }

            if (output is IDisposable disposable)
            {
                // The disposal notice goes to the new output when there is one. Otherwise the old
                // output logs its own disposal just before Dispose is called.
                var name = newOutput ?? output; 
                name.LogWarn($"Disposing {output}");
                
                disposable.Dispose();
            }
        }

        public void Write(object message)
        {
            if (Output == null)
            {
                return;
            }
            
            // Plain writes skip the level checks and pass the text straight to the output. The
            // message must be non-null because ToString is called on it.
            Output.Log(message.ToString());
        }

        public void Write(object message, string source)
        {
            if (Output == null)
            {
                return;
            }
            
            Output.Log(message.ToString(), source);
        }
        
        public void WriteInformation(object message)
        {
            if (Output == null)
            {
                return;
            }
            
            Output.LogInfo(message.ToString());
        }
        
        public void WriteInformationFormat(string message, params object[] args)
        {
            // The Format variants check the level first, so string.Format runs only when that
            // level is enabled.
            if (IsInfoEnabled())
            {
                Output?.LogInfo(string.Format(message, args));
            }
        }
        
        public void WriteWarning(object message)
        {
            if (Output == null)
            {
                return;
            }
            
            Output.LogWarn(message.ToString());
        }
        
        public void WriteWarningFormat(string message, params object[] args)
        {
            if (IsWarningEnabled())
            {
                Output?.LogWarn(string.Format(message, args));
            }
        }
        
        public void WriteError(object message, string source = null)
        {
            if (Output == null)
            {
                return;
            }
            
            Output.LogError(message.ToString(), source);
        }
        
        public void WriteErrorFormat(string message, params object[] args)
        {
            if (IsErrorEnabled())
            {
                Output?.LogError(string.Format(message, args));
            }
        }

        public void Dispose()
        {
            TryDispose(null);
        }
    }
}
