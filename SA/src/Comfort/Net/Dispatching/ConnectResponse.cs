using System.IO;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Структура, которая представляет информацию о подключении.
    /// </summary>
	public struct ConnectResponse
    {
        /// <summary>
        /// Идентификатор подключения.
        /// </summary>
		public readonly long ConnectionId;
        /// <summary>
        /// Данные сессии.
        /// </summary>
		public readonly SessionResponse SessionResponse;
        /// <summary>
        /// Инициализирует новый экземпляр структуры Comfort.Net.Dispatching.ConnectResponse.
        /// </summary>
        /// <param name="connectionId">Идентификатор подключения.</param>
        /// <param name="sessionResponse">Данные сессии.</param>
		public ConnectResponse(long connectionId, SessionResponse sessionResponse)
        {
            ConnectionId = connectionId;
            SessionResponse = sessionResponse;
        }
        /// <summary>
        /// Сохраняет экземпляр структуры Comfort.Net.Dispatching.ConnectResponse в поток, связанный с заданным BinaryWriter.
        /// </summary>
        /// <param name="writer">Поток-приемник.</param>
        public void Save(BinaryWriter writer)
        {
            // Field order is the wire format: the 8-byte connection id, then the session data.
            // Load reads in the same order, so the two methods must change together.
            writer.Write(ConnectionId);
            SessionResponse.Save(writer);
        }
        /// <summary>
        /// Загружает экземпляр структуры Comfort.Net.Dispatching.ConnectResponse из потока, связанного с заданным BinaryReader.
        /// </summary>
        /// <param name="reader">Поток-источник.</param>
        /// <returns>Экземпляр структуры Comfort.Net.Dispatching.ConnectResponse.</returns>
        public static ConnectResponse Load(BinaryReader reader)
        {
            // Reads exactly what Save wrote. A stream that ends early makes the reader throw
            // EndOfStreamException.
            var connectionId = reader.ReadInt64();
            var sessionResponse = SessionResponse.Load(reader);
            return new ConnectResponse(connectionId, sessionResponse);
        }
    }
}
