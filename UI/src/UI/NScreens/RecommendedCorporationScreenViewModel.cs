/*
 * Carries the recommended-corporations screen's state switch as an event. The find-by-name click
 * raises OnChangeState with true and the close-search click raises it with false. The view's
 * SetupState handles both.
 */
using System;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
    public class RecommendedCorporationScreenViewModel : ViewModelBase<RecommendedCorporationScreenParams, EventsMonitor>
    {
        public event Action<bool> OnChangeState;

        public void OnClicButtonFindByName()
        {
            // With no subscriber, for example before the view has subscribed, the click has no
            // effect.
            OnChangeState?.Invoke(true);
        }

        public void OnClicButtonCloseSearch()
        {
            OnChangeState?.Invoke(false);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }
    }
}
