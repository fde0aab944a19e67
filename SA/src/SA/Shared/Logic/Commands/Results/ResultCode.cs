/*
 * Command outcome categories; UnInited is 0, the default of an unset value.
 */
namespace SA.Shared.Logic.Commands.Results {
    public enum ResultCode {
        UnInited,
        Success,
        FailedAsWarning,
        Failed,
        Rejected,
        Crashed,
        ValidationFailed,
        FAILED_REAL_MONEY,
    }
}
