// Stand-in for the game's servers: the shared protocol's MessagePack resolvers, set up as the
// client does at start (StartSceneManager), so both sides read and write the same formats.
namespace StandInServer
{
    public sealed partial class Host
    {
        partial void InitProtocol()
        {
            SA.Shared.SharedProtocol.Init();
        }
    }
}
