/*
 * Works out which sections a report view shows from the report's type and from the other reports
 * in the same category. Every flag is recomputed in ActivateSources, and a report that is neither
 * battle nor espionage gets only the history flag.
 */
using System.Linq;
using QUATELOR.Common.BaseMVVM;
using UI.Helpers;

namespace UI.NScreens
{
    public class ReportViewModel : ViewModelBase<ReportContentParams>
    {
        public bool ShowHistory { get; private set; } = false;
        public bool ShowBattleResources { get; private set; } = false;
        public bool ShowEspionageResources { get; private set; } = false;
        public bool ShowPower { get; private set; } = false;
        public bool ShowFleets { get; private set; } = false;
        public bool ShowTechnologies { get; private set; } = false;

        protected override void ActivateSources()
        {
            base.ActivateSources();
            var reportInfo = ViewParams.ReportInfo;
            var reportEnemyId = reportInfo.EnemyEntityId;
            // History shows when any other report (different id) has the same enemy id as this
            // one; a report alone in its category has no history.
            ShowHistory       = ViewParams.Model.Reports.Any(r => r.Id != reportInfo.ReportId && ReportHelper.GetEnemyId(r) == reportEnemyId);
            ShowBattleResources = reportInfo.IsBattleReport;
            ShowEspionageResources = reportInfo.IsEspionageReport;
            ShowPower         = reportInfo.IsBattleReport;
            ShowFleets        = reportInfo.IsBattleReport || reportInfo.IsEspionageReport;
            ShowTechnologies  = reportInfo.IsBattleReport || reportInfo.IsEspionageReport;
            // Battle reports override the technology flag: it stays on only if at least one side
            // has technologies, while espionage reports always show it.
            if (reportInfo.IsBattleReport)
            {
                ShowTechnologies = reportInfo.UserTechs.Any() || reportInfo.EnemyTechs.Any();
            }
        }
    }
}
