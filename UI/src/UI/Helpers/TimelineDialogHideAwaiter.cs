/*
 * Hides the dialog once a timeline process reports completion by polling IsComplete every frame in
 * a coroutine hosted on the main application object. Uninit stops that coroutine and clears the
 * process, which also ends the loop if it is still running.
 */
using System.Collections;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using QUATELOR.Deprecated.Dialogs;

using PelteLix.UnityCore.CoroutineSystem;
using Core;

namespace UI.Helpers
{
    public sealed class TimelineDialogHideAwaiter : DialogHideAwaiter
    {
        private ITimelineProcess _timelineProcess;
        private IEnumerator _coroutine;
        private ICoroutineProcessor _curCoroutineProcessor;

        public TimelineDialogHideAwaiter(ITimelineProcess timelineProcess)
        {
            _timelineProcess = timelineProcess;
            _coroutine = Wait();
            _curCoroutineProcessor = MainApplication.Instance.CoroutineManager.StartCoroutine(MainApplication.Instance.gameObject, _coroutine);
        }

        public override void Uninit()
        {
            if (_curCoroutineProcessor != null)
            {
                _curCoroutineProcessor.Stop();
                _curCoroutineProcessor = null;
            }
            _timelineProcess = null;
            base.Uninit();
        }

        IEnumerator Wait()
        {
            // A null process ends the wait without hiding the dialog, and the break after
            // HideDialog means it runs at most once.
            while (_timelineProcess != null)
            {
                if (_timelineProcess.IsComplete)
                {
                    HideDialog();
                    break;
                }
                yield return 0;
            }
        }
    }
}
