using Comfort.Common;
using Comfort.Logs;

namespace Comfort.Net.Monitoring
{
    /// <summary>
    /// Предоставляет типы для вызова событий мониторинга клиента, которые возникают при прохождении различных этапов создания сетевого соединения.
    /// </summary>
    public sealed class NetClientMonitor : INetClientMonitor
    {
        /// <summary>
        /// Имя файла журнала сетевого взаимодействия по умолчанию.
        /// </summary>
        public const string LogDefaultFileName = "NetLog";

        /// <summary>
        /// Private, so instances come only from Default, Create and None. Each one builds fresh
        /// ConnectionPerformance, NetClientPerformance and NetLog objects.
        /// </summary>
        private NetClientMonitor(IPerformanceCountersRegistry registry, ILog log)
        {
            ConnectionPerformance = ConnectionPerformance.Create(registry);
            Performance = NetClientPerformance.Create(registry);
            NetLog = new NetLog(log);
        }

        /// <summary>
        /// Возвращает события мониторирования производительности соединения.
        /// </summary>
        public ConnectionPerformance ConnectionPerformance { get; private set; }
        /// <summary>
        /// Возвращает события мониторирования производительности клиента.
        /// </summary>
        public NetClientPerformance Performance { get; private set; }
        /// <summary>
        /// Возвращает события мониторирования ведения журнала.
        /// </summary>
        public NetLog NetLog { get; private set; }

        /// <summary>
        /// Возвращает Comfort.Net.Monitoring.NetClientMonitor с конфигурацией по умолчанию.
        /// </summary>
        /// <param name="registry">Счетчики производительности.</param>
        /// <returns>Comfort.Net.Monitoring.NetClientMonitor для снятия метрик производительности.</returns>
		public static NetClientMonitor Default(IPerformanceCountersRegistry registry)
        {
            // LogFactory.CreateLog runs on every call, so each monitor requests its own log under
            // LogDefaultFileName.
            var log = LogFactory.CreateLog(LogDefaultFileName);
            return new NetClientMonitor(registry, log);
        }
        /// <summary>
        /// Возвращает Comfort.Net.Monitoring.NetClientMonitor с предоставленной конфигурацией.
        /// </summary>
        /// <param name="registry">Счетчики производительности.</param>
        /// <param name="log">Журнал сетевого взаимодействия.</param>
        /// <returns>Comfort.Net.Monitoring.NetClientMonitor для снятия метрик производительности.</returns>
		public static NetClientMonitor Create(IPerformanceCountersRegistry registry, ILog log)
        {
            return new NetClientMonitor(registry, log);
        }
        /// <summary>
        /// Возвращает пустой, не производящий сбора данных производительности Comfort.Net.Monitoring.NetClientMonitor.
        /// </summary>
        /// <returns>Пустой Comfort.Net.Monitoring.NetClientMonitor.</returns>
        public static NetClientMonitor None()
        {
            // Passes null for both the registry and the log, and these nulls reach all three
            // collectors.
            return new NetClientMonitor(null, null);
        }
    }
}
