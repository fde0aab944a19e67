/*
 * Matches quest completions recorded locally on the client against the server's confirmations,
 * keyed by quest id. The base class tracks both sides and calls these hooks. This class only logs
 * each step with the current counts and passes confirmed ids on to the callback.
 */
namespace Client.Base.Validation
{
    using System;
    using SA.Shared.Logic.Modules.UserLogic.Quests;

    /// <summary>
    /// Matches quests completed locally with the server's confirmation; each match is reported
    /// with the quest id to the callback given at construction.
    /// </summary>
    public class QuestCompletionValidator : EventValidatorBase<int, UserQuest>
    {
        private readonly Action<int> _onValidated;

        /// <summary>
        /// onValidated may be null, and then confirmations are only logged.
        /// </summary>
        public QuestCompletionValidator(Action<int> onValidated)
        {
            _onValidated = onValidated;
        }

        /// <summary>
        /// Runs once a local completion and a server confirmation for the same id meet. The log
        /// shows both counts after the match.
        /// </summary>
        protected override void OnConfirmed(int id, UserQuest quest)
        {
            uLogger.Log(string.Format("Quest completion confirmed for {0}, confirmed: {1}, unconfirmed: {2}",
                quest, ConfirmedCount.ToString(), UnConfirmedCount.ToString()), logSystem: uLogSystem.Logic);
            if (_onValidated != null)
            {
                _onValidated(id);
            }
        }

        /// <summary>
        /// Called when a server confirmation arrives with no matching local completion yet, so it
        /// only logs and does not notify.
        /// </summary>
        protected override void OnConfirmedAdded(int id)
        {
            uLogger.Log(string.Format("Added confirmed quest completion for {0}, confirmed: {1}",
                id.ToString(), ConfirmedCount.ToString()), logSystem: uLogSystem.Logic);
        }

        /// <summary>
        /// Called when a local completion is waiting for its confirmation, so it only logs and does
        /// not notify.
        /// </summary>
        protected override void OnUnconfirmedAdded(int id, UserQuest quest)
        {
            uLogger.Log(string.Format("Added unconfirmed quest completion for {0}, unconfirmed: {1}",
                quest, UnConfirmedCount.ToString()), logSystem: uLogSystem.Logic);
        }
    }
}
