using Comfort.Net.Monitoring;
using System;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Обеспечивает примитивные процедуры по управлению буфером получения информационных пакетов.
    /// </summary>
    public sealed class ReceiveBuffer
    {
        private bool _blocked = false;
        private bool _locked = false;
        private static readonly ArraySegment<byte> EmptySegment = default(ArraySegment<byte>);
        private byte[] _buffer;
        private ulong _received;
        private int _readOffset;
        private int _readCount;
        private readonly int _whiteSpace;
        private int _popIndex = 0;
        /// <summary>
        /// Инициализирует новый экземпляр класса Comfort.Net.Dispatching.ReceiveBuffer.
        /// </summary>
        /// <param name="size">Размер расширения буфера.</param>
        /// <param name="performace">Отслеживания производительности.</param>
		public ReceiveBuffer(int size, ConnectionPerformance performace)
        {
            _buffer = new byte[size];
            // Growth step and minimum free tail: half the initial size, so 16 KiB for the 32 KiB
            // connection buffer.
            _whiteSpace = size / 2;
        }
        /// <summary>
        /// Возвращает количество байтов, полученных буфером. При записи данных в буфер увеличивает это значение на количество записанных байтов.
        /// </summary>
        public ulong Received
        {
            get
            {
                return _received;
            }
        }
        /// <summary>
        /// Сбрасывает буфер до начального состояния.
        /// </summary>
        public void Reset()
        {
            // Clears counters and flags only. The array keeps its current size and contents.
            lock (this)
            {
                _received = 0;
                _readOffset = 0;
                _readCount = 0;
                _blocked = false;
                _locked = false;
                _readed = 0;
            }
		}
        /// <summary>
        /// Снимает блокировку буфера, открывая все методы Comfort.Net.Dispatching.ReceiveBuffer класса.
        /// </summary>
        public void Unlock()
        {
            lock (this)
            {
                _blocked = false;
                _locked = false;
            }
        }
        /// <summary>
        /// Устанавливает значение Comfort.Net.Dispatching.ReceiveBuffer.Received
        /// в параметр received.
        /// </summary>
        /// <param name="received">Новое значение полученных данных.</param>
        public void Correct(ulong received)
        {
            // Overwrites the counter without taking the lock.
            _received = received;
        }
        /// <summary>
        /// Reserves the free tail of the buffer for incoming bytes. The callback commits the bytes
        /// actually written. Only one reservation may be open at a time.
        /// </summary>
        public bool Reserve(out ArraySegment<byte> segment, out Action<int> callback)
        {
            lock (this)
            {
                if (_blocked)
                {
                    segment = EmptySegment;
                    callback = null;
                    return false;
                }
                ReserveBuffer();
                var offset = _readOffset + _readCount;
                segment = new ArraySegment<byte>(_buffer, offset, _buffer.Length - offset);
                _blocked = true;
                callback = Commit;
                return true;
            }
        }
        private void Commit(int count)
        {
            lock (this)
            {
                _readCount += count;
                _received += (ulong)count;
                _blocked = false;
            }
        }
        /// <summary>
        /// Hands out every unread byte. The callback reports how many were consumed; the rest stay
        /// for the next Pop. Only one pop may be open at a time.
        /// </summary>
        public bool Pop(out ArraySegment<byte> segment, out Action<int> callback)
        {
            lock (this)
            {
                if (_locked || _readCount == 0)
                {
                    segment = EmptySegment;
                    callback = null;
                    return false;
                }
                segment = new ArraySegment<byte>(_buffer, _readOffset, _readCount);
                _locked = true;
                callback = Consume;
                return true;
            }
        }
        private void Consume(int count)
        {
            lock (this)
            {
                _readOffset += count;
                _readCount -= count;
                _readed += count;
                _locked = false;
            }
        }
        /// <summary>
        /// Unless the buffer is locked, unread bytes are first moved to the front. If the free tail
        /// is then smaller than _whiteSpace, the array grows by _whiteSpace. Example: 32768 bytes
        /// with 20000 unread leaves 12768 free, which is under 16384, so the array grows to 49152.
        /// </summary>
        private void ReserveBuffer()
        {
            if (!_locked && _readOffset > 0)
            {
                if (_readCount > 0)
                {
                    Buffer.BlockCopy(_buffer, _readOffset, _buffer, 0, _readCount);
                }
                _readOffset = 0;
            }
            if (_buffer.Length - (_readOffset + _readCount) < _whiteSpace)
            {
                var buffer = new byte[_buffer.Length + _whiteSpace];
                Buffer.BlockCopy(_buffer, _readOffset, buffer, 0, _readCount);
                _readOffset = 0;
                _buffer = buffer;
            }
        }
		public int _readed;
    }
}
