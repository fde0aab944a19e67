/*
 * Creation request with the same eight keyed fields as the edit model; it adds nothing of its own.
 */
using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    [MessagePackObject(false)]
    public sealed class CorporationCreationModel : CorporationEditModel
    {
        public CorporationCreationModel()
        {
        }
    }
}
