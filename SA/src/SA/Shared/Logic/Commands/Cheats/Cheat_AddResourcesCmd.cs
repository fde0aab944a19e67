/*
 * Debug command that adds the given Resources to the user's planet once the base cheat execution
 * succeeds.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_AddResourcesCmd : Cheat_EntityBaseCmd
    {
        public Cheat_AddResourcesCmd() { }

        /// <summary>
        /// Serialised under key 0; the whole Resources value is passed to the planet in one call.
        /// </summary>
        [Key(0)]
        public Resources Resources { get; set; }

        #region Overrides of Cheat_EntityBaseCmd

        public override VoidResult Execute(User user)
        {
            var result = base.Execute(user);
            if (result.ErrorCode != ErrorCode.None)
                return result;

            UserPlanet userPlanetLogic = user.Planets.Planet;
            // The Cheat reason is passed to AddResources together with the amounts.
            userPlanetLogic.AddResources(Resources, Modules.World.GalaxyLogic.AddResourcesReason.Cheat);
            return VoidResult.CreateSuccess(null);
        }

        #endregion
    }
}
