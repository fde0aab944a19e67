using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using SA.Shared.Logic.Storable.Quests;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// A running quest. The subclass for each QuestActionType binds to the events that move it on
    /// and calls Finish when its goal is met; the quest system then marks it complete, and the
    /// reward is taken with GetReward.
    /// </summary>
    public abstract class UserQuest
    {
        private readonly UserQuestInfo _info;

        protected UserQuest(UserQuestInfo questContainer)
        {
            if (questContainer == null)
            {
                throw new ArgumentNullException(nameof(questContainer));
            }

            _info = questContainer;
            if (_info.Progress == null)
            {
                // A quest without stored progress counts one step: Finish completes it.
                _info.Progress = new UserQuestProgressInfo {AmountTotal = 1};
            }

            Progress = new UserQuestProgress(_info.Progress);
        }

        /// <summary>
        /// Raised once when the quest finishes.
        /// </summary>
        public event Action<UserQuest> OnFinish;

        /// <summary>
        /// Raised after the reward of the quest has been given.
        /// </summary>
        public event Action<UserQuest> OnRewarded;

        public QuestSystem QuestSystem { get; private set; }

        public QuestIdInfo QuestId => _info.QuestId;

        public int Id => QuestId.Id;

        public string StringId => QuestId.StringId;

        public QuestActionType Type => QuestId.ActionType;

        public QuestConfigInfo QuestConfig => _info.QuestConfig;

        public int Priority => QuestConfig.Priority;

        public List<UserQuestRewardInfo> Reward => QuestConfig?.Reward;

        public TutorialType TutorialType => QuestConfig?.TutorialType ?? TutorialType.None;

        public UserQuestProgress Progress { get; }

        public bool IsComplete => Progress.IsComplete;

        public bool IsBound { get; private set; }

        public abstract void Bind();

        public abstract void Unbind();

        /// <summary>
        /// Checks the user's current state when the quest starts; true means the goal is already
        /// met.
        /// </summary>
        public abstract bool FirstCheck(User user);

        /// <summary>
        /// Attaches the quest to its system and, unless the goal is already met, to its events.
        /// </summary>
        public void Start(QuestSystem questSystem)
        {
            QuestSystem = questSystem;

            if (IsComplete || FirstCheck(questSystem.User))
            {
                Finish();
                return;
            }

            Bind();
            IsBound = true;
        }

        /// <summary>
        /// Detaches the quest from its events without completing it.
        /// </summary>
        public void Stop()
        {
            if (IsBound)
            {
                Unbind();
                IsBound = false;
            }
        }

        public void Finish()
        {
            Stop();

            if (!Progress.IsComplete)
            {
                Progress.Complete();
            }

            QuestSystem?.OnQuestFinished(this);
            OnFinish?.Invoke(this);
        }

        /// <summary>
        /// Gives the rewards of a complete quest and removes it from the running quests.
        /// </summary>
        public bool GetReward()
        {
            if (!IsComplete || QuestSystem == null)
            {
                return false;
            }

            if (!QuestSystem.ClaimReward(this))
            {
                return false;
            }

            OnRewarded?.Invoke(this);
            return true;
        }

        public UserQuestInfo ToInfo()
        {
            return new UserQuestInfo
            {
                QuestId = QuestId,
                QuestConfig = QuestConfig,
                Progress = Progress.ToInfo()
            };
        }

        public override string ToString()
        {
            return QuestId == null ? GetType().Name : QuestId.Id + ":" + QuestId.StringId + " (" + Type + ", " + Progress + ")";
        }

        /// <summary>
        /// Builds the quest class for the action type of the quest id.
        /// </summary>
        public static UserQuest Create(UserQuestInfo info)
        {
            switch (info.QuestId.ActionType)
            {
                case QuestActionType.Build: return new BuildingUserQuest(info);
                case QuestActionType.Research: return new TechnologyUserQuest(info);
                case QuestActionType.Produce: return new ProduceUserQuest(info);
                case QuestActionType.HideUnits: return new HideUnitsUserQuest(info);
                case QuestActionType.ReviveUnits: return new ReviveUnitsUserQuest(info);
                case QuestActionType.KillUnit: return new KillUnitUserQuest(info);
                case QuestActionType.Kill: return new KillUserQuest(info);
                case QuestActionType.Attack: return new AttackUserQuest(info);
                case QuestActionType.Rob: return new RobUserQuest(info);
                case QuestActionType.Spy: return new SpyUserQuest(info);
                case QuestActionType.JoinOrCreateCorporation: return new JoinOrCreateCorporationUserQuest(info);
                case QuestActionType.SendFinancialAssistance: return new SendFinancialAssistanceUserQuest(info);
                case QuestActionType.GatherDebris: return new GatherDebrisUserQuest(info);
                case QuestActionType.TutorialFakePirateAttack: return new TutorialFakePirateAttackUserQuest(info);
                case QuestActionType.StartProduction: return new StartProductionUserQuest(info);
                case QuestActionType.RecallAllUnits: return new RecallAllUnitsUserQuest(info);
                case QuestActionType.HideAllUnits: return new HideAllUnitsUserQuest(info);
                case QuestActionType.VisitFaceBookGroup: return new VisitFaceBookGroupUserQuest(info);
                default:
                    throw new ArgumentOutOfRangeException(nameof(info), info.QuestId.ActionType, "No quest class for this action type");
            }
        }
    }
}
