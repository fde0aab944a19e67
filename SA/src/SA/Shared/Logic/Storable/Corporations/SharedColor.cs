/*
 * An RGBA color held as four bytes, each 0 to 255, and stored by MessagePack under keys 0 to 3.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public struct SharedColor
    {
        /// <summary>
        /// Alpha defaults to 255, so a call with only r, g and b gives a fully opaque color.
        /// </summary>
        public SharedColor(byte r, byte g, byte b, byte a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        [Key(0)]
        public byte R { get; set; }

        [Key(1)]
        public byte G { get; set; }

        [Key(2)]
        public byte B { get; set; }

        [Key(3)]
        public byte A { get; set; }
    }
}
