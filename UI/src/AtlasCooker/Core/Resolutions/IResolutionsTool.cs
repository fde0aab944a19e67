/*
 * Describes a resolution tool that is initialised with ResolutionsData, lists available
 * resolutions both as names and as data entries, exposes the current one and a manual height
 * override index, and applies settings to a GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AtlasCooker.Core.Resolutions
{
    public interface IResolutionsTool
    {
        int FixedHeight { get; }

        IEnumerable<string> AvailableResolutions { get; }
        IEnumerable<ResolutionsData.ResolutionData> AvailableResolutionData { get; }

        string CurrentResolution { get; }
        ResolutionsData.ResolutionData CurrentResolutionData { get; }

        void Init(ResolutionsData data);
        void UpdateObject(GameObject go);

        /// <summary>
        /// Reports its outcome as a bool; force defaults to false, so callers that omit it take the
        /// non-forced path.
        /// </summary>
        bool SetupCurrentResolution(bool force = false);

        int CurrentManualHeightOverideIndex { get; }
    }
}
