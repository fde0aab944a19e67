using System;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands.Results;

namespace Client.Wrappers
{
    /// <summary>
    /// Sends the player's application to join a corporation, one at a time, and sorts the answer
    /// into joined (Success), waiting for the corporation's approval (Pending), refused by the
    /// server for a reason it names (Rejection) or failed without one (Failure).
    /// </summary>
    public class ClientCorporationApplications : ClientBase
    {
        public enum ApplicationResult
        {
            Success,
            Pending,
            Rejection,
            Failure
        }

        private bool _applying;

        /// <summary>
        /// False while an application is on its way, or before the corporation system exists.
        /// </summary>
        public bool CanApplyToAnyCorporationNow()
        {
            return !_applying && GameClientController != null && GameClientController.CorporationSystem != null;
        }

        public void ApplyToCorporation(int corporationId, Action<ApplicationResult, ErrorCode> callback)
        {
            if (!CanApplyToAnyCorporationNow())
            {
                callback?.Invoke(ApplicationResult.Failure, ErrorCode.None);
                return;
            }

            _applying = true;
            GameClientController.CorporationSystem.Actions.ApplyToCorporation(corporationId, result =>
            {
                _applying = false;
                if (result.Success)
                {
                    var pending = result.Data != null && result.Data.RequiresRequestApproval;
                    callback?.Invoke(pending ? ApplicationResult.Pending : ApplicationResult.Success, ErrorCode.None);
                }
                else if (result.ErrorCode != ErrorCode.None)
                {
                    callback?.Invoke(ApplicationResult.Rejection, result.ErrorCode);
                }
                else
                {
                    callback?.Invoke(ApplicationResult.Failure, ErrorCode.None);
                }
            });
        }

        public override void Uninit()
        {
            _applying = false;
            base.Uninit();
        }
    }
}
