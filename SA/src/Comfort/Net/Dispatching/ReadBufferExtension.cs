/*
 * Copies a byte segment into a ReceiveBuffer by repeatedly reserving its free tail, copying as
 * much as fits and committing that count through the reservation callback.
 */
using System;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Предоставляет методы расширения, предназначенные для выполнения операций в Comfort.Net.Dispatching.ReceiveBuffer.
    /// </summary>
    public static class ReadBufferExtension
    {
        /// <summary>
        /// Записывает данные сегмента в Comfort.Net.Dispatching.ReceiveBuffer.
        /// </summary>
        /// <param name="buffer">Буфер Comfort.Net.Dispatching.ReceiveBuffer.</param>
        /// <param name="source">Записываемый сегмент.</param>
		public static void Write(this ReceiveBuffer buffer, ref ArraySegment<byte> source)
        {
            var offset = source.Offset;
            var length = source.Count;

            // The buffer's own methods lock this same reentrant monitor, so holding it keeps other
            // writers out between reservations.
            lock (buffer)
            {
                while (length > 0)
                {
                    ArraySegment<byte> acceptSegment;
                    Action<int> callback;

                    // Reserve fails only while another reservation is open; each pass's callback
                    // commits its bytes and clears that flag for the next pass.
                    if (!buffer.Reserve(out acceptSegment, out callback))
                    {
                        throw new Exception();
                    }

                    var count = length <= acceptSegment.Count ? length : acceptSegment.Count;

                    Buffer.BlockCopy(source.Array, offset, acceptSegment.Array, acceptSegment.Offset, count);

                    length -= count;
                    offset += count;

                    callback(count);
                }
            }
        }
    }
}
