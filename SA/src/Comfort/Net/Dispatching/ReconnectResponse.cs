using System.IO;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Структура, которая представляет ответ на повторное подключение.
    /// </summary>
	public struct ReconnectResponse
    {
        /// <summary>
        /// Количество принятых раннее сервером байтов данных.
        /// </summary>
        public ulong Received;
        /// <summary>
        /// Сохраняет экземпляр структуры Comfort.Net.Dispatching.ReconnectResponse в поток, связанный с заданным BinaryWriter.
        /// </summary>
        /// <param name="writer">Поток-приемник.</param>
        public void Save(BinaryWriter writer)
        {
            // Written as 8 bytes in BinaryWriter's little-endian order. Load must read the same
            // single ulong.
            writer.Write(Received);
        }
        /// <summary>
        /// Загружает экземпляр структуры Comfort.Net.Dispatching.ReconnectResponse из потока, связанного с заданным BinaryReader.
        /// </summary>
        /// <param name="reader">Поток-источник.</param>
        /// <returns>Экземпляр структуры Comfort.Net.Dispatching.ReconnectResponse.</returns>
        public static ReconnectResponse Load(BinaryReader reader)
        {
            return new ReconnectResponse() { Received = reader.ReadUInt64() };
        }
    }
}
