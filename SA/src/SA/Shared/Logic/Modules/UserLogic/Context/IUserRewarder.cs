namespace SA.Shared.Logic.Modules.UserLogic.Context
{
    /// <summary>
    /// Grants the rewards the logic context hands out on the user's behalf.
    /// </summary>
    public interface IUserRewarder
    {
        void RewardFirstTransitCouponDone(User user);
    }
}
