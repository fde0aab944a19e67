/*
 * Tracks a user's quests from start to claimed reward. Initialize binds to the user's local map
 * warnings, loads the claimed ids and starts the running quests. Building and research completions
 * from those warnings are passed on to the change-event container, which quests subscribe to. A
 * quest that finishes calls OnQuestFinished. Claiming removes it from the running list, grants
 * each configured reward and records its id as completed. Calling Initialize again first tears the
 * old state down through UnInitialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// Holds the user's running quests and the ids of the completed ones. Quests are started from
    /// their infos, finish through their own checks, and leave the list when their reward is
    /// claimed.
    /// </summary>
    public class QuestSystem
    {
        /// <summary>
        /// Passed to the inventory as the source of every item this class grants.
        /// </summary>
        private const string RewardSource = "Quest";

        private readonly List<UserQuest> _userQuests = new List<UserQuest>();
        private readonly List<CompletedQuest> _completedQuests = new List<CompletedQuest>();
        private readonly QuestEventsContainer<IQuestChangeEventHandler> _changeEventsContainer =
            new QuestEventsContainer<IQuestChangeEventHandler>();

        public User User { get; private set; }

        public bool Initialized { get; private set; }

        /// <summary>
        /// Running quests, including finished ones whose reward is not claimed yet.
        /// </summary>
        public List<UserQuest> UserQuests => _userQuests;

        public IList<CompletedQuest> CompletedQuests => _completedQuests;

        public QuestEventsContainer<IQuestChangeEventHandler> ChangeEventsContainer => _changeEventsContainer;

        public event Action<BattleReport> AttackReportEvent;
        public event Action<BattleReport> DefendReportEvent;
        public event Action<EspionageReport> SpyReportEvent;

        public event Action<IList<UserQuest>> QuestsStartedEvent;
        public event Action<UserQuest> QuestCompletedEvent;
        public event Action QuestsClaimedEvent;

        public virtual void Initialize(User user, IList<UserQuestInfo> userQuests, IList<CompletedQuest> completedQuests)
        {
            // UnInitialize runs while User still points to the old user, so the handlers are
            // removed from that user's warnings before User is replaced.
            if (Initialized)
            {
                UnInitialize();
            }

            User = user;
            // This must come after User is assigned, because binding reads User.Context.
            BindUserEvents(true);
            _completedQuests.Clear();
            if (completedQuests != null)
            {
                _completedQuests.AddRange(completedQuests);
            }

            // Initialized becomes true before the initial quests start and raise their events.
            Initialized = true;

            if (userQuests != null)
            {
                StartQuests(userQuests);
            }
        }

        /// <summary>
        /// User is left set. Handlers registered on the change-event container are cleared, so they
        /// have to be registered again after a new Initialize.
        /// </summary>
        public virtual void UnInitialize()
        {
            BindUserEvents(false);
            foreach (var quest in _userQuests)
            {
                quest.Stop();
            }

            _userQuests.Clear();
            _completedQuests.Clear();
            _changeEventsContainer.Clear();
            Initialized = false;
        }

        /// <summary>
        /// Builds and starts the given quests; a quest whose goal is already met finishes at once.
        /// </summary>
        public void StartQuests(IEnumerable<UserQuestInfo> questInfos)
        {
            var started = new List<UserQuest>();
            foreach (var info in questInfos)
            {
                // A null info is skipped. So is an id that is already running, which includes a
                // duplicate earlier in the same batch. For example, infos with ids 5, 5 and 7,
                // while 7 is already running, start a single quest 5.
                if (info == null || FindQuest(q => q.Id == info.QuestId.Id) != null)
                {
                    continue;
                }

                var quest = UserQuest.Create(info);
                _userQuests.Add(quest);
                started.Add(quest);
            }

            // All new quests are added to the list before any of them starts. A quest that
            // finishes at once during Start therefore sees the complete list.
            foreach (var quest in started)
            {
                _changeEventsContainer.Invoke(QuestEventType.QuestStarted, new QuestStateChangedEventArgs(User, quest));
                quest.Start(this);
            }

            // Sorting and the started event happen only when something new started. The event gets
            // the quests in input order, not in sorted order.
            if (started.Count > 0)
            {
                Sort();
                QuestsStartedEvent?.Invoke(started);
            }
        }

        public UserQuest FindQuest(Func<UserQuest, bool> predicate)
        {
            // Returns the first match in the current priority order, or null.
            return _userQuests.FirstOrDefault(predicate);
        }

        /// <summary>
        /// Finished quests whose reward is not claimed yet.
        /// </summary>
        public IEnumerable<UserQuest> GetCompletedQuests()
        {
            return _userQuests.Where(q => q.IsComplete);
        }

        public bool IsQuestCompleted(int questId)
        {
            // True for a quest whose reward was claimed, and also for a running quest that is
            // finished but not yet claimed.
            return _completedQuests.Any(q => q.QuestId == questId) || _userQuests.Any(q => q.Id == questId && q.IsComplete);
        }

        /// <summary>
        /// Orders the running quests by their config priority, highest first.
        /// </summary>
        public void Sort()
        {
            // List.Sort is not stable, so quests with equal priority may change their relative
            // order.
            _userQuests.Sort((a, b) => b.Priority.CompareTo(a.Priority));
        }

        /// <summary>
        /// The base's own completions move the quests that wait for them: a building built or
        /// upgraded, a technology researched.
        /// </summary>
        private void BindUserEvents(bool bind)
        {
            // When the user, its context or its warnings are null, no handlers are bound or
            // removed.
            var warnings = User?.Context?.LocalMapWarnings;
            if (warnings == null)
            {
                return;
            }

            // Handlers are always removed first, so binding twice does not subscribe them twice.
            warnings.BuildingCompletedEvent -= OnBuildingDone;
            warnings.BuildingUpgradedEvent -= OnBuildingDone;
            warnings.ResearchCompleteEvent -= OnResearchDone;
            if (bind)
            {
                warnings.BuildingCompletedEvent += OnBuildingDone;
                warnings.BuildingUpgradedEvent += OnBuildingDone;
                warnings.ResearchCompleteEvent += OnResearchDone;
            }
        }

        private void OnBuildingDone(User user, UserPlanetLogic.UserPlanet planet, UserPlanetLogic.Buildings.Construction construction)
        {
            // The construction's id is passed as a separate argument alongside the event args, as
            // well as inside them.
            _changeEventsContainer.Invoke(QuestEventType.BuildingBuiltOrUpgraded,
                new EntityEventArgs(user, construction.Id, construction.Level), construction.Id);
        }

        private void OnResearchDone(User user, Technologies.Research research)
        {
            _changeEventsContainer.Invoke(QuestEventType.TechnologyResearched,
                new EntityEventArgs(user, research.Params.Id, research.Params.Level), research.Params.Id);
        }

        internal void OnQuestFinished(UserQuest quest)
        {
            // The change-event container hears of the finish before the public
            // QuestCompletedEvent.
            _changeEventsContainer.Invoke(QuestEventType.QuestCompleted, new QuestStateChangedEventArgs(User, quest));
            QuestCompletedEvent?.Invoke(quest);
        }

        internal bool ClaimReward(UserQuest quest)
        {
            // Remove fails when the quest is not in the running list, for example because it was
            // already claimed. So a quest instance grants its rewards at most once.
            if (!_userQuests.Remove(quest))
            {
                return false;
            }

            if (quest.QuestConfig?.Reward != null)
            {
                foreach (var reward in quest.QuestConfig.Reward)
                {
                    GiveReward(reward);
                }
            }

            // The completion record is added only when the id is not recorded yet, so claiming the
            // same quest id again adds no second entry.
            if (_completedQuests.All(q => q.QuestId != quest.Id))
            {
                _completedQuests.Add(new CompletedQuest(quest.Id, SharedTime.Instance.Now));
            }

            _changeEventsContainer.Invoke(QuestEventType.QuestRewardClaimed, new QuestStateChangedEventArgs(User, quest));
            QuestsClaimedEvent?.Invoke();
            return true;
        }

        private void GiveReward(UserQuestRewardInfo reward)
        {
            // A null reward, or one with a quantity of zero or less, grants nothing. Reward types
            // not listed in the switch are ignored without any message.
            if (reward == null || reward.Quantity <= 0)
            {
                return;
            }

            switch (reward)
            {
                case ItemUserQuestReward item:
                    User.Inventory.AddItem(item.TargetId, item.Quantity, RewardSource);
                    break;
                case PremiumUserQuestReward premium:
                    User.PremiumModule.AddForFree(premium.Quantity);
                    break;
                case CustomResourcePackUserQuestReward resourcePack:
                    // A resource pack is added as one custom item that carries the whole quantity.
                    // A quantity of 3 gives one item with quantity 3, not three items.
                    User.Inventory.AddCustomItem(new CustomResourcePackItem(resourcePack.Type, resourcePack.Quantity), 1, RewardSource);
                    break;
                case CustomShipPackUserQuestReward shipPack:
                    // The cast to uint cannot wrap, because quantities of zero or less were
                    // returned from above.
                    User.Inventory.AddCustomItem(new CustomShipPackItem(shipPack.ShipId, (uint) shipPack.Quantity), 1, RewardSource);
                    break;
            }
        }
    }
}
