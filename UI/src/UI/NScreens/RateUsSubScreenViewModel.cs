/*
 * Holds the rate-us window's current mode and raises ScreenModeChanged after each switch; the
 * empty default handler lets it be raised with no subscribers.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;

namespace UI.NScreens
{
    //Спмка состояния окна RateUsScreen 
    public class RateUsSubScreenViewModel : ViewModelBase<SubwindowScreenParameters>
    {
        public event Action ScreenModeChanged = () => { };

        public RateUsMode CurrentMode { get; private set; }

        public void SwitchMode(RateUsMode newMode)
        {
            CurrentMode = newMode;
            ScreenModeChanged();
        }
    }
}
