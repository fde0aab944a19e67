/*
 * Quest screen of type QuestsV2 that binds the view to its parameters. It also holds a static
 * event carrying the id of a completed quest to the view. Routing setup calls FinishedSetupRouting
 * after the base setup, and enable and disable only forward to the base.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Navigation;
using QUATELOR.Screens;

namespace UI.NScreens.NQuestScreen
{
    public class NQuestScreenV2Events
    {
        public static EventTrigger<int>   OnCompleteQuestEvent = new EventTrigger<int>();
    }

    public class NQuestScreenV2 : QUATELORScreenMVVM<NQuestScreenV2View, NQuestScreenV2Parameters>, IFunctionOwner, IScreenRouteOwner
    {
        public override ScreenType ScreenType => ScreenType.QuestsV2;
        
        protected override void SetupRouting()
        {
            base.SetupRouting();
            FinishedSetupRouting();
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
    }
}
