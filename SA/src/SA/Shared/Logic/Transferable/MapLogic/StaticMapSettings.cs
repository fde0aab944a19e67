/*
 * Serializable map layout settings: an identifier, a quad tree depth, map and chunk sizes along X
 * and Y as unsigned 16-bit values, and X and Y basis values, written in key order 0 through 7.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.MapLogic;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.MapLogic
{
    [MessagePackObject]
    public class StaticMapSettings
    {
        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public ushort QuadTreeDepth { get; set; }

        [Key(2)]
        public ushort XMapDimension { get; set; }

        [Key(3)]
        public ushort YMapDimension { get; set; }

        [Key(4)]
        public ushort XChunkDimension { get; set; }

        [Key(5)]
        public ushort YChunkDimension { get; set; }

        /// <summary>
        /// The basis values are signed, unlike the dimensions, so they range from -32768 to 32767
        /// and may be negative.
        /// </summary>
        [Key(6)]
        public short XBasis { get; set; }

        [Key(7)]
        public short YBasis { get; set; }
    }
}
