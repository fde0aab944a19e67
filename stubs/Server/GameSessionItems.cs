// Stand-in for the game's servers: the game session's quests, tutorial, rewards and promos. The quests and
// the tutorial sequence that the stand-in gives a user are its own settings, in
// stubs/Server/Data/Quests.json and Tutorial.json; the promos come from PromoParams, the same file
// the client loads, the triggerable rewards from GameParams. The quests run on the stand-in's copy of the user through the shared quest
// system, so a quest completes there as it does on the client; a promo purchase is checked
// against the user's promos, and then answered as not paid (the stand-in checks no store receipt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Notices;
using SA.Shared.Protocol;
using ResultErrorCode = SA.Shared.Logic.Commands.Results.ErrorCode;
using GameToClientProtocol = SA.Shared.Protocol.GameToClientProtocol;

namespace StandInServer
{
    public sealed partial class Host
    {
        public string Root => _root;
    }

    public sealed partial class GameSession
    {
        private Action<UserQuest> _questCompleted;

        private string DataFile(string name) => Path.Combine(_host.Root, "stubs", "Server", "Data", name);

        partial void AddItemHandlers()
        {
            _connection.ClosedEvent += args => WatchQuests(null);
        }

        /// <summary>
        /// Once the client is ready: the quests it has not had yet, the tutorial while it is not
        /// passed, and its promos.
        /// </summary>
        partial void OnUserReady()
        {
            var user = CurrentUser();
            if (user == null)
                return;
            WatchQuests(user);
            GiveQuests(user);
            SendTutorial(user);
            GivePromos(user);
            GrantRewards(user);
            _account.Save();
        }

        partial void TickItems()
        {
            var user = _account?.GetUser(_world);
            if (user != null)
                GrantRewards(user);
        }

        /// <summary>
        /// Each triggerable reward of GameParams whose prerequisites the user's base meets goes to
        /// the user once, through the shared notice handler, and the client hears of it.
        /// </summary>
        private void GrantRewards(User user)
        {
            var rewards = GameParams.Instance.TriggerableRewards;
            if (rewards == null || user.Planets.Planet == null)
                return;
            foreach (var reward in rewards)
            {
                if (user.Inventory.UniqueRewards != null && user.Inventory.UniqueRewards.Contains(reward.RewardId))
                    continue;
                if (reward.Prerequisites != null && !reward.Prerequisites.All(p =>
                        p is BuildingRewardPrerequisite building && user.Planets.Planet.BuildingsModule.GetBuildingLevel(building.Id) >= building.Level))
                    continue;
                var notice = new TriggerableRewardReceivedNotice { RewardId = reward.RewardId };
                new TriggerableRewardNoticeHandler(user).Apply(notice);
                PushNotice(notice);
                Log.Write("game", "reward " + reward.RewardId + " given to user " + _account.Id);
            }
        }

        /// <summary>
        /// A quest that completes on the stand-in's copy of the user is confirmed to the client.
        /// </summary>
        private void WatchQuests(User user)
        {
            if (_questCompleted != null)
                _account?.GetUser(_world)?.Quests.QuestCompletedEvent -= _questCompleted;
            _questCompleted = null;
            if (user == null)
                return;
            _questCompleted = quest =>
            {
                _communicator.Get<Protocol.SendQuestCompleted>()?.Invoke(new GameToClientProtocol.SendQuestCompleted { QuestId = quest.Id }.MessagePackSerialize());
                Log.Write("game", "quest " + quest + " of user " + _account.Id + " completed");
            };
            user.Quests.QuestCompletedEvent += _questCompleted;
        }

        private void GiveQuests(User user)
        {
            var file = DataFile("Quests.json");
            if (!File.Exists(file))
                return;
            var quests = SharedJson.Deserialize<List<UserQuestInfo>>(File.ReadAllText(file))
                .Where(q => user.Quests.FindQuest(u => u.Id == q.QuestId.Id) == null && !user.Quests.IsQuestCompleted(q.QuestId.Id))
                .ToList();
            if (quests.Count == 0)
                return;
            // The client starts its own copies; the progress that the stand-in's start gives them
            // goes out with them.
            user.Quests.StartQuests(quests);
            var containers = quests.Select(q => new UserQuestContainer
            {
                UserQuest = user.Quests.FindQuest(u => u.Id == q.QuestId.Id)?.ToInfo() ?? q,
                Dependencies = new List<SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>(),
            }).ToList();
            _communicator.Get<Protocol.SendQuestsCommand>()?.Invoke(new GameToClientProtocol.SendQuestsCommand { UserQuestContainers = containers }.MessagePackSerialize());
            Log.Write("game", "quests given to user " + _account.Id + ": " + string.Join(", ", quests.Select(q => q.QuestId.StringId)));
        }

        /// <summary>
        /// A user who has not passed the tutorial gets its sequence, at the step it has reached.
        /// </summary>
        private void SendTutorial(User user)
        {
            var file = DataFile("Tutorial.json");
            if (user.PassedTutorial || !File.Exists(file))
                return;
            var sequence = SharedJson.Deserialize<TutorialSequence>(File.ReadAllText(file));
            if (user.TutorialSystem.CompletedSequenceIDs != null && user.TutorialSystem.CompletedSequenceIDs.Contains(sequence.ID))
                return;
            var bookmark = user.TutorialSystem.TutorialBookmark != null && user.TutorialSystem.TutorialBookmark.SequenceID == sequence.ID
                ? user.TutorialSystem.TutorialBookmark
                : new TutorialBookmark(sequence.ID, 0, sequence.Version);
            user.TutorialSystem.SetSequence(sequence, bookmark);
            _communicator.Get<Protocol.SetTutorialCommand>()?.Invoke(new GameToClientProtocol.SetTutorialCommand { Sequence = sequence, Bookmark = bookmark }.MessagePackSerialize());
            Log.Write("game", "tutorial " + sequence + " sent to user " + _account.Id + " at step " + bookmark.StepIndex);
        }

        /// <summary>
        /// A new user gets PromoParams' start promos, each once; the client hears of every promo
        /// that still runs.
        /// </summary>
        private void GivePromos(User user)
        {
            var promos = PromoParams.Instance;
            if (promos?.Promos == null)
                return;
            var now = SharedTime.Instance.Now;
            foreach (var param in promos.Promos.Values)
            {
                if (user.PromoModule.Count >= promos.StartPromoCount)
                    break;
                if (user.PromoModule.PromoGivenDate(param.PromoItemId) != null || user.PromoModule.IsBought(param.PromoItemId))
                    continue;
                user.PromoModule.AddPromo(new UserPromoFullInfo
                {
                    PromoItemId = param.PromoItemId,
                    IncludedItems = param.IncludedItems,
                    LastShownDate = now.Ticks,
                    ShowDelay = param.ShowDelay,
                    ScopeIds = param.ScopeIds,
                    PromoDurationS = param.PromoDurationS,
                    BannerPath = param.BannerPath,
                    CharacterPicturePath = param.CharacterPicturePath,
                    Credits = param.Credits,
                    BonusCredits = param.BonusCredits,
                    Profit = param.Profit,
                    MccLevel = param.MccLevel,
                });
                Log.Write("game", "promo " + param.PromoItemId + " given to user " + _account.Id);
            }
            var running = user.PromoModule.ActualizedPromos.Select(p => p.ToFullInfo()).ToArray();
            if (running.Length > 0)
                PushNotice(new PromosUpdatedNotice { ToAdd = running });
        }

        /// <summary>
        /// The purchase must name a promo that the user holds and has not bought; the stand-in
        /// checks no store receipt, so even then it is answered as not paid.
        /// </summary>
        private VoidResult CheckPromoPurchase(ClientToGameProtocol.BuyPromo request) => CheckPromoPurchase(CurrentUser(), request);

        public static VoidResult CheckPromoPurchase(User user, ClientToGameProtocol.BuyPromo request)
        {
            if (user == null)
                return VoidResult.CreateFailed(ResultErrorCode.None, "Not verified");
            if (!user.PromoModule.Contains(request.PromoId) || user.PromoModule.IsBought(request.PromoId))
                return VoidResult.CreateFailed(ResultErrorCode.PromoNotFound, "No promo " + request.PromoId + " to buy");
            return VoidResult.CreateFailed(ResultErrorCode.PromoPurchaseFailed, "unpaid");
        }
    }
}
