using Comfort.Net.Monitoring;
using System;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Обеспечивает примитивные процедуры по управлению буфером отправки информационных пакетов.
    /// </summary>
    public sealed class SendBuffer
    {
        private bool _locked;
        private static readonly ArraySegment<byte> EmptySegment = default(ArraySegment<byte>);
        private readonly int _defaultSize;
        private readonly int _whiteSpace;
        private readonly int _backupLimit;
        private byte[] _buffer;
        /// <summary>
        /// Bytes before _offset were already handed out and stay as backup. The _count bytes
        /// starting at _offset are still pending.
        /// </summary>
        private int _offset;
        private int _count;
        private ulong _sent;
        private int _popIndex = 0;
        /// <summary>
        /// Инициализирует новый экземпляр класса Comfort.Net.Dispatching.SendBuffer.
        /// </summary>
        /// <param name="size">Кол-во выделяемых байт для создаваемого datagram-пакета.</param>
        /// <param name="backupLimit">Предельное количество отправленных байтов, которое буфер будет хранить для восстановления данных.</param>
        /// <param name="performace">Отслеживания производительности.</param>
		public SendBuffer(int size, int backupLimit, ConnectionPerformance performace)
        {
            _defaultSize = size;
            _whiteSpace = size;
            _backupLimit = backupLimit;
            // Initial capacity is pending space plus backup: 32768 + 8192 = 40960 bytes for a
            // connection.
            _buffer = new byte[size + backupLimit];
        }

        /// <summary>
        /// Сбрасывает буфер до начального состояния.
        /// </summary>
        public void Reset()
        {
            lock (this)
            {
                _offset = 0;
                _count = 0;
                _sent = 0;
                _locked = false;
            }
        }

        /// <summary>
        /// Снимает блокировку буфера, открывая все методы Comfort.Net.Dispatching.SendBuffer класса.
        /// Если метод Comfort.Net.Dispatching.SendBuffer.Unlock(System.UInt64) находится в стеке вызова, а
        /// входной параметр правильный, то аварий быть не должно.
        /// </summary>
        /// <param name="correction">Значение корректировки количества отправленных байт.</param>
        public void Unlock(ulong correction)
        {
            // correction is the received-byte count to rewind to. Example: _sent 1000,
            // correction 900 and _offset 300 give cutLength 100, then _offset 200, _sent 900 and
            // 100 more bytes pending again.
            // It throws if correction exceeds _sent or the backup holds fewer than cutLength
            // bytes. _locked is cleared in every case.
            lock (this)
            {
                _locked = false;
                if (_sent >= correction)
                {
                    var cutLength = (int)(_sent - correction);
                    if (cutLength == 0)
                    {
                        return;
                    }
                    if (_offset >= cutLength)
                    {
                        _offset -= cutLength;
                        _count += cutLength;
                        _sent = correction;
                        return;
                    }
                }
                throw new Exception("Internal error");
            }
        }

        /// <summary>
        /// Записывает данные в Comfort.Net.Dispatching.SendBuffer.
        /// </summary>
        /// <param name="segment">Записываемые данные.</param>
        /// <returns>Кол-во записанных байт.</returns>
	    public int Write(ref ArraySegment<byte> segment)
        {
            // Empty or negative counts write nothing and return 0.
            if (segment.Count <= 0)
            {
                return 0;
            }
            lock (this)
            {
                var offset = _offset + _count;
                var length = offset + segment.Count;

                // Grows to exactly the needed length with no spare room, so every overflowing
                // write reallocates.
                if (length > _buffer.Length)
                {
                    ExpandBuffer(length);
                }
                Buffer.BlockCopy(segment.Array, segment.Offset, _buffer, offset, segment.Count);
                _count += segment.Count;
                return segment.Count;
            }
        }
        /// <summary>
        /// Hands out every pending byte for sending. The callback reports how many were sent;
        /// those move into the backup. Only one pop may be open at a time.
        /// </summary>
        public bool Pop(out ArraySegment<byte> segment, out Action<int> callback)
        {
            lock (this)
            {
                if (_locked || _count == 0)
                {
                    segment = EmptySegment;
                    callback = null;
                    return false;
                }
                segment = new ArraySegment<byte>(_buffer, _offset, _count);
                _locked = true;
                callback = Sent;
                return true;
            }
        }
        /// <summary>
        /// True while bytes are waiting to be sent or a send is in flight.
        /// </summary>
        public bool Pending
        {
            get
            {
                lock (this)
                {
                    return _locked || _count > 0;
                }
            }
        }
        private void Sent(int count)
        {
            lock (this)
            {
                _sent += (ulong)count;
                ReduceBuffer(count);
                _locked = false;
            }
        }
        /// <summary>
        /// Copies both the backup and the pending bytes, so _offset stays valid in the new array.
        /// </summary>
        private void ExpandBuffer(int length)
        {
            var buffer = new byte[length];
            var count = _offset + _count;
            if (count > 0)
            {
                Buffer.BlockCopy(_buffer, 0, buffer, 0, count);
            }
            _buffer = buffer;
        }
        private void ReduceBuffer(int readed)
        {
            _offset += readed;
            _count -= readed;
            if (_offset > _backupLimit)
            {
                var cutLength = _offset - _backupLimit;
                var count = _count + _offset - cutLength;
                if (count > 0)
                {
                    Buffer.BlockCopy(_buffer, cutLength, _buffer, 0, count);
                }
                _offset = _backupLimit;
            }
            if (_buffer.Length - (_backupLimit + _count) > 2 * _whiteSpace && _buffer.Length > _backupLimit + _defaultSize)
            {
                var size = _backupLimit + (_count == 0 ? _defaultSize : (_buffer.Length - _whiteSpace));
                var buffer = new byte[size];
                Buffer.BlockCopy(_buffer, 0, buffer, 0, size);
                _buffer = buffer;
            }
        }
    }
}
