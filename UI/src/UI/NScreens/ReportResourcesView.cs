/*
 * Routes one report's resource data to the three per-resource widgets: metal, polymer and
 * antimatter. Setup first toggles the dark-matter content on the enemy's pirate flag. It then
 * picks the battle or the espionage layout from the report type. A report that is neither kind
 * leaves the widgets as they were.
 */
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NScreens
{
    public class ReportResourcesView : MonoBehaviour
    {
        [SerializeField] private ReportResourceWidget _metalItem       = null;
        [SerializeField] private ReportResourceWidget _polymerItem     = null;
        [SerializeField] private ReportResourceWidget _antimatterItem  = null;
        [SerializeField] private GameObject           _darkMatterEnabledContent = null;
        [SerializeField] private GameObject           _darkMatterDisabledContent = null;

        public void Setup(ReportViewParams viewParams)
        {
            var reportInfo = viewParams.ReportInfo;
            // The toggle runs only when both objects are assigned, and the two always end up in
            // opposite states: a pirate enemy shows the disabled content.
            if (_darkMatterEnabledContent != null && _darkMatterDisabledContent != null)
            {
                _darkMatterEnabledContent.gameObject.SetActive(!reportInfo.Enemy.IsPirate);
                _darkMatterDisabledContent.gameObject.SetActive(reportInfo.Enemy.IsPirate);
            }
            
            // Battle is checked first, so a report flagged as both kinds gets the battle layout.
            if (reportInfo.IsBattleReport)
            {
                SetupBattleReport(reportInfo);
            }
            else if (reportInfo.IsEspionageReport)
            {
                SetupEspionageReport(reportInfo);
            }
        }
        
        /// <summary>
        /// Captured and total resources are paired with captured and total debris per resource
        /// type, which gives each widget its four-value layout.
        /// </summary>
        private void SetupBattleReport(ReportViewInfo reportInfo)
        {
            var capturedResources = reportInfo.CapturedResources;
            var totalResources    = reportInfo.TotalResources;
            
            var recoveredDebris = reportInfo.CapturedDebris;
            var totalDebris     = reportInfo.TotalDebris;
            
            _metalItem.Setup(capturedResources.Metal, totalResources.Metal, recoveredDebris.Metal, totalDebris.Metal);
            _polymerItem.Setup(capturedResources.Polymer, totalResources.Polymer, recoveredDebris.Polymer, totalDebris.Polymer);
            _antimatterItem.Setup(capturedResources.AM, totalResources.AM, recoveredDebris.AM, totalDebris.AM);
        }

        /// <summary>
        /// Espionage reports pass only TotalResources; captured amounts and debris play no part
        /// here.
        /// </summary>
        private void SetupEspionageReport(ReportViewInfo reportInfo)
        {
            var resources = reportInfo.TotalResources;
            _metalItem.Setup(resources.Metal);
            _polymerItem.Setup(resources.Polymer);
            _antimatterItem.Setup(resources.AM);
        }
    }
}
