/*
 * Carries the entity to show and two flags: whether subsequents from earlier levels are included,
 * and whether the screen lists missing prerequisites instead. NSubsequentsSubScreen reads all
 * three in ActivateContents.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NSubScreens.NSubsequentsSubScreen
{
    public class NSubsequentsSubScreenParameters : SubwindowScreenParameters
    {
        public EntityParams Entity;
        public bool ShowSubsequentsFromPreviousLevels;
        public bool PrerequisitesMode;

        public NSubsequentsSubScreenParameters(EntityParams entity, bool showSubsequentsFromPreviousLevels, bool prerequisitesMode)
        {
            ShowSubsequentsFromPreviousLevels = showSubsequentsFromPreviousLevels;
            Entity = entity;
            PrerequisitesMode = prerequisitesMode;
        }
    }
}
