/// <summary>
/// Selection and event type enums for an event list item; Managers lists the event type first,
/// reversing declaration order.
/// </summary>
public static class VSM_EventListItem
{
    public enum EventListItem_State { Default, Selected }    
    public enum EventListItem_EventType {Personal,Corporation,PersonalFuture,CorporationFuture,Special}

    public enum Managers { EventListItem_EventType, EventListItem_State }
}
