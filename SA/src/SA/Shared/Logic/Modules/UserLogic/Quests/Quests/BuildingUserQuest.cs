/*
 * Quest finished when building TargetId reaches Level. It is checked once at the start against the
 * current planet, and after that on each BuildingBuiltOrUpgraded event subscribed for that id.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class BuildingUserQuest : UserQuest, IQuestChangeEventHandler
    {
        public BuildingUserQuest(UserQuestInfo questContainer) : base(questContainer)
        {
            var actionParams = (IdLvlActionParams)questContainer.QuestConfig.ActionParams;

            TargetId = actionParams.TargetId;
            Level = actionParams.Level;
        }

        public string TargetId { get; private set; }

        public int Level { get; private set; }

        public override void Bind()
        {
            QuestSystem.ChangeEventsContainer.Subscribe(QuestEventType.BuildingBuiltOrUpgraded, this, TargetId);
        }

        public override void Unbind()
        {
            QuestSystem.ChangeEventsContainer.Unsubscribe(QuestEventType.BuildingBuiltOrUpgraded, this, TargetId);
        }

        public override bool FirstCheck(User user)
        {
            // Without a current planet, the quest is not yet done.
            return user.Planets.Planet != null && Level <= user.Planets.Planet.BuildingsModule.GetBuildingLevel(TargetId);
        }

        public void Check(QuestUserEventArgs e)
        {
            // Events arrive only for this TargetId, so only the level is compared. With Level 3,
            // an event at level 2 does nothing, and one at level 3 calls Finish.
            var args = (EntityEventArgs) e;

            if (Level <= args.EntityLevel)
            {
                Finish();
            }
        }
    }
}
