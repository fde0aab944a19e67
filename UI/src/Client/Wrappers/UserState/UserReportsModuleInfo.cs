/*
 * A plain holder pairing a reports list with a last report number.
 */
using System.Collections.Generic;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Logic.Storable.Reports;

namespace Client.Wrappers.UserState
{
    public sealed class UserReportsModuleInfo
    {
        public int LastReportNumber { get; set; }

        public List<Report> Reports { get; set; }
    }
}
