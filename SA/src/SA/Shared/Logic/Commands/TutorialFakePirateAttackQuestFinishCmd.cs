/*
 * Closes the tutorial's fake pirate attack quest. Validate fails unless such a quest exists and is
 * not yet complete. Execute finishes the quest, grants a fixed resource reward and removes a fixed
 * set of units from the home planet's fleet. It then notifies the user of the change in power.
 */
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class TutorialFakePirateAttackQuestFinishCmd : RemoteFirstCommand
	{
		public override VoidResult Execute(Modules.UserLogic.User user)
		{
			var originalResult = base.Execute(user);
			if (originalResult.Failure)
			{
				return originalResult;
			}

			var quest = user.Quests.FindQuest(q => q.Type == QuestActionType.TutorialFakePirateAttack);
			// There is no null check here, so Execute depends on Validate having found an
			// unfinished quest.
			quest.Finish();

			// Power is read before the resources and units change, so NotifyPowerChanged gets the
			// value from before the changes.
			long previousPower = user.Power;

			user.Planets.Planet.AddResources(new Storable.UserLogic.Resources { Metal = 12990, Polymer = 5030, AM = 1900 }, AddResourcesReason.Item);
			// Removes one LightFighter, two HeavyFighter and one Cruiser; the second argument is
			// passed as null.
			user.Planets.Planet.Fleet.RemoveUnits(
				  new [] { new Storable.UserLogic.UnitInfo { Id = "LightFighter", Count = 1 }
				  		 , new Storable.UserLogic.UnitInfo { Id = "HeavyFighter", Count = 2 }
				  		 , new Storable.UserLogic.UnitInfo { Id = "Cruiser", Count = 1 } }, null);

			user.NotifyPowerChanged(previousPower);
			return ErrorCode.None;
		}

		public override VoidResult Validate(Modules.UserLogic.User user)
		{
			var quest = user.Quests.FindQuest(q => q.Type == QuestActionType.TutorialFakePirateAttack);
			if ((quest == null) || (quest.IsComplete))
			{
				return VoidResult.CreateFailedValidation(ErrorCode.HardTutorial_TryingToFinishCompletedQuestAttackFakePirate);
			}

			return ErrorCode.None;
		}
	}
}
