/*
 * Subscribes to no events, since Bind and Unbind are empty. Its only completion path in this class
 * is FirstCheck, which returns the user's PassedTutorial flag.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Quests
{
    public class TutorialFakePirateAttackUserQuest : UserQuest
    {
        public TutorialFakePirateAttackUserQuest( UserQuestInfo questContainer )
            : base( questContainer )
        {
            // The cast throws InvalidCastException for any other action-params type.
            QntActionParams config = (QntActionParams)questContainer.QuestConfig.ActionParams;

            Quantity = config.Quantity;
        }

        #region Propetries

        public int Quantity { get; private set; }

        #endregion

        #region Methods

        public override void Bind()
        {
        }

        public override void Unbind()
        {
        }

        #endregion

        #region Overrided methods

        public override bool FirstCheck( User user )
        {
            return user.PassedTutorial;
        }

        #endregion
    }
}
