/*
 * Serializable fleet unit entry that pairs a unit Id with a count.
 */
#region

using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Flights;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public class UnitInfo : IFleetUnit
    {
        public UnitInfo()
        {
        }

        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public int Count { get; set; }

        public override string ToString()
        {
            // Produces text like "Id: X, Count: 3"; a null Id prints as empty text.
            return string.Format("Id: {0}, Count: {1}", Id, Count);
        }
    }
}
