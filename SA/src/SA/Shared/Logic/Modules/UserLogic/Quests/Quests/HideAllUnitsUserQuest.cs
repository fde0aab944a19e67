/*
 * Quest that counts hide-all actions in the bunker: each BunkerHideAllEvent raised while bound
 * adds one to progress. FirstCheck returns false, so earlier actions are not counted.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class HideAllUnitsUserQuest : UserQuest
    {
        public HideAllUnitsUserQuest(UserQuestInfo questContainer) : base(questContainer)
        {
            var actionParams = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = actionParams.Quantity;
        }

        public int Quantity { get; private set; }

        public override void Bind()
        {
            QuestSystem.User.Context.LocalMapWarnings.BunkerHideAllEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.LocalMapWarnings.BunkerHideAllEvent -= Check;
        }

        public override bool FirstCheck(User user)
        {
            return false;
        }

        private void Check(User user)
        {
            // The user argument is not read; every event counts as one step, however many units
            // were hidden.
            Progress.Add(1); // just add 1

            if (IsComplete)
            {
                Finish();
            }
        }
    }
}
