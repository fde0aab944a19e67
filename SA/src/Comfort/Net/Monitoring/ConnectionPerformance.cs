using System.Diagnostics;
using Comfort.Common;

namespace Comfort.Net.Monitoring
{
    /// <summary>
    /// Предоставляет показатели производительности для мониторинга быстродействия и загруженности подключения между клиентом и сервером.
    /// </summary>
    public sealed class ConnectionPerformance
    {
        /// <summary>
        /// The counter methods below are marked Conditional("NetPerformance"). Callers compiled
        /// without that symbol drop the calls along with their argument evaluation, so the calls
        /// cost nothing there.
        /// </summary>
        public ConnectionPerformance()
        {
        }
        public static ConnectionPerformance Create(IPerformanceCountersRegistry registry)
        {
            return new ConnectionPerformance();
        }

        /// <summary>
        /// Инкрементирует значение задержки запрос-ответ соединения.
        /// </summary>
        [Conditional("NetPerformance")]
        public void Ping(long ping)
        {
        }
        /// <summary>
        /// Инкрементирует значение полученных соединением байтов.
        /// </summary>
        [Conditional("NetPerformance")]
        public void BytesReceived(int bytes)
        {
        }
        /// <summary>
        /// Инкрементирует значение отправленных соединением байтов.
        /// </summary>
        [Conditional("NetPerformance")]
        public void BytesSended(int bytes)
        {

        }
        /// <summary>
        /// Инкрементирует значение приращения байтов отправки соединения.
        /// </summary>
        [Conditional("NetPerformance")]
		public void SendBufferExtended(int bytes)
		{
		}
        /// <summary>
        /// Инкрементирует значение сокращения байтов отправки соединения.
        /// </summary>
        [Conditional("NetPerformance")]
		public void SendBufferReduced(int bytes)
		{
		}
        /// <summary>
        /// Инкрементирует значение приращения байтов получения соединения.
        /// </summary>
        [Conditional("NetPerformance")]
		public void ReceiveBufferExtended(int bytes)
		{
		}
        /// <summary>
        /// Инкрементирует значение сокращения байтов получения соединения.
        /// </summary>
        [Conditional("NetPerformance")]
        public void ReceiveBufferReduced(int bytes)
        {
        }
    }
}
