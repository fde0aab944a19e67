/*
 * A corporation's flag as a base color plus foreground and background sprite layers, stored by
 * MessagePack under keys 0 to 2.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public struct CorporationFlag
    {
        /// <summary>
        /// As a struct, the flag and its nested color and sprite values are copied whole on every
        /// assignment.
        /// </summary>
        public CorporationFlag(SharedColor color, SharedCorporationSprite foreground, SharedCorporationSprite background)
        {
            Color = color;
            Foreground = foreground;
            Background = background;
        }

        [Key(0)]
        public SharedColor Color { get; set; }

        [Key(1)]
        public SharedCorporationSprite Foreground { get; set; }

        [Key(2)]
        public SharedCorporationSprite Background { get; set; }
    }
}
