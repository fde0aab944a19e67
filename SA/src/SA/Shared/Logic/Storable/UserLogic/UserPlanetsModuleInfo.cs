#region

using MessagePack;
using SA.Shared.Logic.Storable.Planet;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Planets module serialized entity
    /// </summary>
    [MessagePackObject]
    public sealed class UserPlanetsModuleInfo
    {
        /// <summary>
        /// Planet is null until assigned.
        /// </summary>
        public UserPlanetsModuleInfo()
        {
        }

        /// <summary>
        /// User planet info
        /// </summary>
        [Key(0)]
        public UserPlanetInfo Planet { get; set; }
    }
}
