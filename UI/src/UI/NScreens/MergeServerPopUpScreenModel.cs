/*
 * Holds the popup's current mode and raises ScreenModeChanged on each SwitchMode, even when the
 * mode is unchanged.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using UnityEngine;

namespace UI.NScreens
{
    public class MergeServerPopUpScreenModel : ViewModelBase<SubwindowScreenParameters>
    {
        public MergeUserMode CurrentMode { get; private set; }
        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not hit null.
        /// </summary>
        public event Action ScreenModeChanged = () => { };

        public void SwitchMode(MergeUserMode newMode)
        {
            CurrentMode = newMode;
            ScreenModeChanged();
        }
    }
}
