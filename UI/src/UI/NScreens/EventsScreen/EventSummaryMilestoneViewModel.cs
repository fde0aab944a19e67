/*
 * Turns an event's ranking into milestone progress numbers for the view: points earned, the target
 * milestone's points, its zero-based index and the fraction of the way from the previous
 * milestone. Refresh runs on activation and on each ranking change of the event model source.
 * RankingChanged republishes through OnRankingChanged only after recomputing.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Wrappers;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters;

namespace UI.NScreens.EventsScreen
{
    public class EventSummaryMilestoneViewModel : ViewModelBase<EventSummaryMilestoneViewParams>
    {
        public EventTrigger OnRankingChanged = new EventTrigger();

        public long PointsAcquired { get; private set; }
        public long PointsRequired { get; private set; }
        public float ProgressMade { get; private set; }
        public int MilestoneIndex { get; private set; }

        public EventType EventType { get; private set; }
        public EventParams EventParams { get; private set; }

        private ClientEventsStore.EventModelSource EventModelSource => ViewParams.EventModelSource;
        private EventMilestone ActualMilestone { get; set; }

        protected override void OnActivated()
        {
            Refresh();
        }

        protected override void Subscribe()
        {
            EventModelSource.OnRankingChanged += RankingChanged;
        }

        protected override void Unsubscribe()
        {
            EventModelSource.OnRankingChanged -= RankingChanged;
        }

        private void RankingChanged()
        {
            Refresh();
            OnRankingChanged.Publish();
        }

        private void Refresh()
        {
            EventType = EventModelSource.Params.Type;
            // An event that is not current counts as having no points.
            PointsAcquired = EventModelSource.IsCurrent ? EventModelSource.RankingInfo.Points : 0;

            // Only the first milestone group is used, and First throws if the event has none.
            var milestones = EventModelSource.Params.Milestones.First().Milestones;

            ActualMilestone = null;
            MilestoneIndex = 0;
            // Take thresholds 100, 250 and 500 with 300 points: 100 and 250 are passed (index 2),
            // and 500 stops the loop and becomes ActualMilestone. If every threshold is passed,
            // ActualMilestone stays the last one and the index equals the count.
            foreach (var milestone in milestones)
            {
                ActualMilestone = milestone;

                var milestonePoints = milestone.PointsCount;
                if (milestonePoints > PointsAcquired)
                {
                    break;
                }

                MilestoneIndex++;
            }

            // This is -1 only when the milestone list is empty.
            PointsRequired = ActualMilestone != null ? ActualMilestone.PointsCount : -1;

            // Normally the previous milestone is the one before the target. Once all are passed,
            // the target is the last one, so the one before it is two back. In the example, the
            // previous index is 1 with 250 points, so progress is (300 - 250) / (500 - 250) = 0.2.
            var prevMilestoneIndex = MilestoneIndex < milestones.Count() ? MilestoneIndex - 1 : MilestoneIndex - 2;
            var prevMilestoneCount = prevMilestoneIndex >= 0 ? milestones[prevMilestoneIndex].PointsCount : 0;
            ProgressMade = (float) (PointsAcquired - prevMilestoneCount) / (PointsRequired - prevMilestoneCount);
            EventParams = EventModelSource.Params;
        }
    }
}
