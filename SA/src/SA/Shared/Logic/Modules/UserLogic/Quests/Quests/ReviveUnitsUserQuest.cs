/*
 * Counts units restored in the repair workshop. When the local map warnings report a completed
 * revive, Check adds the total Count of the units in that repair to progress. Bind and Unbind
 * attach and detach the handler as a pair.
 */
using System.Linq;

using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class ReviveUnitsUserQuest : UserQuest
    {
        public ReviveUnitsUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            // The cast throws InvalidCastException for any other action-params type.
            QntActionParams config = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = config.Quantity;
        }

        #region Description

        /// <summary>
        /// Восстановить юниты в ремонтной мастерской отряда(ов) гарнизона
        /// </summary>
        // зашиты config-а {0} - Quantity

        #endregion

        #region Properties

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
            QuestSystem.User.Context.LocalMapWarnings.TWCRepairWorkshopReviveCompleteEvent += Check;
        }

        public override void Unbind()
        {
            QuestSystem.User.Context.LocalMapWarnings.TWCRepairWorkshopReviveCompleteEvent -= Check;
        }

        public override bool FirstCheck( User user )
        {
            return false;
        }

        private void Check( User user, UnitRepair unitRepair )
        {
            // Count is summed across every entry, so groups of 4 and 6 add 10. An empty list adds
            // 0, and the completion check still runs.
            var unitsToRevive = unitRepair.UnitsToRepair;

            Progress.Add( unitsToRevive.Sum( u => u.Count ) );

            if ( IsComplete )
                Finish();
        }

        #endregion
    }
}
