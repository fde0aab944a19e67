/*
 * Pairs a report with a losses count; Valid is true only when a report is present.
 */
using SA.Shared.Logic.Storable.Reports;

namespace UI.NScreens.NFleetSendScreen
{
    public class PredictionData
    {
        public PredictionData(Report report, int losses)
        {
            Report = report;
            Losses = losses;
        }

        public Report Report { get; private set; }

        public int Losses { get; private set; }

        /// <summary>
        /// A null report means there is no result, even though a Losses value is still stored.
        /// </summary>
        public bool Valid
        {
            get { return Report != null; }
        }
    }
}
