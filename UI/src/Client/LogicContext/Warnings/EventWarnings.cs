/*
 * Lets client code signal that events were loaded or changed drastically. It exposes two public
 * EventTrigger fields and one method for each that publishes it.
 */
namespace Client.LogicContext.Warnings
{
    public class EventWarnings
    {
        public EventTrigger OnEventsChangedDrastically = new EventTrigger();
        public EventTrigger OnEventsLoaded = new EventTrigger();
    
        public void EventsChangedDrastically()
        {
            OnEventsChangedDrastically.Publish();
        }
    
        public void EventsLoaded()
        {
            OnEventsLoaded.Publish();
        }
    }
}
