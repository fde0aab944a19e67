/*
 * Exposes buttons keyed by a ScreenWithExtraInfo value, one button per key.
 */
using System.Collections.Generic;
using QUATELOR.Screens;

namespace QUATELOR.Navigation
{
    public interface IScreenRouteOwner
    {
        Dictionary<ScreenWithExtraInfo,UIButton> ScreenRouteButtons { get; }
    }
}
