using JALMENIA.Shared.Logic.Transferable.GalaxyLogic;

namespace JALMENIA.Shared.Client
{
    /// <summary>
    /// Adds nothing to ClientNpcStation.
    /// </summary>
    public class FakeNpcStation : ClientNpcStation
    {
        public FakeNpcStation(NpcInfo npcInfo) : base(npcInfo)
        {
        }
    }
}
