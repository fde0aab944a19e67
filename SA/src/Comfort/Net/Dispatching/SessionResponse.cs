using System;
using System.IO;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Структура, которая представляет информацию, полученную при подключении клиента к серверу.
    /// </summary>
    public struct SessionResponse
    {
        /// <summary>
        /// Идентификатор сессии.
        /// </summary>
		public readonly long SessionId;
        /// <summary>
        /// Загрузочные данные.
        /// </summary>
		public readonly byte[] Data;
        /// <summary>
        /// Инициализирует новый экземпляр структуры Comfort.Net.Dispatching.SessionResponse.
        /// </summary>
        /// <param name="sessionId">Идентификатор сессии.</param>
        /// <param name="data">Загрузочные данные.</param>
		public SessionResponse(long sessionId, byte[] data)
        {
            SessionId = sessionId;
            Data = data;
        }
        /// <summary>
        /// Сохраняет экземпляр структуры Comfort.Net.Dispatching.SessionResponse в поток, связанный с заданным BinaryWriter.
        /// </summary>
        /// <param name="writer">Поток-приемник.</param>
        public void Save(BinaryWriter writer)
        {
            // Layout: 8-byte id, 4-byte length, then the bytes. A null Data is written as length 0
            // and loads back as an empty array, not null.
            writer.Write(SessionId);
            if (Data != null)
            {
                writer.Write(Data.Length);
                writer.Write(Data);
            }
            else
            {
                writer.Write(default(int));
            }
        }
        /// <summary>
        /// Загружает экземпляр структуры Comfort.Net.Dispatching.SessionResponse из потока, связанного с заданным BinaryReader.
        /// </summary>
        /// <param name="reader">Поток-источник.</param>
        /// <returns>Экземпляр структуры Comfort.Net.Dispatching.SessionResponse.</returns>
        public static SessionResponse Load(BinaryReader reader)
        {
            var sessionId = reader.ReadInt64();
            var dataLength = reader.ReadInt32();
            // A zero or negative length gives an empty array without reading anything.
            var data = dataLength > 0 ? ReadData(reader, dataLength) : new byte[0];
            return new SessionResponse(sessionId, data);
        }
        private static byte[] ReadData(BinaryReader reader, int length)
        {
            var stream = reader.BaseStream;
            if (stream.CanSeek)
            {
                // On a seekable stream, reads at most what remains, so a truncated stream gives a
                // shorter array instead of an exception.
                var remaining = Math.Max(stream.Length - stream.Position, 0);
                return reader.ReadBytes((int)Math.Min(length, remaining));
            }
            // Example: 200000 bytes are read as 81920, 81920 and 36160. An empty chunk means end
            // of stream and ends the loop with a shorter array.
            const int chunkSize = 81920;
            using (var result = new MemoryStream())
            {
                while (length > 0)
                {
                    var chunk = reader.ReadBytes(Math.Min(length, chunkSize));
                    result.Write(chunk, 0, chunk.Length);
                    length -= chunk.Length;
                    if (chunk.Length == 0)
                    {
                        break;
                    }
                }
                return result.ToArray();
            }
        }
    }
}
