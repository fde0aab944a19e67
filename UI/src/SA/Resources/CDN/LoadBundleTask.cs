/*
 * Adapts a BundleLoader to the task queue's ITask contract. Start begins loading the prepared web
 * request at the given start time. The loader's completion or error is forwarded once as Complete
 * or Error with this task as argument.
 */
using System;
using SA.Common;
using SA.Network;
using SA.Network.WebRequestBridge;

namespace SA.Resources.CDN
{
    internal class LoadBundleTask : ITask<LoadBundleTask>
    {
        private readonly WebRequestBase _bundleRequest;
        private readonly float _time;

        public LoadBundleTask(BundleLoader loader, WebRequestBase bundleRequest, float time)
        {
            _time = time;
            Loader = loader;
            _bundleRequest = bundleRequest;
        }

        public Action<LoadBundleTask> Complete { get; set; }

        public Action<LoadBundleTask> Error { get; set; }

        public int Priority { get; set; }

        public BundleLoader Loader { get; private set; }

        public void Start()
        {
            // Handlers are attached before Load so that a result raised immediately is not missed.
            Loader.Complete += LoaderOnComplete;
            Loader.Error += LoaderOnError;
            Loader.Load(_bundleRequest, _time);
        }

        private void LoaderOnError(RequestLoader obj)
        {
            // Both handlers are removed first, so the task reports at most one outcome.
            Loader.Complete -= LoaderOnComplete;
            Loader.Error -= LoaderOnError;

            if (Error != null)
            {
                Error(this);
            }
        }

        private void LoaderOnComplete(RequestLoader obj)
        {
            Loader.Complete -= LoaderOnComplete;
            Loader.Error -= LoaderOnError;

            if (Complete != null)
            {
                Complete(this);
            }
        }

        /// <summary>
        /// Stop only closes the loader and raises neither Complete nor Error.
        /// </summary>
        public void Stop()
        {
            Loader.Close();
        }

        public float GetProgress()
        {
            return Loader.GetProgress();
        }
    }
}
