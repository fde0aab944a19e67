/*
 * Grants the rate-us premium reward once for each rating type. Execute first runs Validate, then
 * sets the user's received flag for that type, credits the reward and marks the user changed.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.RateUs;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    /// <summary>
    /// Gives the premium reward for rating the game, once per RateUsType (graphics, gameplay).
    /// </summary>
    [MessagePackObject]
    public sealed class ReceiveRateUsRewardCmd : CommandBase
    {
        public ReceiveRateUsRewardCmd()
        {
        }

        /// <summary>
        /// Type holds a RateUsType value as a byte, and Validate rejects any byte outside the known
        /// values.
        /// </summary>
        [Key(0)]
        public byte Type { get; set; }

        public override VoidResult Execute(User user)
        {
            // Execute repeats validation itself, so calling it directly still cannot pay the same
            // type twice.
            var validationResult = Validate(user);
            if (validationResult.Failure)
            {
                return validationResult;
            }

            if ((RateUsType) Type == RateUsType.Graphics)
            {
                user.RateGraphicsRewardReceived = true;
            }
            else
            {
                // Only Gameplay reaches this branch, because Validate has already rejected every
                // value that is neither Graphics nor Gameplay.
                user.RateGameplayRewardReceived = true;
            }

            // Both rating types credit the same RateUsScreenReward amount. MarkChanged then flags
            // the user as modified.
            user.PremiumModule.AddForFree(GameParams.Instance.RateUsScreenReward);
            user.MarkChanged();
            return ErrorCode.None;
        }

        public override VoidResult Validate(User user)
        {
            switch ((RateUsType) Type)
            {
                case RateUsType.Graphics:
                    return user.RateGraphicsRewardReceived
                        ? VoidResult.CreateFailedValidation(ErrorCode.RateUs_RewardAlreadyReceived)
                        : VoidResult.CreateSuccess();
                case RateUsType.Gameplay:
                    return user.RateGameplayRewardReceived
                        ? VoidResult.CreateFailedValidation(ErrorCode.RateUs_RewardAlreadyReceived)
                        : VoidResult.CreateSuccess();
                default:
                    // An unknown Type fails with ParameterNotProvided, carrying the raw byte as
                    // text (for example "7").
                    return VoidResult.CreateFailedValidation(ErrorCode.ParameterNotProvided, Type.ToString());
            }
        }
    }
}
