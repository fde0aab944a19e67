#region Using Directives

using JetBrains.Annotations;
using QUATELOR.Screens;
using UI.NScreens.NLocalMapScreen;
#endregion

namespace UI.NScreens.NTechnologiesScreen
{
    /// <summary>
    /// Options for opening the technologies screen.
    /// </summary>
    public class NTechnologiesScreenParameters : BaseScreenParameters
    {
        /// <summary>
        /// A null or empty id opens the list at the model's focus index instead of a technology.
        /// </summary>
        [CanBeNull]
        public string TechId;

        /// <summary>
        /// Constructor specifying the technology, if null, the main screen will shown
        /// </summary>
        /// <param name="techId"></param>
        public NTechnologiesScreenParameters([CanBeNull]string techId = null)
        {
            TechId = techId;
        }
    }
}
