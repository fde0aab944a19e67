using UnityEngine;

namespace AtlasCooker.Core.Resolutions
{
    /// <summary>
    /// The set of UI resolutions a resolutions tool chooses from.
    /// </summary>
    public class ResolutionsData : ScriptableObject
    {
        /// <summary>
        /// One resolution of the set.
        /// </summary>
        public class ResolutionData
        {
        }
    }
}
