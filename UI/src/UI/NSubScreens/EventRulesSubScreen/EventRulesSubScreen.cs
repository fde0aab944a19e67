/*
 * Screen registered as EventRules, whose behavior comes entirely from the MVVM base class typed on
 * EventRulesSubScreenViewParams.
 */
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Pools;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Logic.Utilities;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.EventRulesSubScreen
{
    public class EventRulesSubScreen : QUATELORSubScreenMVVM<EventRulesSubScreenViewParams>
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.EventRules; }
        }
    }
}
