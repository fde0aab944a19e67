using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace QUATELOR.Screens.Deprecated
{
    /// <summary>
    /// Global UI events. Each On* method raises the event of the same name.
    /// </summary>
    public interface IUIEvents
    {
        event Action MessageSentEvent;
        event Action TabSwitchEvent;
        /// <summary> Вызывается когда происходит клик по планете </summary>
        event Action<PlanetId> PlanetTappedEvent;

        void OnMessageSent();
        
        void OnTabSwitch();
        
        /// <summary> Вызывается когда происходит клик по планете </summary>
        void OnPlanetTapped(PlanetId planetId);
    }
}
