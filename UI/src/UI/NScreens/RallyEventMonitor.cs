/*
 * Adds to FlightsEventsMonitor two rally events that start with empty handlers, so invoking them
 * needs no null check.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Parameters;
using UI.NScreens.NMccScreen.Model;

namespace UI.NScreens
{
    public class RallyEventMonitor : FlightsEventsMonitor
    {
       public event Action RallyCountChanged = () => { };
       public event Action ReinforceCountChanged = () => { };
    }
}
