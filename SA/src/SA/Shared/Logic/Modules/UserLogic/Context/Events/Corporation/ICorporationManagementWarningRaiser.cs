/*
 * Declares one raiser method that reports a cancelled corporation request using a user id and a
 * user name.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
    public interface ICorporationManagementWarningRaiser
    {
        #region Event raisers

        void OnCorporationRequestCanceled(int userId, string userName);

        #endregion
    }
}
