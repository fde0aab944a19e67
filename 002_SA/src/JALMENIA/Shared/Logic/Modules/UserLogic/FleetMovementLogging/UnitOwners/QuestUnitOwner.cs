using JALMENIA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace JALMENIA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    /// <summary>
    /// Owner for units granted or taken by a specific quest.
    /// </summary>
    public sealed class QuestUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public int QuestId { get; set; }
    }
}
