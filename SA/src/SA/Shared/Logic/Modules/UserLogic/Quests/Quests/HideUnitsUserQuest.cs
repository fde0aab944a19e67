/*
 * Quest met when the current planet's bunker holds at least Quantity units. FirstCheck compares
 * the count directly, and while the quest is bound, each BunkerUpdateEvent sets progress to the
 * current count.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class HideUnitsUserQuest : UserQuest
    {
        public HideUnitsUserQuest(UserQuestInfo questContainer) : base(questContainer)
        {
            var actionParams = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = actionParams.Quantity;
        }

        public int Quantity { get; private set; }

        public override void Bind()
        {
            QuestSystem.User.Context.LocalMapWarnings.BunkerUpdateEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.LocalMapWarnings.BunkerUpdateEvent -= Check;
        }

        public override bool FirstCheck(User user)
        {
            // No bunker or no current planet counts as 0 units, as in
            // BuildingUserQuest.
            int totalUnits = user.Planets.Planet != null && user.Planets.Planet.BunkerBuilding != null
                ? user.Planets.Planet.BunkerBuilding.Fleet.UnitsCount
                : 0;

            // With Quantity 5, a bunker that already holds 5 or more units completes at once.
            return totalUnits >= Quantity;
        }

        private void Check(User user)
        {
            int totalUnits = user.Planets.Planet.BunkerBuilding != null
                ? user.Planets.Planet.BunkerBuilding.Fleet.UnitsCount
                : 0;

            // Set, not Add: progress tracks the present unit count, so it can drop when units
            // leave the bunker. An update of 3 followed by one of 2 leaves progress at 2.
            Progress.Set(totalUnits);

            if (IsComplete)
            {
                Finish();
            }
        }
    }
}
