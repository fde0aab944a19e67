/*
 * One layer of a corporation flag, made of two byte offsets and its own SharedColor, stored under
 * MessagePack keys 0 to 2.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public struct SharedCorporationSprite
    {
        /// <summary>
        /// The color is a struct, so each sprite keeps its own copy.
        /// </summary>
        public SharedCorporationSprite(byte offsetX, byte offsetY, SharedColor color)
        {
            OffsetX = offsetX;
            OffsetY = offsetY;
            Color = color;
        }

        [Key(0)]
        public byte OffsetX { get; set; }

        [Key(1)]
        public byte OffsetY { get; set; }

        [Key(2)]
        public SharedColor Color { get; set; }
    }
}
