using System;

namespace Comfort.Transceivers
{
    /// <summary>
    /// Hands bytes on and returns how many of them were taken; 0 means none could be taken now.
    /// </summary>
    public delegate int Transceiver(ref ArraySegment<byte> segment);
}
