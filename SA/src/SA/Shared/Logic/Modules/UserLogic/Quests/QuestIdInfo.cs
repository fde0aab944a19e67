using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    [MessagePackObject(false)]
    public sealed class QuestIdInfo
    {
        /// <summary>
        /// Id of quest
        /// </summary>
        [Key(0)]
        public int Id { get; set; }

        /// <summary>
        /// String Id of quest
        /// </summary>
        [Key(1)]
        public string StringId { get; set; }

        /// <summary>
        /// Part of the serialised layout at key 2, like Id and StringId.
        /// </summary>
        [Key(2)]
        public QuestActionType ActionType { get; set; }
    }
}
