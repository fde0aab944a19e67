/*
 * Report holding a FlightReportInfo copy of the flight whose warning was canceled, at key 3; it
 * extends Report, not FlightReport.
 */
using MessagePack;
using Newtonsoft.Json;
using SA.Shared.Logic.Storable.Reports.Flight;

namespace SA.Shared.Logic.Storable.Reports.Flight.Warning
{
    [MessagePackObject(false)]
    public sealed class WarningCanceledReport : Report
    {
        public WarningCanceledReport()
        {
            Type = ReportType.WarningCanceled;
        }

        [Key(3)]
        public FlightReportInfo CanceledFlight { get; set; }
    }
}
