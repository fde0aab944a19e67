/*
 * Carries the warp-lost view model and a close callback, which the screen runs once when disabled
 * and then clears.
 */
using System;
using QUATELOR.Screens;

namespace UI.NSubScreens.NTwcWarpLostSubScreen
{
    public class WarpLostSubScreenParameters : SubwindowScreenParameters
    {
        public Action CloseCallback;

        public WarpLostSubScreenParameters(WarpLostScreenViewModel viewModel, Action callback)
        {
            CloseCallback = callback;
            ViewModel = viewModel;
        }

        public WarpLostScreenViewModel ViewModel { get; private set; }
    }
}
