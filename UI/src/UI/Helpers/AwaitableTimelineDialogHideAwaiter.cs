/*
 * Hides the dialog when an awaitable timeline process finishes. It registers a continuation on
 * construction and removes it in Uninit, so a completion after Uninit no longer hides the dialog.
 */
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using QUATELOR.Deprecated.Dialogs;

namespace UI.Helpers
{
    public sealed class AwaitableTimelineDialogHideAwaiter : DialogHideAwaiter
    {
        IAwaitableUserTimelineProcess _timelineProcess;

        public AwaitableTimelineDialogHideAwaiter(IAwaitableUserTimelineProcess timelineProcess)
        {
            timelineProcess.ContinueWith(HideDialog);
            SA.Common.SharedProviders.SharedLogs.Instance.Log("TimelineProcess " + timelineProcess.Timeline + " assigned to awaiter");
            _timelineProcess = timelineProcess;
        }

        public override void Uninit()
        {
            _timelineProcess.RemoveContinuation(HideDialog);
            _timelineProcess = null;
            base.Uninit();
        }

        /// <summary>
        /// Adapter that matches the continuation's parameter type; the process argument is ignored.
        /// </summary>
        private void HideDialog(ITimelineProcess timelineProcess)
        {
            HideDialog();
        }
    }
}
