/*
 * Manages quests on the client along two flows. Incoming quests are queued with their
 * dependencies, and a coroutine started through HelperBehaviour retries the start every 2 seconds
 * until every dependency is complete. After 20 retries it reports a desync and forces a resync.
 * Local quest completions are held as unconfirmed in a QuestCompletionValidator until the server
 * confirms them. If no confirmation arrives within 10 seconds, the client asks the server
 * directly, up to 3 times, and then falls back to a forced resync. GetQuestsGroups hides rewards
 * for unconfirmed completions, so only server-confirmed rewards are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Base.Validation;
using Core.ErrorHandling;
using JetBrains.Annotations;
using SA.Common;
using SA.Shared.Logic;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Transferable.Quests.Abstract;
using UnityEngine;

namespace Client.Wrappers
{
	/// <summary>
	/// Client-side quest management logic
	/// </summary>
	public sealed class ClientLocalQuests : ClientBase
	{
		private readonly List<ClientUserQuestContainer> _newQuestsToStart;
		private readonly QuestCompletionValidator _completionValidator;

		private Coroutine _tryStartQuestsCoroutine;

		private const int ConfirmationRetryCount = 3;
		private const int ReTryStartQuestsDelayS = 2;
		private const int ReTryStartQuestsCount = 20;
		private static readonly TimeSpan ConfirmationTimeout = TimeSpan.FromSeconds(10 /* s */);

		public event Action<int> QuestCompletionValidated;


		public ClientLocalQuests()
		{
			_newQuestsToStart = new List<ClientUserQuestContainer>();
			// The validator reports each validated quest through OnCompletionValidated, which
			// raises QuestCompletionValidated.
			_completionValidator = new QuestCompletionValidator(OnCompletionValidated);
		}


		private static ClientQuestSystem QuestSystem
		{
			get { return GameClient.Instance.QuestSystem; }
		}


		public override void Init(SA.Shared.Logic.Modules.UserLogic.User user, bool newRegistration)
		{
			// Subscribes through the parameter, since User is not assigned until base.Init runs.
			user.Quests.QuestCompletedEvent += OnQuestCompletedLocal;
			base.Init(user, newRegistration);
		}

		public override void Uninit()
		{
			User.Quests.QuestCompletedEvent -= OnQuestCompletedLocal;
			_newQuestsToStart.Clear();
			base.Uninit();
		}


		/// <summary>
		/// Splits user quests into two groups: completed quests and quests in progress
		/// and also specifies if there are any completed quests, any recommended quests and any quests in progress
		/// </summary>
		public void GetQuestsGroups(List<UserQuest> quests,
				List<UserQuest> completedQuests, List<UserQuest> inProgressQuests,
				ref bool hasCompletedQuests, ref bool hasQuestsInProgress, ref bool hasRecommendedQuest, bool limitQuests = true)
		{
			// The cap on listed in-progress quests reuses ReTryStartQuestsCount, which is 20.
			int maxAvailableQuests = ReTryStartQuestsCount;
			int probabilityQuestAmount = 0;

			// With limiting on, quests are sorted by priority, highest first, so the cap drops the
			// lowest-priority ones. Without it, the caller's list order is kept.
			List<UserQuest> availableQuests =  limitQuests ?
				quests.OrderByDescending(x => x.Priority).ToList() : quests;

			for (int i = 0; i < availableQuests.Count; i++)
			{
				UserQuest quest = availableQuests[i];
				if (quest.Progress.IsComplete)
				{
					if (_completionValidator.IsUnconfirmed(quest.Id))
					{
						uLogger.Log("Not showing reward for unconfirmed quest " + quest.Id + ":" + quest.StringId + " completion",
							    logSystem: uLogSystem.Logic);
					}
					else
					{
						hasCompletedQuests = true;
						completedQuests.Add(quest);
					}
				}
				else
				{
					// The first in-progress quest sets hasRecommendedQuest and later ones set
					// hasQuestsInProgress. Past index 20, once both flags are set, a quest is
					// skipped unless it is a PickLottery while fewer than 5 have been added. For
					// example, at index 25 a regular quest is skipped, and a lottery quest with 3
					// already counted is added. The flags are ref, so values passed in as true
					// take effect from the start.
					if (limitQuests && i >= maxAvailableQuests && hasRecommendedQuest && hasQuestsInProgress
						&& (quest.Type != QuestActionType.PickLottery || probabilityQuestAmount >= 5))
						continue;

					if (hasRecommendedQuest)
						hasQuestsInProgress = true;

					hasRecommendedQuest = true;
					inProgressQuests.Add(quest);
					if(quest.Type == QuestActionType.PickLottery)
						probabilityQuestAmount++;
				}
			}
		}

		public void AddQuests(IList<UserQuestContainer> userQuestContainers)
		{
			uLogger.Log("Received " + userQuestContainers.Count + " new quests", logSystem: uLogSystem.Logic);

			_newQuestsToStart.AddRange(userQuestContainers.Select(qc => new ClientUserQuestContainer(qc.UserQuest,
					qc.Dependencies.SelectAsArray(QuestDependency.Create))));

			if (_tryStartQuestsCoroutine == null)
				_tryStartQuestsCoroutine = GameClient.Instance.HelperBehaviour.StartCoroutine(TryStartQuestsCoroutine());
		}

		private void TryStartQuests()
		{
			// Takes out only the quests whose dependencies are all complete for the current user
			// and removes them from the queue before starting them, so none is started twice.
			List<ClientUserQuestContainer> questsToStart = _newQuestsToStart
					.Where(qc => qc.Dependencies.All(d => d.IsComplete(User)))
					.ToList();
			foreach (ClientUserQuestContainer qc in questsToStart)
				_newQuestsToStart.Remove(qc);
			if (questsToStart.Any())
			{
				QuestSystem.StartQuests(questsToStart.Select(qc => qc.UserQuest));
				uLogger.Log("Started " + questsToStart.Count + " quests", logSystem: uLogSystem.Logic);
			}
		}

		private IEnumerator TryStartQuestsCoroutine()
		{
			// The first attempt happens at once. After that there are up to 20 retries 2 seconds
			// apart, roughly 40 seconds in all. On giving up, the quests stay queued and a resync
			// is forced.
			TryStartQuests();
			int reTryCount = 0;
			while (_newQuestsToStart.Any())
			{
				reTryCount++;
				if (reTryCount > ReTryStartQuestsCount)
				{
					string[] questsInfo = _newQuestsToStart.Select(qc => qc.UserQuest.QuestId.Id + ":" + qc.UserQuest.QuestId.StringId).ToArray();
					OnInformError("Failed to start quests: " + string.Join(", ", questsInfo));
					break;
				}

				uLogger.Log("Could not start " + _newQuestsToStart.Count + " quests" + ", try " + reTryCount, logSystem: uLogSystem.Logic);
				yield return GameClient.Instance.HelperBehaviour.GetWaitForSeconds(ReTryStartQuestsDelayS);
				TryStartQuests();
			}
			// Clearing the handle lets the next AddQuests start a fresh coroutine. While this one
			// runs, AddQuests only appends to the queue it polls.
			_tryStartQuestsCoroutine = null;
		}


		private void OnQuestCompletedLocal([NotNull] UserQuest userQuest)
		{
			uLogger.Log("Local quest " + userQuest + " completed", logSystem: uLogSystem.Logic);

			_completionValidator.AddUnconfirmed(userQuest.Id, userQuest);

			// The timeout is armed only if the validator still holds the quest as unconfirmed
			// after adding it.
			if (_completionValidator.IsUnconfirmed(userQuest.Id))
				SetQuestCompletionConfirmationTimeout(userQuest.QuestId.Id);
		}

		public void OnQuestCompletedRemote(int questId)
		{
			uLogger.Log("Received remote quest " + questId + " completed", logSystem: uLogSystem.Logic);

			_completionValidator.AddConfirmed(questId);
		}


		private void SetQuestCompletionConfirmationTimeout(int questId, int retryCount = 1)
		{
			// After 10 seconds, if the quest is still unconfirmed, the server is asked to confirm
			// it. Each failed answer schedules a new 10-second wait, up to attempt 3, and then a
			// forced resync follows.
			SetTimeout(() =>
			{
				if (_completionValidator.IsUnconfirmed(questId))
				{
					uLogger.Log("Quest completion confirmation timed out for " + questId, uLogLevel.Error, logSystem: uLogSystem.Logic);

					GameClient.Instance.Commander.ConfirmQuestCompleted(questId, success =>
					{
						// The remote confirmation may have arrived while the request was in
						// flight. In that case the answer is ignored.
						if (!_completionValidator.IsUnconfirmed(questId))
							return;

						if (success)
							OnQuestCompletedRemote(questId);
						else if (retryCount >= ConfirmationRetryCount)
							OnInformError("Failed to confirm quest " + questId + " completion");
						else
							SetQuestCompletionConfirmationTimeout(questId, retryCount + 1);
					});
				}
			});
		}

		private static void SetTimeout(Action action)
		{
			GameClient.Instance.HelperBehaviour.StartDelayedAction(ConfirmationTimeout, action);
		}

		/// <summary>
		/// Reports a silent QuestUnsync error and resyncs the whole client, so quest state is
		/// rebuilt from the server.
		/// </summary>
		private static void OnInformError(string message)
		{
			GameError.Silent(GameErrorType.QuestUnsync, message);

			// refresh quests
			GameClient.Instance.ForceResync();
		}

		private void OnCompletionValidated(int questId)
		{
			// The handler is copied into a local before the null check, so an unsubscribe between
			// the check and the call cannot cause a null invocation.
			Action<int> handler = QuestCompletionValidated;
			if (handler != null)
				handler(questId);
		}


		/// <summary>
		/// Pairs a queued quest with the dependency objects built by QuestDependency.Create.
		/// TryStartQuests checks those dependencies.
		/// </summary>
		private struct ClientUserQuestContainer
		{
			public readonly UserQuestInfo UserQuest;
			public readonly IList<QuestDependency> Dependencies;

			public ClientUserQuestContainer(UserQuestInfo userQuest, IList<QuestDependency> dependencies)
			{
				UserQuest = userQuest;
				Dependencies = dependencies;
			}
		}
	}
}
