/*
 * A report that the user's corporation has a new leader, storing only that leader's id under key
 * 3.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports.Corporations
{
    /// <summary>
    /// The leader of the user's corporation has changed.
    /// </summary>
    [MessagePackObject(false)]
    public sealed class CorporationLeaderChangedReport : Report
    {
        public CorporationLeaderChangedReport()
        {
            Type = ReportType.CorporationLeaderChanged;
        }

        /// <summary>
        /// Chains to the parameterless constructor so Type is set before the id is assigned.
        /// </summary>
        public CorporationLeaderChangedReport(int newLeaderId) :
            this()
        {
            NewLeaderId = newLeaderId;
        }

        [Key(3)]
        public int NewLeaderId { get; set; }
    }
}
