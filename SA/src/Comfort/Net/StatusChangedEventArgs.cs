/*
 * Carries one peer status transition: the new status, the status it replaced, and the error code
 * at the time.
 */
using System;

namespace Comfort.Net
{
    public class StatusChangedEventArgs : EventArgs
    {
        public readonly ErrorCode ErrorCode;
        public readonly Status Status;
        public readonly Status StatusOld;

        public StatusChangedEventArgs(ErrorCode errorCode, Status status, Status statusOld)
        {
            ErrorCode = errorCode;
            Status = status;
            StatusOld = statusOld;
        }
    }
}
