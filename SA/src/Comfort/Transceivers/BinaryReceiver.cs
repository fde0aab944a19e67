using System;
using System.IO;

namespace Comfort.Transceivers
{
    /// <summary>
    /// Gives whole messages to a parser as a BinaryReader over their bytes.
    /// </summary>
    public sealed class BinaryReceiver
    {
        private readonly Action<BinaryReader> _parser;

        public BinaryReceiver(Action<BinaryReader> parser)
        {
            _parser = parser;
        }

        public void Receive(byte[] buffer, int offset, int count)
        {
            using (var reader = new BinaryReader(new MemoryStream(buffer, offset, count, false)))
                _parser(reader);
        }
    }
}
