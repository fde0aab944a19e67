/*
 * A ClientNpcStation subclass that only passes NpcInfo to the base constructor.
 */
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Client
{
    public class FakeNpcStation : ClientNpcStation
    {
        public FakeNpcStation(NpcInfo npcInfo) : base(npcInfo)
        {
        }
    }
}
