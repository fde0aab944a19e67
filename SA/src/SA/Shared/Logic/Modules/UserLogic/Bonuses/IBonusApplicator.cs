/*
 * Applies boosts of a given BoostTypes to long, int or decimal values. It also raises OnBonusAdded
 * and OnBonusRemoved with the boost type involved. It extends IPowerApplicator.
 */
using System;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Bonuses {
    public interface IBonusApplicator : IPowerApplicator {
        event Action<GameParameters.BoostTypes> OnBonusAdded;

        long ApplyBonusTo(long value, GameParameters.BoostTypes bonusType);
        int ApplyBonusTo(int value, GameParameters.BoostTypes bonusType);
        decimal ApplyBonusTo(decimal value, GameParameters.BoostTypes bonusType);

        /// <summary>
        /// These match the three overloads above, but each also takes an entity id.
        /// </summary>
        long ApplyBonusTo(long value, GameParameters.BoostTypes bonusType, string entityId);
        int ApplyBonusTo(int value, GameParameters.BoostTypes bonusType, string entityId);
        decimal ApplyBonusTo(decimal value, GameParameters.BoostTypes bonusType, string entityId);

        event Action<GameParameters.BoostTypes> OnBonusRemoved;
    }
}
