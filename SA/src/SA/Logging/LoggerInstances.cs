/*
 * Named LoggerBase subclasses, each with its own static Instance, so each category is initialized
 * with, and writes to, a separate output.
 */
namespace SA.Logging
{
    /// <summary>
    /// TaskUtilities writes task failures to Logger.Instance and failures of long-running work to
    /// LoggerWorkers.Instance.
    /// </summary>
    public class Logger : LoggerBase
    {
        public static readonly Logger Instance = new Logger();
        
        /// <summary>
        /// The constructors are public, so instances beyond Instance can be created, and each one
        /// holds its own Output.
        /// </summary>
        public Logger() { }
    }
    
    public class LoggerWorkers : LoggerBase
    {
        public static readonly LoggerWorkers Instance = new LoggerWorkers();
        
        public LoggerWorkers() { }
    }
    
    public class LoggerRemovers : LoggerBase
    {
        public static readonly LoggerRemovers Instance = new LoggerRemovers();
        
        public LoggerRemovers() { }
    }
    
    public class LoggerDiagnostics : LoggerBase
    {
        public static readonly LoggerDiagnostics Instance = new LoggerDiagnostics();
        
        public LoggerDiagnostics() { }
    }
    
    public class LoggerNetwork : LoggerBase
    {
        public static readonly LoggerNetwork Instance = new LoggerNetwork();
        
        public LoggerNetwork() { }
    }
    
    public class LoggerSerialization : LoggerBase
    {
        public static readonly LoggerSerialization Instance = new LoggerSerialization();
        
        public LoggerSerialization() { }
    }
    
    public class LoggerPushes : LoggerBase
    {
        public static readonly LoggerPushes Instance = new LoggerPushes();
        
        public LoggerPushes() { }
    }
}
