/*
 * Carries what the timeline controls need: the timeline entity, the process type used for cost,
 * the speed-up button's handler, and whether the premium instant-finish button is shown (true
 * unless stated).
 */
using QUATELOR.Common.BaseMVVM;
using System;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NWidgets.V2
{
    public class TimelineControlsViewParams : ViewParamsBase
    {
        public TimelineEntity TimelineEntity;

        public SpeedUpParams.Sufs ProcessType;

        public Action SpeedUpHandler;

        public bool ShowPremium;

        public TimelineControlsViewParams(TimelineEntity timelineEntity, SpeedUpParams.Sufs processType, Action speedUpHandler, bool showPremium = true)
        {
            TimelineEntity = timelineEntity;
            ProcessType = processType;
            SpeedUpHandler = speedUpHandler;
            ShowPremium = showPremium;
        }
    }
}
