/*
 * Builds CDN bundles from a JSON manifest, sharing one adaptive queue and one list of retry delays
 * among all of them. The constructor rejects a null or empty thread list because the queue reads
 * its first entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SA.Resources.CDN
{
    public class BundleProvider : SA.Resources.BundleProvider
    {
        private List<int> _adaptiveThreadList;
        private List<float> _reloadTimeList;

        public BundleProvider(string remotePath, StringBuilder manifest, List<int> adaptiveThreadList,
            List<float> reloads) : base(remotePath, manifest)
        {
            if (adaptiveThreadList == null || adaptiveThreadList.Count == 0)
            {
                throw new ArgumentException("adaptive list is null or empty");
            }

            _adaptiveThreadList = adaptiveThreadList;
            _reloadTimeList = reloads;
        }

        public override BundleCollection CreateBundleCollection()
        {
            // One queue per collection, so the concurrency limit applies across all of its
            // bundles.
            var loaderTaskQueue = new AdaptiveTaskQueue(_adaptiveThreadList);
            var bundles = new BundleCollection();
            // The manifest is a JSON array of bundle descriptions, each deserialized straight into
            // a CDN Bundle.
            var bundleList = JsonFx.Json.JsonReader.Deserialize<Bundle[]>(_content.ToString());

            foreach (var bi in bundleList)
            {
                // Init adds the base path and version to each bundle's URL before it is indexed.
                bi.Init(_path, loaderTaskQueue, _reloadTimeList);
                bundles.Add(bi);
            }

            return bundles;
        }
    }
}
