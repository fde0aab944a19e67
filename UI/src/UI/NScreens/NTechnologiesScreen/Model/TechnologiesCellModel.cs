/*
 * Holds the state of one cell of the technology tree. Static data is set when the tree is parsed:
 * id, level 1 params, max level and connectors. Per-user data is pulled by Refresh from the
 * inherited User's technologies. Refresh reads the current level first because the availability
 * check depends on it. A cell counts as researched only when it is both available and above level
 * 0.
 */
using System.Linq;
using Client.Monitors;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.NTechnologiesScreen.Items;

namespace UI.NScreens.NTechnologiesScreen.Model
{
    public class TechnologiesCellModel : GameEventsMonitor
    {
        public TechnologyParams CurrentLevelParams;
        public bool IsAvailable;
        public bool IsResearched { get { return IsAvailable && TechLevel > 0; } }
        public int TechLevel;
        public ITimelineProcess ResearchTimelineProcess;
        public string TechId;

        public TechnologyParams FirstLevelParams;
        public int TechMaxLevel;
        public NTechnologiesScreenWrapCellItem.Connector InConnector;
        public NTechnologiesScreenWrapCellItem.Connector OutConnector;

        public void Init()
        {
            InitInternal();
        }

        public void Uninit()
        {
            UninitInternal();
        }

        public void Refresh()
        {
            CurrentLevelParams = User.Technologies.FindTechnology(TechId);
            RefreshAvailability();
            // A tech the user lacks has no current params and is treated as level 0.
            TechLevel = CurrentLevelParams == null ? 0 : CurrentLevelParams.Level;
            ITimelineProcess timelineProcess = User.Technologies.GetResearch(TechId);
            ResearchTimelineProcess = timelineProcess;
        }

        public EntitiesUIHelper.TechnologyType TechnologyType
        {
            get
            {
                if (User == null || User.Technologies == null)
                    return EntitiesUIHelper.TechnologyType.None;
                var currentTech = User.Technologies.FindTechnology(TechId);
                // A tech the user has not learned is described by its level 1 params, and the
                // first boost key decides the type.
                var tech = GameParams.Instance.GetTechnology(TechId, currentTech == null ? 1 : currentTech.Level);
                var techBoostType = tech.TechBoosts.Keys.FirstOrDefault();
                return EntitiesUIHelper.GetTechnologyType(techBoostType);
            }
        }

        public TechnologyParams TechnologyParams { get { return GameParams.Instance.GetTechnology(TechId, CurrentLevelParams == null ? 1 : CurrentLevelParams.Level); } }

        /// <summary>
        /// A tech the user already has is available. Otherwise each technology prerequisite of
        /// level 1 must be owned at least at its required level, and other prerequisite kinds are
        /// ignored. Example: a prerequisite of tech X at level 2 while the user has X at level 1
        /// makes the cell unavailable. With no prerequisites, the cell is available.
        /// </summary>
        private void RefreshAvailability()
        {
            bool isAvailable = CurrentLevelParams != null;
            if (!isAvailable)
            {
                isAvailable = true;
                if (FirstLevelParams.Entities != null)
                {
                    foreach (var pre in FirstLevelParams.Entities)
                    {
                        PrerequisitesParams param = GameParams.Instance.GetEntity(pre.Id, pre.Level);
                        if (!(param is TechnologyParams)) continue;
                        TechnologyParams techParams = (TechnologyParams)param;
                        var userTech = User.Technologies.FindTechnology(techParams.Id);
                        if (userTech == null || userTech.Level < techParams.Level)
                        {
                            isAvailable = false;
                            break;
                        }
                    }
                }
            }

            IsAvailable = isAvailable;
        }
    }
}
