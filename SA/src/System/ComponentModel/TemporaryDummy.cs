namespace System.ComponentModel
{

    using JsonPreserve = Newtonsoft.Json.Shims.PreserveAttribute;
    using NotifyCollectionChangedEventArgs = System.Collections.Specialized.NotifyCollectionChangedEventArgs;

    // Summary:
    //     Notifies clients that a collection has changed.
    [JsonPreserve(AllMembers = true)]
    public interface INotifyCollectionChanged
    {
        // Summary:
        //     Occurs when the collection changes.
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    // Summary:
    //     Notifies clients that a property value is changing.
    [JsonPreserve(AllMembers = true)]
    public interface INotifyPropertyChanging
    {
        // Summary:
        //     Occurs when a property value is changing.
        event PropertyChangingEventHandler PropertyChanging;
    }

    // Summary:
    //     Describes the action that caused a collection change.
    [JsonPreserve(AllMembers = true)]
    public enum NotifyCollectionChangedAction
    {
        // Summary:
        //     One or more items were added to the collection.
        Add = 0,
        //
        // Summary:
        //     One or more items were removed from the collection.
        Remove = 1,
        //
        // Summary:
        //     One or more items were replaced in the collection.
        Replace = 2,
        //
        // Summary:
        //     One or more items were moved within the collection.
        Move = 3,
        //
        // Summary:
        //     The content of the collection changed dramatically.
        Reset = 4,
    }

    #region Delegates

    // Summary:
    //     Represents the method that handles the adding of a new item to a collection.
    [JsonPreserve(AllMembers = true)]
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

    // Summary:
    //     Represents the method that handles the System.ComponentModel.INotifyCollectionChanged.CollectionChanged
    //     event.
    [JsonPreserve(AllMembers = true)]
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    // Summary:
    //     Represents the method that will handle the System.ComponentModel.INotifyPropertyChanging.PropertyChanging
    //     event raised before a property value changes.
    [JsonPreserve(AllMembers = true)]
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
    #endregion

}
