#region

using MessagePack;
using JALMENIA.Shared.Logic.Storable.Planet;

#endregion

namespace JALMENIA.Shared.Logic.Storable.UserLogic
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
