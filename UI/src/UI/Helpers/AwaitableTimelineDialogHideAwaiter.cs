using SA.Shared.Logic.Modules.UserLogic.Timelines;
using QUATELOR.Deprecated.Dialogs;

namespace UI.Helpers
{
    public sealed class AwaitableTimelineDialogHideAwaiter : DialogHideAwaiter
    {
        IAwaitableUserTimelineProcess _tp;

        public AwaitableTimelineDialogHideAwaiter(IAwaitableUserTimelineProcess tp)
        {
            // The continuation is registered before the field is set; Uninit removes it so a later
            // completion cannot hide an already released dialog.
            tp.ContinueWith(HideDialog);
            SA.Common.SharedProviders.SharedLogs.Instance.Log("TimelineProcess " + tp.Timeline + " assigned to awaiter");
            _tp = tp;
        }

        public override void Uninit()
        {
            // Uninit must not run twice, since the second call would dereference the cleared
            // field.
            _tp.RemoveContinuation(HideDialog);
            _tp = null;
            base.Uninit();
        }

        private void HideDialog(ITimelineProcess timelineProcess)
        {
            HideDialog();
        }
    }
}
