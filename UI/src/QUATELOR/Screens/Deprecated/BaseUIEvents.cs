/*
 * Default IUIEvents implementation. Each virtual On method raises its matching event, passing the
 * planet id where there is one, and does nothing when no handler is subscribed.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;


namespace QUATELOR.Screens.Deprecated
{
	public class BaseUIEvents : IUIEvents
	{
		public event Action MessageSentEvent;
		public virtual void OnMessageSent ()
		{
			if (MessageSentEvent != null)
				MessageSentEvent();
		}
        
		public event Action TabSwitchEvent;
		public virtual void OnTabSwitch ()
		{
			if (TabSwitchEvent != null)
				TabSwitchEvent();
		}

		public event Action<PlanetId> PlanetTappedEvent;
		public virtual void OnPlanetTapped (PlanetId planetId)
		{
			if (PlanetTappedEvent != null)
				PlanetTappedEvent(planetId);
		}
	}
}
