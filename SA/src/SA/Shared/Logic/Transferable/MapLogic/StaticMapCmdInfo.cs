/*
 * Plain holder pairing an array of integer hashes with a single solar hash value, carrying no
 * MessagePack attributes.
 */
using MessagePack;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.MapLogic
{
    public class StaticMapCmdInfo
    {
        public StaticMapCmdInfo()
        {
        }

        public int[] Hashes { get; set; }
        public int SolarHash { get; set; }
    }
}
